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
		// Entries whose id is not in the database are skipped and add nothing to the running sum.
		foreach (ItemDropChance group in list) {
			ItemType itemType = ItemDatabase.GetItemType(group.itemTypeId);
			if (itemType != null) {
				chance += group.chance;
				if (chance >= 1 || randomValue < chance) {
					// Get a random amount.
					int amount = UnityEngine.Random.Range(group.minAmount, group.maxAmount + 1);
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
