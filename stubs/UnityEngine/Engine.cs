// Stand-in for the Unity engine: the single-threaded player loop behind the scene (lifecycle messages,
// Invoke, coroutines, deferred destroys and scene loads, serialized-field filling and cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal class InvokeEntry
	{
		public MonoBehaviour owner;
		public string method;
		public float time, repeat;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();
		internal static List<Action> later = new List<Action>();
		internal static string pendingLoad;
		internal static AsyncOperation pendingOperation;
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }
		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in roots) Gather(r.transform, all);
			return all;
		}
		static void Gather(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform c in t.children) Gather(c, all);
		}
		internal static void AddRoot(GameObject go, bool asRoot)
		{
			SetScene(go.transform);
			if (asRoot && go.transform.parentT == null && !roots.Contains(go)) roots.Add(go);
		}
		static void SetScene(Transform t)
		{
			t.gameObject.inScene = true;
			foreach (Transform c in t.children) SetScene(c);
		}
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static object NewInstance(Type type) { return Activator.CreateInstance(type, true); }

		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.FullName + ":" + name + ":" + paramCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == paramCount) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message by name, as Unity does; an exception is logged and the loop goes on.</summary>
		internal static void CallMessage(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, args.Length == 0 ? null : args);
				if (result is IEnumerator routine && (name == "Start")) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { EngineHost.Report(e.InnerException); }
		}

		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			FillFields(c);
			c.awoken = true;
			if (c is MonoBehaviour mb) CallMessage(mb, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
		}
		internal static void Enable(Behaviour b)
		{
			if (b.enabledCalled) return;
			b.enabledCalled = true;
			if (b is MonoBehaviour mb) CallMessage(mb, "OnEnable");
		}
		internal static void Disable(Behaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable");
		}
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.awoken) Wake(c);
				else if (c is Behaviour b && b.enabled) Enable(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Activate(child.gameObject);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b) Disable(b);
			coroutines.RemoveAll(co => co.owner.gameObject == go);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				Kill(go);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b) Disable(b);
				if (c.awoken && c is MonoBehaviour mb) CallMessage(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else obj.destroyed = true;
		}
		static void Kill(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && c is MonoBehaviour mb) CallMessage(mb, "OnDestroy");
				c.destroyed = true;
				Forget(c);
			}
			go.destroyed = true;
		}
		static void Forget(Component c)
		{
			invokes.RemoveAll(i => i.owner == c);
			coroutines.RemoveAll(co => co.owner == c);
		}

		// ---- Invoke, coroutines, timed actions ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(0f, delay), repeat = repeat });
		}
		internal static void Schedule(float time, Action action) { scheduled.Add(new KeyValuePair<float, Action>(time, action)); }

		internal static void Step(Coroutine c)
		{
			c.resumeFrame = Time.frameCount + 1;
			c.wait = null;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { EngineHost.Report(e); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			if (y is IWaitable op) c.wait = () => op.IsDone;
			else if (y is Coroutine inner) c.wait = () => inner.done;
			else if (y is IEnumerator nested) { Coroutine inner2 = c.owner.StartCoroutine(nested); c.wait = () => inner2.done; }
		}

		internal static void RunTimers()
		{
			for (int guard = 0; guard < 10000; guard++)
			{
				InvokeEntry next = null;
				foreach (InvokeEntry i in invokes) if (i.time <= Time.time && (next == null || i.time < next.time)) next = i;
				if (next == null) break;
				if (next.repeat > 0) next.time += next.repeat; else invokes.Remove(next);
				if (next.owner.destroyed) { invokes.Remove(next); continue; }
				MethodInfo m = FindMethod(next.owner.GetType(), next.method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called."); continue; }
				CallMessage(next.owner, next.method);
			}
			foreach (KeyValuePair<float, Action> s in scheduled.ToArray())
				if (s.Key <= Time.time) { scheduled.Remove(s); s.Value(); }
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (Time.frameCount < c.resumeFrame || (c.wait != null && !c.wait())) continue;
				Step(c);
			}
		}

		// ---- serialized fields ----
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>Fills each null serialized field the way a scene would have linked it.</summary>
		internal static void FillFields(Component c) { FillObject(c, c.gameObject, 0); }
		static void FillObject(object owner, GameObject go, int depth)
		{
			// Filling stops past depth four: an object first reached at depth five is made but
			// keeps its constructed values, whereas Unity's serializer nests ten levels.
			if (depth > 4) return;
			foreach (FieldInfo f in Fields(owner.GetType()))
			{
				if (!IsSerialized(f)) continue;
				Type t = f.FieldType;
				object v = f.GetValue(owner);
				if (t == typeof(string)) { if (v == null) f.SetValue(owner, ""); continue; }
				if (t.IsArray) { if (v == null) f.SetValue(owner, Array.CreateInstance(t.GetElementType(), 0)); continue; }
				if (IsList(t)) { if (v == null) f.SetValue(owner, Activator.CreateInstance(t)); continue; }
				if (v is Object o) continue;
				if (v != null) { if (IsSerializableClass(t)) FillObject(v, go, depth + 1); continue; }
				// A null GameObject field takes the child named after the field, made here if
				// missing, whereas Unity leaves an unassigned reference null.
				if (t == typeof(GameObject))
				{
					Transform ch = go.transform.Find(f.Name);
					f.SetValue(owner, ch != null ? ch.gameObject : NewChild(go, f.Name));
				}
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				{
					// A null Component field likewise takes that child's component of the field's
					// type, added when absent, where Unity would leave it null.
					Transform ch = go.transform.Find(f.Name);
					if (f.Name.Contains("/")) ch = null;
					if (ch != null) { f.SetValue(owner, ch.gameObject.GetComponent(t) ?? ch.gameObject.AddComponent(t)); continue; }
					// With no such child, a MonoBehaviour field takes a matching component from
					// this object or its nearest ancestor that has one, a search Unity never
					// makes.
					if (typeof(MonoBehaviour).IsAssignableFrom(t))
					{
						Component found = null;
						for (Transform p = go.transform; p != null && found == null; p = p.parentT) found = p.gameObject.GetComponent(t);
						if (found != null) { f.SetValue(owner, found); continue; }
					}
					f.SetValue(owner, NewChild(go, f.Name).AddComponent(t));
				}
				else if (IsSerializableClass(t))
				{
					object inst = NewInstance(t);
					f.SetValue(owner, inst);
					FillObject(inst, go, depth + 1);
				}
			}
		}
		static GameObject NewChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, false);
			child.transform.SetParentSilently(parent.transform);
			return child;
		}

		// ---- cloning ----
		internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			bool top = !map.ContainsKey("root");
			if (top) map["root"] = dst;
			dst.activeSelfFlag = src.activeSelfFlag;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
			if (st is RectTransform sr && dt is RectTransform dr)
			{
				dr.sizeDelta = sr.sizeDelta; dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax; dr.pivot = sr.pivot;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)NewInstance(c.GetType());
				copy.gameObject = dst;
				dst.components.Add(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParentSilently(dt);
			}
			if (top)
			{
				foreach (KeyValuePair<object, object> e in new List<KeyValuePair<object, object>>(map))
					if (e.Key is Component sc && !(sc is Transform)) CopyFields(sc, e.Value, map);
			}
			return dst;
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				bool inEngine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!inEngine && !IsSerialized(f)) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map));
				}
			}
		}
		static object CloneValue(object v, Dictionary<object, object> map)
		{
			// A null string, array or list stays null in the copy, whereas Unity's Instantiate
			// gives such serialized fields an empty value.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is Delegate) return null;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CloneValue(e, map));
				return copy;
			}
			if (v is Events.UnityEventBase)
			{
				object copy = Activator.CreateInstance(t);
				if (v is Events.UnityEvent e)
					foreach (KeyValuePair<Object, string> p in e.persistent)
						((Events.UnityEvent)copy).persistent.Add(new KeyValuePair<Object, string>((Object)CloneValue(p.Key, map), p.Value));
				return copy;
			}
			object inst = NewInstance(t);
			// Mapping each original to its copy makes fields that shared one plain object share
			// one copy, and ends cycles, whereas Unity's serializer gives each field its own copy.
			map[v] = inst;
			CopyFields(v, inst, map);
			return inst;
		}
	}
}
