using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The typed commands: `Type.Method [args]`, `click NAME[/child]`, `type NAME text`, `drag NAME dx dy [TARGET]`
	/// (NAME#N: the Nth of that name), `back`, `wait SECONDS`, `show`, `quit`; `*N` after a command repeats it.
	/// </summary>
	public static class Commands
	{
		public const float Frame = 1f / 30f;

		/// <summary>
		/// Runs one command line. With runFrames, a frame follows each command and `wait` runs its frames here;
		/// otherwise `wait` answers the seconds for the caller's real-time loop to let pass.
		/// </summary>
		public static float Run(string line, bool runFrames = true)
		{
			line = line.Trim();
			int times = 1;
			int star = line.LastIndexOf(" *", StringComparison.Ordinal);
			if (star > 0 && int.TryParse(line.Substring(star + 2), out times)) line = line.Substring(0, star);
			float wait = 0f;
			for (int i = 0; i < times; i++)
			{
				wait += Once(line, runFrames);
				if (runFrames) EngineHost.RunFrame(Frame);
			}
			return wait;
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds; t += Frame) EngineHost.RunFrame(Frame);
		}

		static float Once(string line, bool runFrames)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return 0f;
			switch (words[0])
			{
				case "wait":
					float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
					if (runFrames) { Wait(seconds); return 0f; }
					return seconds;
				case "back": EngineHost.PressKey(KeyCode.Escape); return 0f;
				case "quit": Application.Quit(); return 0f;
				case "show": Show(); return 0f;
				case "click": Click(words[1]); return 0f;
				case "type": Type(words[1], line.Substring(line.IndexOf(words[1], 5, StringComparison.Ordinal) + words[1].Length).Trim()); return 0f;
				case "drag":
					Drag(words[1], Num(words[2]), Num(words[3]), words.Length > 4 ? words[4] : null);
					return 0f;
			}
			int dot = words[0].IndexOf('.');
			if (dot < 0) { Console.WriteLine("unknown command: " + words[0]); return 0f; }
			Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), words);
			return 0f;
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>The active object of that name; NAME#N is the Nth of that name in scene order.</summary>
		static GameObject Find(string name)
		{
			int hash = name.LastIndexOf('#'), n;
			GameObject go;
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			{
				string plain = name.Substring(0, hash);
				Transform[] named = Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == plain);
				go = n >= 1 && n <= named.Length ? named[n - 1].gameObject : null;
			}
			else go = GameObject.Find(name);
			if (go == null) Console.WriteLine("no active object " + name);
			return go;
		}

		static void Click(string name)
		{
			GameObject go = Find(name);
			if (go == null) return;
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null) { toggle.Press(); return; }
			Button button = go.GetComponent<Button>();
			if (button != null) button.Press();
			else Console.WriteLine(name + " has no Button or Toggle");
		}

		static void Type(string name, string text)
		{
			GameObject go = Find(name);
			if (go == null) return;
			InputField field = go.GetComponent<InputField>();
			if (field != null) { field.text = text; field.onEndEdit.Invoke(text); }
			else go.GetComponent<Text>().text = text;
		}

		static void Drag(string name, float dx, float dy, string target)
		{
			GameObject go = Find(name);
			if (go == null) return;
			PointerEventData e = new PointerEventData(EventSystem.current) { position = go.transform.position };
			e.pressPosition = e.position;
			foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
			e.delta = new Vector2(dx, dy);
			e.position = e.position + e.delta;
			foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
			EventSystem.current.RaycastTargets.Clear();
			if (target != null) EventSystem.current.RaycastTargets.Add(Find(target));
			foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
			EventSystem.current.RaycastTargets.Clear();
		}

		/// <summary>
		/// A public method of an active component, as a scene's button would call it. A handler that the scene's
		/// Buttons call is pressed only while one of them is shown.
		/// </summary>
		static void Call(string typeName, string method, string[] words)
		{
			foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (mb.GetType().Name != typeName) continue;
				MethodInfo m = Array.Find(mb.GetType().GetMethods(), x => x.Name == method && x.GetParameters().Length == words.Length - 1);
				if (m == null) break;
				List<Button> buttons = EngineHost.ButtonsCalling(mb, method);
				if (buttons.Count > 0 && !buttons.Exists(b => b.isActiveAndEnabled))
				{
					Console.WriteLine(typeName + "." + method + ": its button is hidden");
					return;
				}
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type t = ps[i].ParameterType;
					args[i] = t.IsEnum ? Enum.Parse(t, words[i + 1]) : Convert.ChangeType(words[i + 1], t, CultureInfo.InvariantCulture);
				}
				m.Invoke(mb, args);
				return;
			}
			Console.WriteLine("no active " + typeName + " with " + method + "(" + (words.Length - 1) + " args)");
		}

		/// <summary>Prints the active texts and buttons of the scene.</summary>
		static void Show()
		{
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
				if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("text " + t.name + ": " + t.text);
			List<string> buttons = new List<string>();
			foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>()) buttons.Add(b.name);
			foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>()) buttons.Add(t.name + (t.isOn ? "[on]" : "[off]"));
			Console.WriteLine("buttons: " + string.Join(", ", buttons));
		}
	}
}
