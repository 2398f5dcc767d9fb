/*
 * Runs a first-run setup dialogue as a series of steps keyed on the shared
 * TutorialManager.TutorialProgress counter. Start loads the button sound and calls ShowProgress,
 * which shows the panel for the current step. Each button handler stores its answer and then calls
 * NextProgress. The name goes into UserData, the gender into UserData, and the favourite element
 * into TutorialManager. NextProgress increments the counter and shows the next step. Steps 0 to 4
 * switch the name, gender and element panels, the Next button and the error text on and off. Step
 * 5 sets the tutorial dungeon and loads the tutorial scene.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;

public class FirstTime : MonoBehaviour {
	public GameObject goPlayerNamePanel;
	public GameObject goGenderPanel;
	public GameObject goElementPanel;
	public Text txtPlayerName;
	public Text txtMessage;
	public GameObject goNextButton;
	public GameObject goErrorText;

	private void Start() {
		LoadSceneSounds();

		ShowProgress();
	}

	public void ButtonClick_PlaySound() {
		SoundManager.Instance.PlayDialogueButtonSound();
	}

	public void ButtonClick_ConfirmName() {
		// Names shorter than 3 characters show the error text and leave the progress unchanged, so
		// the player stays on the name step. For example, "Al" (length 2) is rejected and "Ann" is
		// accepted.
		if (string.IsNullOrEmpty(txtPlayerName.text) == false && txtPlayerName.text.Length >= 3) {
			UserData.Instance.PlayerName = txtPlayerName.text;
			NextProgress();
		}
		else {
			goErrorText.SetActive(true);
		}
	}

	public void ButtonClick_Gender(int gender) {
		// Any value other than 0 maps to Female, so both 1 and 2 give Female.
		UserData.Instance.PlayerGender = gender == 0 ? Gender.Male : Gender.Female;
		NextProgress();
	}

	public void ButtonClick_Element(int element) {
		TutorialManager.favouriteElement = ElementHelper.GetElement(element);
		NextProgress();
	}

	public void ButtonClick_Next() {
		NextProgress();
	}

	/// <summary>
	/// A progress value outside 0–5 matches no case, so nothing on screen changes.
	/// </summary>
	private void ShowProgress() {
		switch (TutorialManager.TutorialProgress) {
			case 0 :
				ShowWelcomeMessage();
				break;
			case 1 :
				ShowInputName();
				break;
			case 2 :
				ShowGenderOption();
				break;
			case 3 :
				ShowElementOption();
				break;
			case 4 :
				ShowCompleteBasicInfo();
				break;
			case 5 :
				NextTutorial();
				break;
		}
	}

	private void NextProgress() {
		// The counter is incremented before ShowProgress so that the next step is shown. Pressing
		// Next on step 4 moves to 5, which leaves the scene.
		TutorialManager.TutorialProgress++;
		ShowProgress();
	}

	private void ShowWelcomeMessage() {
		goPlayerNamePanel.SetActive(false);
		goGenderPanel.SetActive(false);
		goElementPanel.SetActive(false);
		goNextButton.SetActive(true);
		goErrorText.SetActive(false);

		txtMessage.text = "Hi There!";
	}

	private void ShowInputName() {
		goPlayerNamePanel.SetActive(true);
		goGenderPanel.SetActive(false);
		goElementPanel.SetActive(false);
		goNextButton.SetActive(false);
		goErrorText.SetActive(false);

		txtMessage.text = "What's your name?";
	}

	private void ShowGenderOption() {
		goPlayerNamePanel.SetActive(false);
		goGenderPanel.SetActive(true);
		goElementPanel.SetActive(false);
		goNextButton.SetActive(false);
		goErrorText.SetActive(false);

		txtMessage.text = "Are you a Boy or a Girl?";
	}

	private void ShowElementOption() {
		goPlayerNamePanel.SetActive(false);
		goGenderPanel.SetActive(false);
		goElementPanel.SetActive(true);
		goNextButton.SetActive(false);
		goErrorText.SetActive(false);

		txtMessage.text = "What's your favourite element?";
	}

	private void ShowCompleteBasicInfo() {
		goPlayerNamePanel.SetActive(false);
		goGenderPanel.SetActive(false);
		goElementPanel.SetActive(false);
		goNextButton.SetActive(true);
		goErrorText.SetActive(false);

		txtMessage.text = "Fantastic! Get ready your journey begins now!!";
	}

	private void NextTutorial() {
		DungeonManager.SetCurrentDungeon("dg_tutorial");
		Application.LoadLevel("MainMonSceneTutorial");
	}

	private void LoadSceneSounds() {
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
}
