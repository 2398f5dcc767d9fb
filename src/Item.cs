using UnityEngine;

/// <summary>
/// Stacks an item type with a count in the inventory.
/// </summary>
public class Item {
	
	public ItemType itemType;
	public int amount; // Total amount of foundable items of the type.
	
	public Item(ItemType itemType, int amount) {
		this.itemType = itemType;
		this.amount = amount;
	}
	
}
