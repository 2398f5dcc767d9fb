// Stand-in for Unity's event system: drag and pointer interfaces, PointerEventData, and RaycastAll that
// answers the objects the host names in RaycastTargets (nothing is hit-tested here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position, delta, pressPosition;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem instance;
		/// <summary>The objects that the next RaycastAll answers (set by the host for a drop).</summary>
		public readonly List<GameObject> RaycastTargets = new List<GameObject>();

		public static EventSystem current
		{
			get
			{
				if (instance == null) instance = new GameObject("EventSystem").AddComponent<EventSystem>();
				return instance;
			}
			set { instance = value; }
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			foreach (GameObject go in RaycastTargets)
				if (go != null) raycastResults.Add(new RaycastResult { gameObject = go });
		}
	}
}
