/*
 * Shows one monster as a draggable party-selection tile. Init loads the monster's prefab into the
 * container and shows its level. Dragging creates a half-transparent copy of the container under
 * the object named Canvas that follows the pointer. On release, the raycast hits are checked for
 * objects named FirstMember, SecondMember or ThirdMember, and the registered callback receives the
 * monster with slot 0, 1 or 2. JoinParty and LeaveParty only toggle a flag and the mask overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MonsterContainer : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
	[SerializeField] private RectTransform myMonsterContainer;
	[SerializeField] private GameObject myNotification;
	[SerializeField] private GameObject masking;
	[SerializeField] private Text myLevel;

	private System.Action<Monster, int> OnEndDragCallback;

	private RectTransform myMonster;
	private RectTransform tempMonster;

	private Monster monster;
	private bool isDrag = false;
	private bool isInParty = false;
	private bool enableDrag = true;

	public void Init(Monster _monster)
	{
		monster = _monster;
		// Reading Level may first advance the monster's stats through TryUpdateStats.
		myLevel.text = monster.Level.ToString();
		myNotification.SetActive(false);

		// Create monster
		RectTransform monsterPrefab = Resources.Load<RectTransform>(monster.MonsterPath);
		myMonster = Instantiate(monsterPrefab);
		myMonster.SetParent(myMonsterContainer, false);

		// The image is resized to its sprite's native size only when the prefab root carries an
		// Image.
		if (myMonster.GetComponent<Image>())
		{
			myMonster.GetComponent<Image>().SetNativeSize();
		}
	}

	public Monster GetMonster()
	{
		return monster;
	}
		
	public void AddOnEndDragCallback(System.Action<Monster, int> _callback)
	{
		if (_callback != null)
		{
			// Removing before adding means registering the same delegate twice still leaves a
			// single subscription.
			OnEndDragCallback -= _callback;
			OnEndDragCallback += _callback;
		}
	}
		
	public void OnBeginDrag(PointerEventData e)
	{
		if (enableDrag)
		{
			// Creating a clone
			tempMonster = Instantiate(myMonsterContainer);
			tempMonster.SetParent(GameObject.Find("Canvas").transform, false);

			// Transparency 
			CanvasGroup canvasGroup = tempMonster.GetComponent<CanvasGroup>();
			// The container being cloned must carry a CanvasGroup for the transparency to be set.
			canvasGroup.alpha = 0.5f;

			// Move object with mouse move
			tempMonster.position = e.position;

			isDrag = true;
		}
	}

	public void OnDrag(PointerEventData e)
	{
		if (enableDrag)
		{
			tempMonster.position = e.position;
		}
	}

	public void OnEndDrag(PointerEventData e)
	{		
		if (enableDrag)
		{
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(e, results);


			// Every hit is checked, so a drop over several slot objects invokes the callback once
			// for each of them.
			foreach (RaycastResult result in results)
			{
				if (result.gameObject.name == "FirstMember")
				{
					if (OnEndDragCallback != null)
					{
						SoundManager.Instance.PlaySwappingButtonSound();
						OnEndDragCallback(monster, 0);
					}
				}
				else if (result.gameObject.name == "SecondMember")
				{
					if (OnEndDragCallback != null)
					{
						SoundManager.Instance.PlaySwappingButtonSound();
						OnEndDragCallback(monster, 1);
					}
				}
				else if (result.gameObject.name == "ThirdMember")
				{					
					if (OnEndDragCallback != null)
					{
						SoundManager.Instance.PlaySwappingButtonSound();
						OnEndDragCallback(monster, 2);
					}
				}
			}

			RectTransform temp = tempMonster;
			// The field is cleared before the clone is destroyed, so no handler is left holding
			// the destroyed object.
			tempMonster = null;
			Destroy(temp.gameObject);

			isDrag = false;
		}
	}

	public void JoinParty()
	{
		isInParty = true;
		masking.gameObject.SetActive(true);
	}

	public void LeaveParty()
	{
		isInParty = false;
		masking.gameObject.SetActive(false);
	}
		
	public void SetDragEnable(bool _enable)
	{
		enableDrag = _enable;
	}

	public bool GetIsDrag()
	{
		return isDrag;
	}
}
