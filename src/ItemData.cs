using UnityEngine;

/// <summary>
/// Data structure for item. Transfer this data structure between scene :)
/// </summary>
[System.Serializable]
public class ItemData {
	/// <summary>
	/// Stored by id so it can be looked up again through ItemDatabase.
	/// </summary>
	public string itemTypeId;
	public int amount;
}
