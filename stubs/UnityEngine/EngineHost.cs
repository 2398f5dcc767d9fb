// Stand-in for the Unity engine: the host's handle on the player loop (run a frame, build scenes,
// press a key, find the buttons that call a handler, pause, read whether Quit was called). Not part of Unity's API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Builds the named scene; called by a scene load at the frame's end.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Raised once per frame after Update and LateUpdate with (deltaTime, unscaledDeltaTime).</summary>
		public static event Action<float, float> FrameUpdate;
		/// <summary>Exceptions thrown by game code inside messages, Invoke and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		internal static bool quitCalled, quitSent;
		public static bool QuitCalled { get { return quitCalled; } }

		/// <summary>Links a component's null serialized fields now, as its Awake would (for a scene built inactive).</summary>
		public static void FillFields(Component c) { Engine.FillFields(c); }

		/// <summary>Runs a at the start of the next frame.</summary>
		public static void Later(Action a) { Engine.later.Add(a); }
		public static void PressKey(KeyCode key) { Input.down.Add(key); }

		/// <summary>The scene's Buttons, shown or hidden, whose onClick calls that method of target itself.</summary>
		public static List<UI.Button> ButtonsCalling(Object target, string method)
		{
			List<UI.Button> buttons = new List<UI.Button>();
			foreach (GameObject go in Engine.AllSceneObjects())
			{
				UI.Button b = go.GetComponent<UI.Button>();
				if (b != null && b.onClick.Calls(target, method)) buttons.Add(b);
			}
			return buttons;
		}

		/// <summary>Loads a scene now, as the first scene of a run.</summary>
		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			FinishLoad();
		}

		public static void RunFrame(float delta)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = delta;
			Time.unscaledTime += delta;
			Time.deltaTime = delta * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			List<Action> now = Engine.later;
			Engine.later = new List<Action>();
			foreach (Action a in now) Guard(a);

			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Engine.CallMessage(mb, "Start"); }
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour mb in live)
					if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Engine.CallMessage(mb, message);
			Engine.RunTimers();
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.isActiveAndEnabled) Engine.CallMessage(mb, "LateUpdate");
			if (FrameUpdate != null) Guard(() => FrameUpdate(Time.deltaTime, Time.unscaledDeltaTime));

			foreach (Object o in Engine.destroyQueue.ToArray()) Engine.DestroyNow(o);
			Engine.destroyQueue.Clear();
			Input.down.Clear();
			FinishLoad();
			if (quitCalled && !quitSent)
			{
				quitSent = true;
				Send("OnApplicationQuit");
			}
			PlayerPrefs.Flush();
		}

		static void FinishLoad()
		{
			string name = Engine.pendingLoad;
			if (name == null) return;
			Engine.pendingLoad = null;
			AsyncOperation op = Engine.pendingOperation;
			Engine.pendingOperation = null;
			foreach (GameObject root in Engine.Roots()) if (!root.keepOnLoad) Engine.DestroyNow(root);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0f;
			EventSystems.EventSystem.current = null;
			if (SceneBuilder != null) SceneBuilder(name);
			if (op != null) op.isDone = true;
		}

		/// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
		public static void Pause(bool paused) { Send("OnApplicationPause", paused); }

		static void Send(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled) Engine.CallMessage(mb, message, args);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Engine.AllSceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && c.awoken && !c.destroyed) list.Add(mb);
			return list;
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}
		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		/// <summary>Ends the run: every scene object, timer and pending call goes, the clock restarts (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject root in Engine.Roots()) Engine.DestroyNow(root);
			Engine.roots.Clear();
			Engine.invokes.Clear();
			Engine.coroutines.Clear();
			Engine.scheduled.Clear();
			Engine.later.Clear();
			Engine.destroyQueue.Clear();
			Engine.pendingLoad = null;
			Input.down.Clear();
			Exceptions.Clear();
			quitCalled = quitSent = false;
			Time.time = Time.unscaledTime = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			EventSystems.EventSystem.current = null;
		}
	}
}
