/*
 * Converts item lists to and from text of the form "id,amount;id,amount"; for example, two items
 * become "a,3;b,1". Deserialize drops entries whose item type comes back null.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public static class ItemListSerializer
{
	public static string Serialize(List<Item> itemList)
	{
        return string.Join(";", itemList.Select(x => x.itemType.id + "," + x.amount).ToArray());
	}

	public static List<Item> Deserialize(string data)
	{
		if (string.IsNullOrEmpty(data))
			return new List<Item>();

        return data.Split(';').Select((x) => DeserializeItem(x)).Where((x) => x.itemType != null).ToList();
	}

    private static Item DeserializeItem(string data)
    {
        string[] tmp = data.Split(',');
        ItemType itemType = ItemDatabase.GetItemType(tmp[0]);
        int amount = int.Parse(tmp[1]);
        
        return new Item(itemType, amount);
    }
}
