/*
 * Title screen that applies the saved sound and music settings and scales the start button to the
 * canvas height. On load, it resets stored progress when the tutorial is unfinished or the saved
 * version is older than 0.8.0. The start button loads the main scene after 0.7 seconds once the
 * tutorial is complete, and loads the FirstTime setup scene otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;

public class TitleScene : MonoBehaviour {
	public GameObject loadingPage;
	public RectTransform canvas;
	public RectTransform startButton;

	private void Awake() {
		GooglePlayServiceController.Instance.Awake();
	}

	private void Start() {
		loadingPage.SetActive(false);

		// Scales against a reference height of 1366, so a canvas 683 units high gives a scale of
		// 0.5.
		float startButtonScale = canvas.sizeDelta.y / 1366f;
		startButton.localScale = new Vector3(startButtonScale, startButtonScale, 1);

		InitAudio();

		// Either check can reset TutorialProgress to 0 and clear stored data before the player
		// presses start.
		CheckTutorial();
		CheckVersion();
	}

	private void Update() {
		HandleBackButton();
	}

	public void ButtonClick_ClearPlayerPrefs() {
		PlayerPrefs.DeleteAll();
		TutorialManager.TutorialProgress = 0;
	}

	public void ButtonClick_SkipTutorial() {
		TutorialManager.TutorialProgress = (int)TutorialState.Complete;
	}

	public void ButtonClick_Start() {
		SoundManager.Instance.PlayStartGameButtonSound();

		loadingPage.SetActive(true);
		if (TutorialManager.TutorialProgress == (int)TutorialState.Complete) {
			Invoke("LoadScene", 0.7f);
		}
		else {
			Application.LoadLevelAsync("FirstTime");
		}
	}

	private void LoadScene() {
		Application.LoadLevelAsync("MainMonScene");
	}

	private void InitAudio() {
		SoundManager.Instance.MuteSoundEffect(!PlayerPrefsManager.GetSoundOn());
		SoundManager.Instance.MuteBackgroundMusic(!PlayerPrefsManager.GetMusicOn());

		SoundManager.Instance.LoadAudioClipByName("Title Page BGM");
		SoundManager.Instance.LoadAudioClipByName("Start Button");
		SoundManager.Instance.PlayTitleMusic();
	}

	private void CheckVersion() {
		GameVersion previousPlayed = PlayerPrefsManager.GetVersion();
		if (previousPlayed < new GameVersion(0, 8, 0)) {
			PlayerPrefsManager.ClearAllData();
			TutorialManager.TutorialProgress = 0;
		}

		GameVersion currentPlaying = CurrentVersion.GetVersion();
		// Stores the current version only when it differs, so the next launch compares against it.
		if (previousPlayed != currentPlaying) {
			PlayerPrefsManager.SetVersion(currentPlaying);
		}
	}

	private void CheckTutorial() {
		if (TutorialManager.TutorialProgress != (int)TutorialState.Complete) {
			PlayerPrefs.DeleteAll();
			TutorialManager.TutorialProgress = 0;
		}
	}

	private void HandleBackButton() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
