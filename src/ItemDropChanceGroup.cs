/*
 * Weighted drop table that rolls once and returns at most one item with a random amount.
 */
using UnityEngine;

[System.Serializable]
public class ItemDropChanceGroup {

	[System.Serializable]
	public class ItemDropChance {
		public string itemTypeId;
		public int minAmount;
		public int maxAmount;
		public float chance;
	}

	public ItemDropChance[] list;

	public Item GetDrop() {
		Item result = null;

		// Random a value between 0.0f ~ 1.0f.
		float randomValue = UnityEngine.Random.value;
		float chance = 0f;
		foreach (ItemDropChance dropChance in list) {
			ItemType itemType = ItemDatabase.GetItemType(dropChance.itemTypeId);
			if (itemType != null) {
				chance += dropChance.chance;
				// Weights add up in list order, and ids with no item type are skipped: with
				// chances 0.3 and 0.7 and a roll of 0.5, the sum 0.3 fails and 1.0 picks the
				// second entry.
				if (chance >= 1 || randomValue < chance) {
					// Get a random amount.
					int amount = UnityEngine.Random.Range(dropChance.minAmount, dropChance.maxAmount + 1);
					if (amount > 0) {
						result = new Item(itemType, amount);
					}
					break;
				}
			}
		}

		return result;
	}
}
