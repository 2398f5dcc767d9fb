using UnityEngine;
using ExtensionMethods;

/// <summary>
/// Places a RectTransform along one axis by the screen's shape: pos_4_3 on a 4:3 screen, pos_16_9
/// on a 16:9 one, and in proportion between or beyond them. The canvas side across the axis is
/// fixedSideLength long, e.g. a 768 wide portrait canvas for Vertical.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class PositionAdjuster : MonoBehaviour {

	public Orientation orientation;
	public float pos_4_3;
	public float pos_16_9;
	public float fixedSideLength;

	void Start() {
		Adjust();
	}

	void Adjust() {
		// The long side over the fixed side: 4/3 on a 4:3 screen, 16/9 on a 16:9 one; e.g. a
		// 768x1366 canvas gives about 16/9 and so pos_16_9.
		Vector2 canvasSize = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
		float sideLength = orientation == Orientation.Vertical ? canvasSize.y : canvasSize.x;
		float ratio = sideLength / fixedSideLength;
		float t = (ratio - 4f / 3f) / (16f / 9f - 4f / 3f);
		float pos = pos_4_3 + (pos_16_9 - pos_4_3) * t;

		RectTransform rectTransform = GetComponent<RectTransform>();
		if (orientation == Orientation.Vertical) {
			rectTransform.SetAnchoredPositionY(pos);
		} else {
			rectTransform.SetAnchoredPositionX(pos);
		}
	}
}
