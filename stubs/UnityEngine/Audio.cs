// Stand-in for the Unity engine: AudioSource (no sound; it plays for the clip's length), and Animator (keeps its parameters).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		public AudioRolloffMode rolloffMode;
		public float dopplerLevel = 1f, maxDistance = 500f;
		[NonSerialized] float startedAt = -1f;

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || clip == null) return false;
				return loop || Time.unscaledTime - startedAt < clip.length;
			}
		}
		public void Play() { startedAt = Time.unscaledTime; }
		public void Stop() { startedAt = -1f; }
	}

	public enum AudioRolloffMode { Linear }

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetInteger(string name, int value) { parameters[name] = value; }
		/// <summary>
		/// An unknown name quietly gives 0 or false, whereas Unity warns that the parameter does
		/// not exist.
		/// </summary>
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
	}
}
