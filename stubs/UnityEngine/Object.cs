// Stand-in for the Unity engine: Object, the base of every engine object, with Unity's fake null,
// Instantiate (deep clone of a hierarchy with its inner references remapped) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName = "";
		static int nextId = 1;
		[NonSerialized] readonly int instanceId = nextId++;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) Engine.Schedule(Time.time + t, () => Destroy(obj));
			else Engine.destroyQueue.Add(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllSceneObjects())
				if (go.activeInHierarchy) { Component c = go.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.AllSceneObjects())
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		static Object Clone(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var map = new Dictionary<object, object>();
				Object copy = (Object)Engine.NewInstance(so.GetType());
				map[so] = copy;
				Engine.CopyFields(so, copy, map);
				copy.name = so.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var mapping = new Dictionary<object, object>();
			GameObject root = Engine.CloneTree(source, mapping);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.localPosition;
			root.transform.localScale = source.transform.localScale;
			root.transform.localRotation = source.transform.localRotation;
			Engine.AddRoot(root, true);
			root.transform.ActivationChanged(false);
			return (Object)mapping[original];
		}
	}
}
