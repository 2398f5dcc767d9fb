/*
 * Turns a vertical swipe on the world map into a page change. Begin-drag stores the pointer
 * position, and end-drag compares it with the release position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollMap : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {
	[SerializeField]
	private WorldMap worldMap = null;
	private Vector2 currentPos;
	private Vector2 previousPos;
	public bool isActive = true;

	private float scrollingCap = 50f;

	public virtual void OnBeginDrag(PointerEventData e) {
		if (isActive)
			previousPos = e.position;
	}

	public virtual void OnDrag(PointerEventData e) {
	}

	public virtual void OnEndDrag(PointerEventData e) {
		if (isActive) {
		currentPos = e.position;
			float deltaY = currentPos.y - previousPos.y;

			// Only moves of more than 50 pixels count. A downward swipe goes to the next map if
			// that map is unlocked, and an upward swipe goes to the previous map. For example,
			// starting at y 200 and releasing at 120 gives -80, so the next map opens.
			if (deltaY < -scrollingCap) {
				if (worldMap.GetCurrentMapIndex() + 1 < worldMap.mapList.Length) {
					if (worldMap.mapList[worldMap.GetCurrentMapIndex() + 1].isLock == false)
						worldMap.ButtonClick_ArrowUp();
				}
			}
			else if (deltaY > scrollingCap) {
				if (worldMap.GetCurrentMapIndex() > 0) {
					worldMap.ButtonClickArrowDown();
				}
			}
		}
	}
}
