using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists every avatar of AvatarDatabase; picking one makes it the player's avatar.
/// </summary>
public class SelectAvatarDialog : MonoBehaviour
{
	public Transform trnAvatarContainer;
	public AvatarObject avatarTemplate;

	public Action OnClose;
	public Action OnAvatarChange;

	/// <summary>
	/// The list is built once, the first time the dialog is shown.
	/// </summary>
	void Awake()
	{
		avatarTemplate.gameObject.SetActive(false);
		foreach (AvatarData avatarData in AvatarDatabase.Instance.list) {
			AvatarObject avatarObj = Instantiate(avatarTemplate);
			avatarObj.transform.SetParent(trnAvatarContainer, false);
			avatarObj.gameObject.SetActive(true);
			avatarObj.name = avatarData.avatarId;
			avatarObj.Init(avatarData.avatarId, Resources.Load<Sprite>(avatarData.imagePath));
			string avatarId = avatarData.avatarId;
			avatarObj.GetComponent<Button>().onClick.AddListener(() => ButtonClick_Avatar(avatarId));
		}
	}

	public void Show(bool value)
	{
		gameObject.SetActive(value);
	}

	public void ButtonClick_Avatar(string avatarId)
	{
		SoundManager.Instance.PlaySideButtonSound();
		UserData.Instance.AvatarId = avatarId;
		if (OnAvatarChange != null) {
			OnAvatarChange();
		}
	}

	public void ButtonClick_Close()
	{
		if (OnClose != null) {
			SoundManager.Instance.PlayCloseButtonSound();
			OnClose();
		}
	}
}
