using UnityEngine;

public static class ItemDatabase {

	public static ItemType[] itemTypeList;

	static ItemDatabase() {
		// Loaded once on first access; ids are expected to be unique, since Find returns the first
		// match.
		itemTypeList = Resources.LoadAll<ItemType>("Data/ItemTypeData");
	}

	/// <summary>
	/// Get ItemType by id.
	/// </summary>
	/// <returns>The item type.</returns>
	/// <param name="id">Item id.</param>
	public static ItemType GetItemType(string id) {
		// Returns null when no item has the id.
		return System.Array.Find(itemTypeList, x => x.id == id);
	}

	/// <summary>
	/// Gets an array of ItemTypes filtered by criteria.
	/// </summary>
	/// <returns>The item type list by filter.</returns>
	/// <param name="itemCategory">Item category.</param>
	/// <param name="rarity">Rarity.</param>
	public static ItemType[] GetItemTypeListByFilter(ItemCategory itemCategory, Rarity rarity) {
		// Returns an empty array when nothing matches.
		return System.Array.FindAll(itemTypeList, x => x.category == itemCategory && x.rarity == rarity);
	}

}
