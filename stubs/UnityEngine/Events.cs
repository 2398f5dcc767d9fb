// Stand-in for the Unity engine: UnityEvent and UnityAction (runtime listeners, and a Button's persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		/// <summary>Calls saved with a prefab, as target and method name; Instantiate keeps them, remapped.</summary>
		internal readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke()
		{
			foreach (KeyValuePair<Object, string> p in persistent.ToArray())
				if (p.Key != null) ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), p.Key, p.Value))();
			foreach (UnityAction a in listeners.ToArray()) a();
		}
		/// <summary>Whether it calls that method of target itself, saved or added as a method.</summary>
		internal bool Calls(Object target, string method)
		{
			return persistent.Exists(p => p.Key == target && p.Value == method)
				|| listeners.Exists(a => ReferenceEquals(a.Target, target) && a.Method.Name == method);
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}
