/*
 * Extension helpers that change one axis of a RectTransform's anchored position, and that detach
 * and destroy every child of a Transform.
 */
using UnityEngine;
using System;

namespace ExtensionMethods {
	public static class RectTransformExtension {
		public static void SetAnchoredPositionX(this RectTransform rectTransform, float value) {
			Vector2 pos = rectTransform.anchoredPosition;
			pos.x = value;
			rectTransform.anchoredPosition = pos;
		}

		public static void SetAnchoredPositionY(this RectTransform rectTransform, float value) {
			Vector2 pos = rectTransform.anchoredPosition;
			pos.y = value;
			rectTransform.anchoredPosition = pos;
		}
	}

	public static class TransformExtension {
		public static void ClearChildren(this Transform transform) {
			while (transform.childCount > 0) {
				// Remove parent first, so that other components won't complain.
				Transform child = transform.GetChild(0);
				// Detaching lowers childCount at once, so GetChild(0) reaches the next child and
				// the loop ends; Destroy alone takes effect only at the end of the frame.
				child.SetParent(null);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}
}
