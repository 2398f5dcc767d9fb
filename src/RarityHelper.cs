using UnityEngine;

public static class RarityHelper {

	/// <summary>
	/// Frame colour of a rarity; with no rarity (an empty slot) a plain grey.
	/// </summary>
	public static Color GetRarityColor(Rarity rarity = Rarity.None) {
		switch (rarity) {
		case Rarity.Common: return new Color32(200, 200, 200, 255);
		case Rarity.Uncommon: return new Color32(80, 190, 60, 255);
		case Rarity.Rare: return new Color32(50, 120, 230, 255);
		case Rarity.Epic: return new Color32(160, 70, 220, 255);
		case Rarity.Legendary: return new Color32(245, 160, 20, 255);
		default: return new Color32(128, 128, 128, 255);
		}
	}
}
