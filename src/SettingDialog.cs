/*
 * Loads the sound and music switches from PlayerPrefsManager each time the dialog is enabled. A
 * change to either switch saves it and mutes or unmutes SoundManager's effects or music straight
 * away. The close and chart buttons play a click and call their Action, and do nothing, not even
 * the click, when no handler is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings: the sound and music switches, saved and applied at once, and the two chart dialogs.
/// </summary>
public class SettingDialog : MonoBehaviour
{
	public Toggle toggleSound;
	public Toggle toggleMusic;

	public Action OnClose;
	public Action OnElementChartClick;
	public Action OnCharacterEvolveChartClick;

	void Awake()
	{
		toggleSound.onValueChanged.AddListener(OnValueChanged_Sound);
		toggleMusic.onValueChanged.AddListener(OnValueChanged_Music);
	}

	void OnEnable()
	{
		// Awake adds the listeners before OnEnable first runs, so setting isOn to a different
		// value fires them; that writes the same saved value back and reapplies the mute.
		toggleSound.isOn = PlayerPrefsManager.GetSoundOn();
		toggleMusic.isOn = PlayerPrefsManager.GetMusicOn();
	}

	public void ButtonClick_Close()
	{
		if (OnClose != null) {
			SoundManager.Instance.PlayCloseButtonSound();
			OnClose();
		}
	}

	public void ButtonClick_ElementChart()
	{
		if (OnElementChartClick != null) {
			SoundManager.Instance.PlaySideButtonSound();
			OnElementChartClick();
		}
	}

	public void ButtonClick_CharacterEvolveChart()
	{
		if (OnCharacterEvolveChartClick != null) {
			SoundManager.Instance.PlaySideButtonSound();
			OnCharacterEvolveChartClick();
		}
	}

	void OnValueChanged_Sound(bool value)
	{
		PlayerPrefsManager.SetSoundOn(value);
		SoundManager.Instance.MuteSoundEffect(!value);
	}

	void OnValueChanged_Music(bool value)
	{
		PlayerPrefsManager.SetMusicOn(value);
		SoundManager.Instance.MuteBackgroundMusic(!value);
	}
}
