/// <summary>
/// Item rarity. The value is 0-based and shows value + 1 stars; None marks an empty slot.
/// </summary>
public enum Rarity
{
	None = -1,
	Common = 0,
	Uncommon,
	Rare,
	Epic,
	Legendary
}
