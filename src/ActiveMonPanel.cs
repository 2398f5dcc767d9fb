using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The main screen's three active monsters side by side, one shown at a time: a horizontal swipe
/// moves to the next or previous one and a tap on the shown one raises OnClick.
/// </summary>
public class ActiveMonPanel : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
	public RectTransform content;
	public Transform[] slots;
	public Text[] textLevels;
	public ProgressBar[] barHungers;
	public ProgressBar[] barExps;
	public float slotWidth = 768f;
	public int currentIndex;
	public bool SwipeEnabled = true;
	public bool ClickEnabled = true;
	public Action OnClick;

	private Monster[] mons = new Monster[MonsterManager.ACTIVE_MONSTER_COUNT];
	private Vector2 previousPos;
	private float swipeThreshold = 50f;

	/// <summary>
	/// Puts a copy of the monster's prefab in the slot and returns it; an empty slot gives null.
	/// </summary>
	public GameObject AddToSlot(Monster mon, int index)
	{
		mons[index] = mon;
		if (mon == null) {
			return null;
		}
		GameObject monObj = Instantiate(Resources.Load(mon.MonsterPath)) as GameObject;
		monObj.transform.SetParent(slots[index], false);
		return monObj;
	}

	/// <summary>
	/// Shows each slot's level, hunger and exp.
	/// </summary>
	public void InvalidateMons()
	{
		for (int i = 0; i < mons.Length; i++) {
			Monster mon = mons[i];
			if (mon != null) {
				textLevels[i].text = mon.Level.ToString();
				barHungers[i].Value = mon.Hunger / mon.MaxHunger;
				barExps[i].Value = mon.Exp / mon.MaxExp;
			}
		}
	}

	/// <summary>
	/// Selects a slot and slides the panel to it.
	/// </summary>
	public void SetCurrentIndex(int index)
	{
		currentIndex = index;
		LeanTween.move(content, new Vector2(-index * slotWidth, content.anchoredPosition.y), 0.3f).setEase(LeanTweenType.easeOutQuad);
	}

	public void ButtonClick_Mon()
	{
		if (ClickEnabled && OnClick != null) {
			OnClick();
		}
	}

	public void OnBeginDrag(PointerEventData e)
	{
		previousPos = e.position;
	}

	public void OnDrag(PointerEventData e)
	{
	}

	/// <summary>
	/// A swipe to the left shows the next monster, to the right the previous one.
	/// </summary>
	public void OnEndDrag(PointerEventData e)
	{
		if (SwipeEnabled) {
			float deltaX = e.position.x - previousPos.x;
			if (deltaX < -swipeThreshold && currentIndex + 1 < mons.Length) {
				SetCurrentIndex(currentIndex + 1);
			} else if (deltaX > swipeThreshold && currentIndex > 0) {
				SetCurrentIndex(currentIndex - 1);
			}
		}
	}
}
