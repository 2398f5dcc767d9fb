using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Drives the game as the start does: a new save, a scene from the start's table, frames and typed commands.
	/// </summary>
	public static class Play
	{
		static Play()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".json"));
			PlayerPrefs.Reload();
			EngineHost.SceneBuilder = Scenes.Build;
		}

		/// <summary>Ends the last run and starts from a new save.</summary>
		public static void NewGame()
		{
			EngineHost.Reset();
			PlayerPrefs.DeleteAll();
			EngineHost.SceneBuilder = Scenes.Build;
		}

		/// <summary>Loads a scene by name and runs a frame so its Start methods run.</summary>
		public static void Load(string scene)
		{
			EngineHost.LoadScene(scene);
			Frames(1);
		}

		public static void Frames(int n, float delta = Commands.Frame)
		{
			for (int i = 0; i < n; i++) EngineHost.RunFrame(delta);
		}

		public static void Wait(float seconds) { Commands.Wait(seconds); }

		/// <summary>Runs typed commands, one per line, as in the start.</summary>
		public static void Do(params string[] commands)
		{
			foreach (string c in commands) Commands.Run(c);
		}

		public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

		public static GameObject Go(string name) { return GameObject.Find(name); }

		/// <summary>Fails the test when game code threw inside a message, Invoke or coroutine.</summary>
		public static void NoExceptions()
		{
			Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
		}
	}
}

namespace Tests
{
	/// <summary>The README's example sessions: the indented command lines after a line that names them.</summary>
	public static class Readme
	{
		public static string[] Session(string title)
		{
			string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "README.md"));
			int i = System.Array.FindIndex(lines, l => l.Contains(title)) + 1;
			System.Collections.Generic.List<string> commands = new System.Collections.Generic.List<string>();
			for (; i < lines.Length && (lines[i].Length == 0 || lines[i].StartsWith("    ")); i++)
				if (lines[i].Length > 0) commands.Add(lines[i].Trim());
			return commands.ToArray();
		}
	}
}
