// Stand-in for the Unity engine: Time, Input, Application, Debug, yield instructions and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// These are fields anything can write, whereas Unity's are read-only properties that the
		/// engine sets each frame.
		/// </summary>
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeSinceLevelLoad;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Settable by a test or the host; a plain machine is on a local network.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLoad = name;
			Engine.pendingOperation = new AsyncOperation();
			return Engine.pendingOperation;
		}
		/// <summary>
		/// Only sets a flag for the host and stops nothing, unlike Unity's Quit in a built player.
		/// </summary>
		public static void Quit() { EngineHost.quitCalled = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public class YieldInstruction { }

	public class AsyncOperation : YieldInstruction, IWaitable
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
		bool IWaitable.IsDone { get { return isDone; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
