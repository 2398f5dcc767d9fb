// Stand-in for the Unity engine: AudioSource (no sound; it plays for the clip's length), AudioListener and Animator (keeps its parameters).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake;
		public AudioRolloffMode rolloffMode;
		public float dopplerLevel = 1f, maxDistance = 500f;
		[NonSerialized] float startedAt = -1f;
		[NonSerialized] bool paused;

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || paused || clip == null) return false;
				return loop || Time.unscaledTime - startedAt < clip.length;
			}
		}
		public float time { get { return startedAt < 0f ? 0f : Time.unscaledTime - startedAt; } set { } }
		public void Play() { startedAt = Time.unscaledTime; paused = false; }
		public void Stop() { startedAt = -1f; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>The state last asked for by Play (for tests and the host).</summary>
		public string CurrentState { get; private set; }

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void Play(string stateName) { CurrentState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
	}
}
