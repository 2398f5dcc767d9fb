using UnityEngine;

public class ItemType : ScriptableObject {

	/// <summary>
	/// Saved data refers to this id, so changing it orphans saved items.
	/// </summary>
	public string id; // This id is globally unique. It is used for saving/loading from playerprefs.
	public ItemCategory category;
	public string name;
	public string description;
	public Rarity rarity;
	public string path;
	public int sellValue;
	
}
