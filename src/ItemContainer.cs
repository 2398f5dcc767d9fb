/*
 * UI slot for an inventory item: shows either a placeholder image with no quantity, or an item's
 * sprite, quantity and rarity-coloured frame, and keeps the item and quantity for callers to read
 * along with a selection highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemContainer : MonoBehaviour {

	[SerializeField] Sprite noneImg;
	
	[SerializeField] Image myImg;
	[SerializeField] Text myQuantity;
	[SerializeField] Image myRarity;

	[SerializeField] GameObject mySelect;

	private ItemType itemType;
	private int quantity;

	private bool isSelected;

	public void InitNone()
	{
		myImg.sprite = noneImg;
		myImg.color = new Color(myImg.color.r, myImg.color.g, myImg.color.b, 255);
		// Hides the quantity label's parent object, so anything framing the number is hidden as
		// well.
		myQuantity.transform.parent.gameObject.SetActive(false);
		myRarity.color = RarityHelper.GetRarityColor();
	}

	public void InitItem(ItemType _itemType, int _quantity)
	{
		itemType = _itemType;
		quantity = _quantity;
		myImg.sprite = Resources.Load<Sprite>(itemType.path);
		myImg.color = new Color(myImg.color.r, myImg.color.g, myImg.color.b, 255);
		myQuantity.text = _quantity.ToString();

		// Set rarity color.
		if (itemType.category == ItemCategory.ARTIFACT) {
			myRarity.color = RarityHelper.GetRarityColor(itemType.rarity);
		}
		else
		{
			// Every category other than artifact gets this one fixed colour.
			myRarity.color = new Color32(66,54,22,255);
		}
	}

	public void Selected()
	{
		isSelected = true;
		mySelect.SetActive(isSelected);
	}

	public void Deselected()
	{
		isSelected = false;
		mySelect.SetActive(isSelected);
	}

	public ItemType GetItemType()
	{
		return itemType;
	}

	public int GetQuantity()
	{
		return quantity;
	}
}
