using UnityEngine;
using System.Collections.Generic;

public static class ItemManager {

	public const int POTION_HP_SMALL_EFFECT = 100;
	public const int POTION_HP_LARGE_EFFECT = 500;
	public const int FOOD_PACK_1_AMOUNT = 25;
	public const int FOOD_PACK_2_AMOUNT = 50;
	public const int FOOD_PACK_3_AMOUNT = 100;

	/// <summary>
	/// Only material and artifact lists exist; other categories are neither stored nor saved.
	/// </summary>
	public static Dictionary<ItemCategory, List<Item>> myItemTable;

	private static Dictionary<string, int> itemCountTable;

	static ItemManager() {
        myItemTable = new Dictionary<ItemCategory, List<Item>>();
		myItemTable.Add(ItemCategory.MATERIAL, PlayerPrefsManager.GetMaterialList());
		myItemTable.Add(ItemCategory.ARTIFACT, PlayerPrefsManager.GetArtifactList());
	}

	/// <summary>
	/// Gets the HP recovery amount for the id of hp potion.
	/// </summary>
	/// <returns>The HP potion effect.</returns>
	/// <param name="potionId">Potion identifier.</param>
	public static int GetHPPotionEffect(string potionId) {
		// Unknown potion ids heal 0.
		int result = 0;
		switch (potionId) {
		case "pt001": result = POTION_HP_SMALL_EFFECT; break;
		case "pt002": result = POTION_HP_LARGE_EFFECT; break;
		}
		return result;
	}

	/// <summary>
	/// Gets the amount of food given a pack type.
	/// </summary>
	/// <returns>The food pack amount.</returns>
	/// <param name="itemCategory">Item category.</param>
	public static int GetFoodPackAmount(ItemCategory itemCategory) {
		// Non-food categories give 0 food.
		int result = 0;
		switch (itemCategory) {
		case ItemCategory.FOOD_PACK_1: result = FOOD_PACK_1_AMOUNT; break;
		case ItemCategory.FOOD_PACK_2: result = FOOD_PACK_2_AMOUNT; break;
		case ItemCategory.FOOD_PACK_3: result = FOOD_PACK_3_AMOUNT; break;
		}
		return result;
	}
	
	/// <summary>
	/// Gets the inventory item of the item type. If null, player doesn't have this item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="itemType">Item type.</param>
	public static Item GetItem(ItemType itemType) {
		Item result = null;
		if (itemType != null && myItemTable.ContainsKey(itemType.category)) {
			// Matches by reference, so each item type must be a single shared asset.
			result = myItemTable[itemType.category].Find( x => x.itemType == itemType);
		} 
		return result;
	}
	
	/// <summary>
	/// Subtracts the amount of item type that are in the inventory.
	/// </summary>
	/// <param name="itemType">Item identifier.</param>
	/// <param name="amount">Amount to remove.</param>
	public static void DeductItem(ItemType itemType, int amount) {
		Item item = GetItem(itemType);
		if (item != null) {
			// A stack that reaches zero or below is removed before the list is saved.
			item.amount -= amount;
			if (item.amount <= 0) {
				RemoveItem(item, itemType.category);
			}
			
			SaveItemList(itemType.category);
		}
	}
	
	/// <summary>
	/// Adds the item to the inventory.
	/// </summary>
	/// <param name="itemType">Item identifier.</param>
	/// <param name="amount">Amount.</param>
	public static void AddItem(ItemType itemType, int amount) {
        // Null types and categories without a list are not stored.
        if (itemType != null) {
            Item item = GetItem(itemType);
            if (item != null) {
                item.amount += amount;
            }
            else {
                item = new Item(itemType, amount);
                // A new stack is only added when its category has a list; otherwise the item is
                // dropped.
                AddItemToList(item, itemType.category);
            }
            SaveItemList(itemType.category);
        }
	}
	
	/// <summary>
	/// Removes the item from the inventory.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="category">Category.</param>
	private static void RemoveItem(Item item, ItemCategory category) {
		if (myItemTable.ContainsKey(category)) {
			List<Item> items = myItemTable[category];
			if ( items.Contains(item) ) {
				items.Remove(item);
			}
		}
	}
	
	/// <summary>
	/// Adds the item to the inventory if it isn't added already.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="category">Category.</param>
	private static void AddItemToList(Item item, ItemCategory category) {
		if (myItemTable.ContainsKey(category)) {
			List<Item> items = myItemTable[category];
			if ( !items.Contains(item) ) {
				items.Add(item);
			}
		}
	}

	/// <summary>
	/// Commit changes to a list.
	/// </summary>
	/// <param name="category">Category.</param>
	private static void SaveItemList(ItemCategory category) {
		// Persists the whole category list after every change.
		switch (category) {
		case ItemCategory.MATERIAL: PlayerPrefsManager.SetMaterialList(myItemTable[ItemCategory.MATERIAL]); break;
		case ItemCategory.ARTIFACT: PlayerPrefsManager.SetArtifactList(myItemTable[ItemCategory.ARTIFACT]); break;
		default: break;
		}
	}
	
}
