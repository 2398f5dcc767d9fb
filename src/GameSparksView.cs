using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The account screen that GameSparksController drives: the register and login forms with their
/// error texts, the loading screen and a pop-out message with an optional OK button.
/// </summary>
public class GameSparksView : MonoBehaviour 
{
	[Serializable]
	public class UIInterface
	{
		public GameObject PlayerTagsMainUI;
		public InputField register_username;
		public InputField register_password;
		public InputField register_confirm_password;
		public InputField displayName;
		public InputField login_username;
		public InputField login_password;
		public Text usernameError;
		public Text passwordError;
		public Text displaynameError;
	}

	public UIInterface UI_Interface;
	public GameObject loadingScreen;
	public Text popOutText;
	public Button popOutOkButton;

	private Action onOkAction;

	void Awake()
	{
		ShowLoadingScreen(false);
		DisableErrorMsg();
		popOutText.gameObject.SetActive(false);
		popOutOkButton.gameObject.SetActive(false);
	}

	public void ShowLoadingScreen(bool isActive)
	{
		loadingScreen.SetActive(isActive);
	}

	/// <summary>
	/// Hides the register form's error texts.
	/// </summary>
	public void DisableErrorMsg()
	{
		UI_Interface.usernameError.gameObject.SetActive(false);
		UI_Interface.passwordError.gameObject.SetActive(false);
		UI_Interface.displaynameError.gameObject.SetActive(false);
	}

	public void ErrorMsgHandler(Text errorText, string message)
	{
		errorText.text = message;
		errorText.gameObject.SetActive(true);
	}

	/// <summary>
	/// True when both login fields are filled.
	/// </summary>
	public bool CheckLoginFields()
	{
		return !string.IsNullOrEmpty(UI_Interface.login_username.text) && !string.IsNullOrEmpty(UI_Interface.login_password.text);
	}

	/// <summary>
	/// Shows the message; without the OK button it stays until the next message replaces it.
	/// The OK button closes it and then runs onOk.
	/// </summary>
	public void PopOutHandler(string message, bool showOkButton, Action onOk)
	{
		popOutText.text = message;
		popOutText.gameObject.SetActive(true);
		popOutOkButton.gameObject.SetActive(showOkButton);
		onOkAction = onOk;
	}

	public void ButtonClick_PopOutOk()
	{
		popOutText.gameObject.SetActive(false);
		popOutOkButton.gameObject.SetActive(false);
		Action action = onOkAction;
		onOkAction = null;
		if (action != null) {
			action();
		}
	}
}
