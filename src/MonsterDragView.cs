/*
 * Drag handler that only records whether a drag is in progress; the pointer handlers and OnDrag
 * are empty, and the three drag methods are virtual so subclasses can extend them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MonsterDragView : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler
{
	GameObject draggingObject;
	List<GameObject> draggingList;
	private bool isDrag;

	public void OnPointerUp(PointerEventData e)
	{
	}

	public void OnPointerDown(PointerEventData e)
	{
	}

	public virtual void OnBeginDrag(PointerEventData e)
	{		
		isDrag = true;
	}		

	public virtual void OnDrag(PointerEventData e)
	{
	}

	public virtual void OnEndDrag(PointerEventData e)
	{
		isDrag = false;
	}
}
