/*
 * Plays music and sound effects from clips loaded out of Resources, keyed by clip name in
 * audioClipTable. Long-lived sounds go through channels, one AudioSource per SoundChannel on the
 * manager's own GameObject, so starting a clip on a channel replaces whatever it was playing.
 * One-shot effects instead get a short-lived child GameObject that is destroyed when the clip
 * ends. Clips must be loaded, for example with LoadAllSoundClips, before any play call can find
 * them. Mute flags for music and effects are reapplied whenever a channel is created, and fades
 * run as hand-written coroutine objects that PlayAudioInChannel cancels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public enum SoundChannel {
		BackgroundMusic,
		BackgroundMusicTitle,
		BackgroundMusicStore,
		BackgroundMusicBattle,
		BackgroundMusicBoss,
		ButtonClick
	}

	//----SOUND------------------//
	public const string BGM_TITLE = "Title Page BGM";
	public const string BGM_MAIN = "Main BGM";
	public const string BGM_STORE = "Gachapon BGM";
	public const string BGM_BATTLE = "Battle BGM";
	public const string BGM_WIN = "Battle Win";
	public const string BGM_LOSE = "Battle Lose";

	public const string SFX_FEED = "Feed";
	public const string SFX_INSUFFICIENT_FOOD = "Insufficient Food";
	public const string SFX_ATTACK = "Tap";
	public const string SFX_HEAL = "Potion Heal";
	public const string SFX_COIN = "Gold Pickup";
	public const string SFX_DIAMOND = "Diamond Pickup";
	public const string SFX_ITEM = "Item Pickup";
	public const string SFX_MONDIE = "Enemy Dead";
	public const string SFX_BOSSDIE = "Boss Dead";
	public const string SFX_SKILL_FIRE = "Ability FIRE";
	public const string SFX_SKILL_AIR = "Ability AIR";
	public const string SFX_SKILL_EARTH = "Ability EARTH";
	public const string SFX_SKILL_WATER = "Ability WATER";
	public const string SFX_SKILL_MAGMA = "Ability MAGMA";
	public const string SFX_SKILL_LIGHTNING = "Ability LIGHTNING";
	public const string SFX_SKILL_GRASS = "Ability GRASS";
	public const string SFX_SKILL_ICE = "Ability ICE";
	public const string SFX_SKILL_NEUTRAL = "Ability NEUTRAL";
	public const string SFX_SKILL_DARK = "Ability DARK";
	public const string SFX_GACHAPON_TRIGGER = "Gachapon Button";
	public const string SFX_EVOLVE = "Character Level Up & Evolution";
	public const string SFX_LEVEL_UP = "Character Level Up & Evolution";

	public const string SFX_MAIN_BUTTON = "General Button";
	public const string SFX_SIDE_BUTTON = "General Button";
	public const string SFX_START_GAME_BUTTON = "Start Button";
	public const string SFX_SWAPPING_BUTTON = "Character Swapping";
	public const string SFX_DIALOGUE_BUTTON = "General Button";
	public const string SFX_CLOSE_BUTTON = "General Button";
	//----------------------//

	private const string soundPath = "Sound";

	/// <summary>
	/// Set only by the Instance getter.
	/// </summary>
	static SoundManager instance = null;

	private bool isSoundLoaded = false;
		
	private Dictionary<string,AudioClip> audioClipTable = new Dictionary<string, AudioClip>();
	private Dictionary<SoundChannel,AudioSource> channelAudioSource = new Dictionary<SoundChannel, AudioSource>();

	private List<FadeOutAudioSourceCoroutine> fadeOutCoroutineList = new List<FadeOutAudioSourceCoroutine>();

	private bool isBackgroundMusicOn = true;
	private bool isSoundEffectsOn = true;

	private List<string> backgroundMusicList;
	private int currentBackgroundMusicIndex = 0;

	/// <summary>
	/// First access creates a GameObject carrying the manager and keeps it across scene loads.
	/// Awake runs during AddComponent, so the four music channels exist before the getter returns.
	/// </summary>
	public static SoundManager Instance {
		get {
			if (instance == null) {
				GameObject gameObjInstance = new GameObject ("SoundManager");
				instance = gameObjInstance.AddComponent<SoundManager> ();
				DontDestroyOnLoad (gameObjInstance);
			}
			return instance;
		}
	}

	void Awake() {
		backgroundMusicList = new List<string> ();
		currentBackgroundMusicIndex = 0;

		AddChannel (SoundChannel.BackgroundMusic);
		AddChannel (SoundChannel.BackgroundMusicBattle);
		AddChannel (SoundChannel.BackgroundMusicBoss);
		AddChannel (SoundChannel.BackgroundMusicStore);
	}

	public void LoadAllSoundClips() {
		// isSoundLoaded makes repeat calls do nothing, so the Sound folder is read only once.
		if (!isSoundLoaded) {
			LoadAllSoundFromFolder (soundPath);
			isSoundLoaded = true;
		}
	}
		
	public void LoadAllSoundFromFolder(string path) {
		AudioClip[] clips = Resources.LoadAll <AudioClip>(path);

		foreach (AudioClip clip in clips) {
			AddAudioClipToTable(clip);
		}
	}

	public bool LoadAudioClipByPath(string path) {
		AudioClip clip = Resources.Load<AudioClip> (path);
		if (clip != null) {
			AddAudioClipToTable (clip);
			return true;
		}
		return false;
	}

	public void LoadAudioClipByName(string name) {
		// The name is taken relative to the Sound folder, so "Feed" loads Sound/Feed.
		string path = soundPath + "/" + name;

		AudioClip clip = Resources.Load<AudioClip> (path);
		if (clip != null) {
			AddAudioClipToTable (clip);
		}
	}

	void AddAudioClipToTable(AudioClip audioClip) {
		// The first clip with a given name stays; a later clip of the same name is ignored rather
		// than replacing it.
		if (!audioClipTable.ContainsKey(audioClip.name)) {
			audioClipTable.Add(audioClip.name, audioClip);
		}
	}
		
	public void UnloadAudioByName(string audioClipName) {
		if (audioClipTable.ContainsKey(audioClipName)) {
			audioClipTable.Remove(audioClipName);
			
			// Clears the clip from the first source found holding it, then stops looking.
			AudioSource[] audioSourceArray = GetComponentsInChildren<AudioSource>();
			for (int i = 0; i < audioSourceArray.Length; i++) {
				AudioSource audioSource = audioSourceArray[i];
				if (audioSource.clip != null) {
					if (audioSource.clip.name == audioClipName) {
						audioSource.clip = null;
						break;
					}
				}
			}
		}
	}

	//////////////////////////////////////////////////////////////

	public void PlayAudioInChannel(string audioName, SoundChannel channel, bool loop = false, float volume = 0f) {
		// An unknown name only logs a warning: no channel is created and the current clip keeps
		// playing.
		if (audioClipTable.ContainsKey(audioName)) {

			if(!channelAudioSource.ContainsKey(channel)) {
				AddChannel(channel);
			}

			AudioSource audioSource = channelAudioSource[channel];

			// A running fade on this source is stopped first; Stop restores its starting volume,
			// otherwise the fade would keep lowering the new clip. Its fades then leave the list.
			foreach( FadeOutAudioSourceCoroutine co in fadeOutCoroutineList) {
				if (co.TargetAudioSource == audioSource) {
					co.Stop ();
				}
			}
			fadeOutCoroutineList.RemoveAll (co => co.TargetAudioSource == audioSource);

			audioSource.clip = audioClipTable[audioName];
			audioSource.loop = loop;

			// A volume of 0 or less keeps the source's current volume. PlayMainMusic sets 0.5, and
			// a later call with the default 0 still plays at 0.5.
			if (volume > 0) {
				audioSource.volume = volume;
			}

			audioSource.Play ();
		} else {
			Debug.LogWarning("Audio clip '" + audioName + "' not found.");
		}
	}

	public void PlayAudio(string audioName,  Vector3 position, float volume = 0f) {

		// The effects flag is read only when playback starts, so muting does not cut off effects
		// that are already playing.
		if (isSoundEffectsOn) {

			if (audioClipTable.ContainsKey (audioName)) {
				GameObject effectObject = new GameObject ("Sound effect");
				effectObject.transform.parent = transform;
				effectObject.transform.position = position;
				AudioSource audioSource = effectObject.AddComponent<AudioSource> ();
				audioSource.rolloffMode = AudioRolloffMode.Linear;
				audioSource.dopplerLevel = 0f; //set to zero so the sound not effected by doppler effect when source move from far to near or vice verse
				// With linear rolloff the sound fades to silence at 384 units from the listener.
				audioSource.maxDistance = 384f;
				audioSource.clip = audioClipTable [audioName];

				if (volume > 0) {
					audioSource.volume = volume;
				}

				audioSource.Play ();
				// The object is destroyed after the clip's length in seconds, so each call's
				// object is gone once its sound ends.
				Destroy (effectObject, effectObject.GetComponent<AudioSource>().clip.length);
			} else {
				Debug.LogWarning ("Audio clip '" + audioName + "' not found.");
			}
		}
	}

	public void MuteChannel(SoundChannel channel, bool isMute) {
		if (channelAudioSource.ContainsKey (channel)) {
			channelAudioSource [channel].mute = isMute;

		} else {
			Debug.LogWarning ("Channel " + channel + " does not exist!!");
		}
	}

	public void StopAudio(SoundChannel channel) {
		if (channelAudioSource.ContainsKey (channel)) {
			AudioSource audioSource = channelAudioSource [channel];
			audioSource.Stop ();

			// Only the BackgroundMusic channel runs the playlist, so only it has a pending advance
			// to cancel.
			if (channel == SoundChannel.BackgroundMusic) {
				CancelInvoke ("PlayNextBackgroundMusic");
			}
		} else {
			Debug.LogWarning ("Channel " + channel + " does not exist!!");
		}
	}

	public void FadeOutAudio(SoundChannel channel, float duration) {
		if (channelAudioSource.ContainsKey (channel)) {
			AudioSource audioSource = channelAudioSource [channel];

			// Fade objects stay in the list until their channel plays again; a finished fade ignores
			// MoveNext and Stop.
			FadeOutAudioSourceCoroutine routine = new FadeOutAudioSourceCoroutine (audioSource, duration);
			fadeOutCoroutineList.Add (routine);

			StartCoroutine (routine);

			// Cancelling the playlist advance keeps the next track from starting after the fade.
			if (channel == SoundChannel.BackgroundMusic) {
				CancelInvoke ("PlayNextBackgroundMusic");
			}

		} else {
			Debug.LogWarning ("Channel " + channel + " does not exist!!");
		}
	}

	void AddChannel(SoundChannel channel) {
		if(!channelAudioSource.ContainsKey(channel)) {
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			channelAudioSource.Add(channel, audioSource);

			// Applying both stored mute flags brings the new source in line with the current
			// settings, since MuteBackgroundMusic walks all channels, the new one included.
			MuteBackgroundMusic (! isBackgroundMusicOn);
			MuteSoundEffect (! isSoundEffectsOn);
		} else {
			Debug.LogWarning("Channel " + name + " already exist!!");
		}
	}
		
	// volumeLevel >= 0f && volumeLevel <=1f
	public float AudioVolume(SoundChannel channel, float volumeLevel) {
		if (channelAudioSource.ContainsKey (channel)) {
			AudioSource audioSource = channelAudioSource [channel];
			// Returns the volume read back from the source, or 0 when the channel does not exist.
			audioSource.volume = volumeLevel;
			return audioSource.volume;
		}
		return 0f;
	}
		
	//----------------------------------------------------------//

	public bool IsAudioPlaying(SoundChannel channel) {
		// A channel that does not exist counts as not playing.
		if (channelAudioSource.ContainsKey (channel)) {
			AudioSource audioSource = channelAudioSource [channel];

			if (audioSource.isPlaying) {
				return true;
			}
		}
		return false;
	}

	//----------------------------------------------------------//

	public void MuteBackgroundMusic(bool isMute) {
		isBackgroundMusicOn = !isMute;

		foreach (SoundChannel channel in channelAudioSource.Keys) {
			// These five music channels are muted together; ButtonClick is left to
			// MuteSoundEffect.
			if (channel == SoundChannel.BackgroundMusic || channel == SoundChannel.BackgroundMusicTitle || channel == SoundChannel.BackgroundMusicBattle || channel == SoundChannel.BackgroundMusicBoss || channel == SoundChannel.BackgroundMusicStore) {
				MuteChannel (channel, isMute);
			}
		}
	}

	public void MuteSoundEffect(bool isMute) {
		// ButtonClick is the only channel-based effect, while one-shot effects from PlayAudio
		// check isSoundEffectsOn instead.
		isSoundEffectsOn = !isMute;

		if (channelAudioSource.ContainsKey (SoundChannel.ButtonClick)) {
			MuteChannel (SoundChannel.ButtonClick, isMute);
		}
	}
		
	public void MuteAllSound(bool isMute) {
		MuteBackgroundMusic (isMute);
		MuteSoundEffect (isMute);
	}

	public bool GetIsBackgroundMusicOn() {
		return isBackgroundMusicOn;
	}

	public bool GetIsSoundEffectsOn() {
		return isSoundEffectsOn;
	}

	//---------

	public void PlayBackgroundMusic() {
		// Plays the current playlist entry on BackgroundMusic and schedules the next one after the
		// clip's length.
		string audioName = backgroundMusicList [currentBackgroundMusicIndex];

		PlayAudioInChannel (audioName, SoundChannel.BackgroundMusic);
		Invoke ("PlayNextBackgroundMusic", GetAudioLength(audioName));
	}

	void PlayNextBackgroundMusic() {
		// The index wraps: with three names, advancing from 2 gives 3, which is reset to 0.
		currentBackgroundMusicIndex++;

		if (currentBackgroundMusicIndex >= backgroundMusicList.Count) {
			currentBackgroundMusicIndex = 0;
		}

		PlayBackgroundMusic ();
	}

	float GetAudioLength(string audioName) {
		// A clip not in the table gives length 0 and a warning.
		float length = 0f;

		if (audioClipTable.ContainsKey (audioName)) {
			length = audioClipTable [audioName].length;
		} else {
			Debug.LogWarning ("Audio clip '" + audioName + "' not found.");
		}

		return length;
	}

	//---------

	public void PlayMainButtonSound() {
		// Every button sound shares the ButtonClick channel, which is created on first use, so a
		// new click cuts off the previous one.
		PlayAudioInChannel("General Button", SoundChannel.ButtonClick, false, 1f);
	}

	public void PlaySideButtonSound() {
		PlayAudioInChannel("General Button", SoundChannel.ButtonClick, false, 1f);
	}

	public void PlayCloseButtonSound() {
		PlayAudioInChannel("General Button", SoundChannel.ButtonClick, false, 1f);
	}

	public void PlayStartGameButtonSound() {
		PlayAudioInChannel(SFX_START_GAME_BUTTON, SoundChannel.ButtonClick, false, 0.9f);
	}

	public void PlayDialogueButtonSound() {
		PlayAudioInChannel("General Button", SoundChannel.ButtonClick, false, 1f);
	}

	public void PlaySwappingButtonSound() {
		PlayAudioInChannel(SFX_SWAPPING_BUTTON, SoundChannel.ButtonClick, false, 1f);
	}

	//---------

	public void PlayTitleMusic() {
		// Title music gets its own channel, created on its first play, since Awake does not add
		// it.
		PlayAudioInChannel (BGM_TITLE, SoundChannel.BackgroundMusicTitle, true, 0.7f);
	}

	public void PlayMainMusic() {
		PlayAudioInChannel (BGM_MAIN, SoundChannel.BackgroundMusic, true, 0.5f);
	}

	public void PlayStoreMusic() {
		PlayAudioInChannel (BGM_STORE, SoundChannel.BackgroundMusicStore, true, 0.6f);
	}

	public void PlayBattleMusic() {
		PlayAudioInChannel (BGM_BATTLE, SoundChannel.BackgroundMusicBattle, true, 0.65f);
	}

	public void PlayWinMusic() {
		// Win and lose music reuse the battle channel, so they replace the battle track rather
		// than play over it.
		PlayAudioInChannel (BGM_WIN, SoundChannel.BackgroundMusicBattle, true, 0.7f);
	}

	public void PlayLoseMusic() {
		PlayAudioInChannel (BGM_LOSE, SoundChannel.BackgroundMusicBattle, true, 0.65f);
	}

	//---------

	public void PlayFeedSound() {
		// One-shot effects play at the origin with volume 0, which keeps the new source's default
		// volume.
		PlayAudio (SFX_FEED, Vector3.zero, 0f);
	}

	public void PlayInsufficientFoodSound() {
		PlayAudio (SFX_INSUFFICIENT_FOOD, Vector3.zero, 0f);
	}

	//----------------------------------------------------------------------
	//---------

	public void PlayHitSound() {
		PlayAudio (SFX_ATTACK, Vector3.zero, 0f);
	}

	public void PlayHealSound() {
		PlayAudio (SFX_HEAL, Vector3.zero, 0f);
	}

	public void PlayCoinSound() {
		PlayAudio (SFX_COIN, Vector3.zero, 0f);
	}

	public void PlayDiamondSound() {
		PlayAudio (SFX_DIAMOND, Vector3.zero, 0f);
	}

	public void PlayItemSound() {
		PlayAudio (SFX_ITEM, Vector3.zero, 0f);
	}

	public void PlayMonDieSound() {
		PlayAudio (SFX_MONDIE, Vector3.zero, 0f);
	}

	public void PlayBossDieSound() {
		PlayAudio (SFX_BOSSDIE, Vector3.zero, 0f);
	}

	public void PlayGachaponTriggerSound() {
		PlayAudio (SFX_GACHAPON_TRIGGER, Vector3.zero, 0f);
	}

	public void PlaySkillFireSound() {
		PlayAudio (SFX_SKILL_FIRE, Vector3.zero, 0f);
	}
		
	public void PlaySkillAirSound() {
		PlayAudio (SFX_SKILL_AIR, Vector3.zero, 0f);
	}
		
	public void PlaySkillEarthSound() {
		PlayAudio (SFX_SKILL_EARTH, Vector3.zero, 0f);
	}
		
	public void PlaySkillWaterSound() {
		PlayAudio (SFX_SKILL_WATER, Vector3.zero, 0f);
	}

	public void PlaySkillLightningSound() {
		PlayAudio (SFX_SKILL_LIGHTNING, Vector3.zero, 0f);
	}

	public void PlaySkillMagmaSound() {
		PlayAudio (SFX_SKILL_MAGMA, Vector3.zero, 0f);
	}

	public void PlaySkillGrassSound() {
		PlayAudio (SFX_SKILL_GRASS, Vector3.zero, 0f);
	}

	public void PlaySkillIceSound() {
		PlayAudio (SFX_SKILL_ICE, Vector3.zero, 0f);
	}

	public void PlaySkillDarkSound() {
		PlayAudio (SFX_SKILL_DARK, Vector3.zero, 0f);
	}

	public void PlaySkillNeutralSound() {
		PlayAudio (SFX_SKILL_NEUTRAL, Vector3.zero, 0f);
	}

	public void PlayEvolveSound() {
		PlayAudio (SFX_EVOLVE, Vector3.zero, 0f);
	}

	public void PlayLevelUpSound() {
		PlayAudio (SFX_EVOLVE, Vector3.zero, 0f);
	}

	/// <summary>
	/// Steps one frame per MoveNext, yielding null each time. The volume follows a straight line
	/// from its starting value to 0 over the duration, so starting at 0.6 over 2 seconds it is 0.3
	/// once t reaches 1. When t reaches the duration, Stop ends playback and restores the starting
	/// volume. A duration of 0 or less stops on the first step.
	/// </summary>
	public class FadeOutAudioSourceCoroutine : IEnumerator {

		AudioSource targetAudioSource;
		float fadeOutDuration;
		float t = 0f;
		float initialVolume;

		bool isRunning = true;

		public FadeOutAudioSourceCoroutine(AudioSource audioSource, float duration) {
			targetAudioSource = audioSource;
			fadeOutDuration = duration;
			// The starting volume is captured here, at construction, and is what Stop puts back.
			initialVolume = audioSource.volume;
		}

		public AudioSource TargetAudioSource {
			get {
				return targetAudioSource;
			}
		}

		public bool MoveNext() {
			if (isRunning) {
				if (t < fadeOutDuration) {
					targetAudioSource.volume = Mathf.Lerp (initialVolume, 0f, t / fadeOutDuration);
					// t advances after the volume is set, so the first frame applies the full
					// starting volume.
					t += Time.deltaTime;
					return true;
				} else {
					Stop ();
					return false;
				}
			} else {
				return false;
			}
		}

		/// <summary>
		/// Reset does nothing, so a fade cannot be rewound.
		/// </summary>
		public void Reset() {}

		public object Current {
			get {
				return null;
			}
		}

		/// <summary>
		/// Ends a fade early or at its end: stops playback and restores the starting volume so the
		/// next Play is not left silent. A fade already ended is left as it is.
		/// </summary>
		public void Stop() {
			if (!isRunning) {
				return;
			}
			targetAudioSource.Stop ();
			targetAudioSource.volume = initialVolume;

			isRunning = false;
		}
	}
}
