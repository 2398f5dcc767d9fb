/*
 * Runs the gachapon steps of the tutorial over the shared TutorialManager.TutorialProgress value.
 * Start shows the stored step, the Next button moves forward one step, and WaitForResult moves
 * forward by itself after a delay. Every step first hides all overlays and then enables only its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialGachapon : MonoBehaviour
{
	public GameObject goMessage;
	public GameObject goScreenBlocker;
	public GameObject goScreenBlockerAlpha;
	public Text txtMessage;
	public GameObject goPlayTutorial;
	public GameObject goCloseResult;

	public void ButtonClick_PlaySound () 
	{
		SoundManager.Instance.PlayDialogueButtonSound();
	}

	public void ButtonClick_Next () 
	{
		NextProgress();
	}

	void Start () 
	{
		LoadSceneSounds();
		ShowProgress();
	}

	/// <summary>
	/// Only the gachapon range and Complete are handled here. Any other value leaves the overlays
	/// as they are.
	/// </summary>
	private void ShowProgress()
	{
		switch((TutorialState)TutorialManager.TutorialProgress)
		{
		case TutorialState.Gachapon_ShowMessage1:
			ShowMessage1();
			break;
		case TutorialState.Gachapon_ShowMessage2:
			ShowMessage2();
			break;
		case TutorialState.Gachapon_PlayGold:
			PlayGold();
			break;
		case TutorialState.Gachapon_WaitResult:
			WaitForResult();
			break;
		case TutorialState.Gachapon_ShowMessageCongrats:
			ShowMessage3();
			break;
		case TutorialState.Gachapon_CloseResult:
			CloseResult();
			break;
		case TutorialState.Complete:
			HideAll();
			break;
		}
	}

	private void NextProgress()
	{
		TutorialManager.TutorialProgress++;
		ShowProgress();
	}

	/// <summary>
	/// Hides nothing itself, so callers run HideAll first.
	/// </summary>
	private void ShowMessage(string message)
	{
		goMessage.SetActive(true);
		goScreenBlocker.SetActive(true);
		txtMessage.text = message;
	}

	private void HideAll()
	{
		goMessage.SetActive(false);
		goScreenBlocker.SetActive(false);
		goScreenBlockerAlpha.SetActive(false);
		goPlayTutorial.SetActive(false);
		goCloseResult.SetActive(false);
	}

	private void ShowMessage1()
	{
		HideAll();
		ShowMessage("Welcome to the gachapon! It's an awesome place where anything can happen!");
	}

	private void ShowMessage2()
	{
		HideAll();
		ShowMessage("Now, click on this and let it roll!");
	}

	private void PlayGold()
	{
		HideAll();
		goScreenBlocker.SetActive(true);
		goPlayTutorial.SetActive(true);
	}

	private void WaitForResult()
	{
		HideAll();
		goScreenBlockerAlpha.SetActive(true);
		// Invoke finds NextProgress by name, so renaming that method would break this timer. The
		// alpha blocker stays up for the 0.8 seconds.
		Invoke("NextProgress", 0.8f);
	}

	private void ShowMessage3()
	{
		HideAll();
		ShowMessage("Wow! It's your favourite element");
	}

	private void CloseResult()
	{
		HideAll();
		goCloseResult.SetActive(true);
	}

	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
}
