// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world position, scale, size).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Transform, the world position here applies only the parents' positions and
	/// scales: parent rotation is ignored, and a zero parent scale gives a local component of 0.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] public Vector3 localPosition;
		[NonSerialized] public Vector3 localScale = Vector3.one;
		[NonSerialized] public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			SetParentSilently(p);
			if (worldPositionStays) position = world;
			ActivationChanged(was);
		}

		internal void SetParentSilently(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			else Engine.RemoveRoot(gameObject);
			parentT = p;
			if (p != null)
			{
				p.children.Add(this);
				SetInScene(p.gameObject.inScene);
			}
			else if (gameObject.inScene) Engine.AddRoot(gameObject, true);
		}

		void SetInScene(bool value)
		{
			gameObject.inScene = value;
			foreach (Transform c in children) c.SetInScene(value);
		}

		/// <summary>Sends the lifecycle messages when the hierarchy's active state changed.</summary>
		internal void ActivationChanged(bool wasActive)
		{
			bool now = gameObject.activeInHierarchy;
			if (now && !wasActive) Engine.Activate(gameObject);
			else if (!now && wasActive) Engine.Deactivate(gameObject);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetSiblingIndex(int index)
		{
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
		}
	}

	public class RectTransform : Transform
	{
		[NonSerialized] public Vector2 sizeDelta = new Vector2(100, 100);
		[NonSerialized] public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		[NonSerialized] public Vector2 offsetMin, offsetMax;
		/// <summary>
		/// Here anchoredPosition is just localPosition's x and y, while Unity measures it from the
		/// anchors' reference point. offsetMin and offsetMax are plain fields here, whereas Unity
		/// derives them from the size and anchors.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
