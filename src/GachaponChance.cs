using UnityEngine;

[System.Serializable]
public class GachaponChance {

	public ItemCategory itemCategory;
	public Rarity rarity;
	/// <summary>
	/// The last entry absorbs any shortfall once the running sum reaches 1.
	/// </summary>
	public float chance; // The probability assigned for this item chance list. (Each chance list must sum up to 1).
	
}
