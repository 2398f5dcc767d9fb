/*
 * UI slot that shows one item's sprite at its native size with a quantity label, and toggles a
 * selection highlight each time it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactContainer : MonoBehaviour {

	[SerializeField] GameObject selected;

	[SerializeField] Image myImg;
	[SerializeField] Text myQuantity;

	private ItemType itemType;
	private bool isSelected;

	public void Init(ItemType _itemType, int _quantity)
	{
		itemType = _itemType;
		myImg.sprite = Resources.Load<Sprite>(itemType.path);
		myImg.SetNativeSize();
		myImg.color = new Color(myImg.color.r, myImg.color.g, myImg.color.b, 255);
		myQuantity.text = _quantity.ToString();
	}

	public ItemType GetItemType()
	{
		return itemType;
	}

	/// <summary>
	/// Each call flips the flag, so two clicks return the slot to unselected, and the highlight
	/// object follows the flag.
	/// </summary>
	public void SelectedByClick()
	{
		isSelected = !isSelected;

		if(isSelected) {
			selected.SetActive(true);
		} else {
			selected.SetActive(false);
		}
	}

	public bool GetIsSelected()
	{
		return isSelected;
	}
}
