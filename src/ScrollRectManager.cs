using UnityEngine;
using System;
using System.Collections.Generic;
using ExtensionMethods;

/// <summary>
/// Fills a scroll list's content with cells made from one prefab, then tells its listeners the
/// list is ready; the listeners fill the cells through GetItemList.
/// </summary>
public class ScrollRectManager : MonoBehaviour
{
	[SerializeField]
	private	RectTransform		content;

	private	Action				OnCompleteLoading;

	private	List<GameObject>	itemList				= new List<GameObject>();

	/// <summary>
	/// Replaces the cells of the previous list with count new copies of the prefab, in order, and
	/// calls the listeners once all are in place.
	/// </summary>
	public	void	ShowListByPage(RectTransform _prefab, int _count)
	{
		content.ClearChildren();
		itemList.Clear();

		for (int i = 0; i < _count; i++)
		{
			RectTransform	item		=	Instantiate(_prefab);
			item.SetParent(content, false);
			itemList.Add(item.gameObject);
		}

		if (OnCompleteLoading != null)
		{
			OnCompleteLoading();
		}
	}

	/// <summary>
	/// Adds a listener for each list shown; one added again is still held once.
	/// </summary>
	public	void	AddOnCompleteLoading(Action _callback)
	{
		OnCompleteLoading				-=	_callback;
		OnCompleteLoading				+=	_callback;
	}

	/// <summary>
	/// A copy of the current cells in list order; empty before the first list is shown.
	/// </summary>
	public	List<GameObject>	GetItemList()
	{
		return	new List<GameObject>(itemList);
	}
}
