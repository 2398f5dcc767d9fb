/// <summary>
/// Kind of an item type. Only materials and artifacts are kept in the bag; the others are turned
/// into monsters, food, diamonds or battle potions when obtained.
/// </summary>
public enum ItemCategory
{
	MATERIAL,
	ARTIFACT,
	MON_EGG,
	FOOD_PACK_1,
	FOOD_PACK_2,
	FOOD_PACK_3,
	DIAMOND,
	POTION
}
