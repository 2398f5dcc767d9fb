/*
 * Checks SoundManager as the scenes use it. Each scene starts its music on its own channel, and a
 * muted source keeps playing silently. Effects spawn a child object that is gone once played, and
 * FadeOutAudio stops a channel.
 */
using UnityEngine;
using Xunit;
using Channel = SoundManager.SoundChannel;

namespace Tests
{
	/// <summary>SoundManager through the scenes: clips, music channels, effects, mute and fade.</summary>
	public class SoundTests
	{
		public SoundTests() { Play.NewGame(); TutorialManager.TutorialProgress = -1; }

		static SoundManager Sound { get { return SoundManager.Instance; } }

		[Fact]
		public void EachScreenPlaysItsMusicOnItsChannel()
		{
			// With music off in the save, Title still starts its track, muted rather than stopped.
			PlayerPrefsManager.SetMusicOn(false);
			Play.Load("Title");
			Assert.True(Sound.IsAudioPlaying(Channel.BackgroundMusicTitle));
			Assert.Contains(Sound.GetComponents<AudioSource>(), s => s.mute && s.isPlaying && s.clip.name == SoundManager.BGM_TITLE);
			Sound.MuteBackgroundMusic(false);
			Play.Load("WorldMap");
			Assert.True(Sound.IsAudioPlaying(Channel.BackgroundMusic));
			Play.Load("Gachapon");
			Assert.True(Sound.IsAudioPlaying(Channel.BackgroundMusicStore));
			// Opening Gachapon starts the store channel and stops the world map's channel.
			Assert.False(Sound.IsAudioPlaying(Channel.BackgroundMusic));
			Play.NoExceptions();
		}

		[Fact]
		public void EffectsSpawnUnlessMutedAndFadeStopsTheChannel()
		{
			Play.Load("Gachapon");
			Sound.LoadAllSoundClips();
			Sound.PlayFeedSound();
			// Each effect is a child of the manager; the feed sound's child is gone after 0.5
			// seconds.
			Assert.Equal(1, Sound.transform.childCount);
			Play.Wait(0.5f);
			Assert.Equal(0, Sound.transform.childCount);

			// With effects muted, playing a sound spawns nothing.
			Sound.MuteSoundEffect(true);
			Sound.PlayFeedSound();
			Assert.Equal(0, Sound.transform.childCount);

			Sound.MuteBackgroundMusic(true);
			Assert.False(Sound.GetIsBackgroundMusicOn());
			Sound.PlayMainMusic();
			Assert.Contains(Sound.GetComponents<AudioSource>(), s => s.mute && s.isPlaying && s.clip.name == SoundManager.BGM_MAIN);

			// The fade takes 0.3 seconds, so after 0.5 the channel has stopped.
			Sound.FadeOutAudio(Channel.BackgroundMusic, 0.3f);
			Play.Wait(0.5f);
			Assert.False(Sound.IsAudioPlaying(Channel.BackgroundMusic));
		}
	}
}
