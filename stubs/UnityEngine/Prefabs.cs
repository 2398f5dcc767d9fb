// Stand-in for the Unity engine: builds a prefab asset (outside the scene) from <path>.prefab.json:
// {"name", "active", "components": [{"type", "fields": {...}}], "children": [...]}. A field that links an
// object holds its path from the root; a Button's "onClick" holds "Type.Method" of a component on the prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Prefabs
	{
		internal static GameObject Load(string file)
		{
			List<Action> links = new List<Action>();
			GameObject root;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				root = Build(doc.RootElement, null, links);
			foreach (Action link in links) link();
			foreach (Component c in root.GetComponentsInChildren<Component>(true)) Engine.FillFields(c);
			return root;
		}

		static GameObject Build(JsonElement e, GameObject parent, List<Action> links)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", false);
			if (parent != null) go.transform.SetParentSilently(parent.transform);
			if (e.TryGetProperty("active", out v)) go.activeSelfFlag = v.GetBoolean();
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					Type type = Resources.FindType(ce.GetProperty("type").GetString(), typeof(Component));
					if (type == null) throw new InvalidDataException(file(ce) + " names an unknown component type");
					Component c = go.GetComponent(type) ?? go.AddComponent(type);
					JsonElement fields;
					if (ce.TryGetProperty("fields", out fields))
						foreach (JsonProperty p in fields.EnumerateObject())
						{
							FieldInfo f = Resources.FindField(type, p.Name);
							if (f == null) throw new InvalidDataException(type.Name + " has no field " + p.Name);
							bool reference = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
							if (reference && p.Value.ValueKind == JsonValueKind.String)
							{
								string path = p.Value.GetString();
								links.Add(() =>
								{
									Transform t = go.transform.root.Find(path);
									if (t == null) throw new InvalidDataException("no object " + path + " in prefab " + go.transform.root.name);
									f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(f.FieldType));
								});
							}
							else if (typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType))
							{
								string[] call = p.Value.GetString().Split('.');
								links.Add(() =>
								{
									Component target = Array.Find(go.transform.root.GetComponentsInChildren<Component>(true), x => x.GetType().Name == call[0]);
									if (target == null) throw new InvalidDataException("no " + call[0] + " in prefab " + go.transform.root.name);
									((Events.UnityEvent)f.GetValue(c)).persistent.Add(new KeyValuePair<Object, string>(target, call[1]));
								});
							}
							else f.SetValue(c, Resources.Convert(p.Value, f.FieldType));
						}
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement ch in v.EnumerateArray()) Build(ch, go, links);
			return go;
		}

		static string file(JsonElement e) { return e.ToString(); }
	}
}
