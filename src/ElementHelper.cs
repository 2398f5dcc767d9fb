/*
 * Maps each Element to a fixed record of numeric index, display name and Resources path for its
 * icon, built once in the static constructor. Lookups by element use the dictionary indexer, so an
 * element missing from the table throws KeyNotFoundException.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public static class ElementHelper {

	static readonly Dictionary<Element, ElementData> elementData;

	static ElementHelper() {
		elementData = new Dictionary<Element, ElementData> ();
		elementData.Add(Element.Neutral, new ElementData(0, "Neutral", "ElementIcon/icn & item_icn_unknown"));
		elementData.Add(Element.Fire, new ElementData(1, "Fire", "ElementIcon/icn & item_icn_fire"));
		elementData.Add(Element.Air, new ElementData(2, "Air", "ElementIcon/icn & item_icn_air"));
		elementData.Add(Element.Earth, new ElementData(3, "Earth", "ElementIcon/icn & item_icn_earth"));
		elementData.Add(Element.Water, new ElementData(4, "Water", "ElementIcon/icn & item_icn_water"));
		elementData.Add(Element.Lightning, new ElementData(5, "Lightning", "ElementIcon/icn & item_icn_lightning"));
		elementData.Add(Element.Magma, new ElementData(6, "Magma", "ElementIcon/icn & item_icn_magma"));
		elementData.Add(Element.Grass, new ElementData(7, "Grass", "ElementIcon/icn & item_icn_grass"));
		elementData.Add(Element.Ice, new ElementData(8, "Ice", "ElementIcon/icn & item_icn_ice"));
	}

	public static string GetName(Element element) {
		return elementData[element].name;
	}

	public static int GetIndex(Element element) {
		return elementData [element].index;
	}
		
	public static Sprite GetElementIconSprite(Element element) {
		// The sprite is loaded from Resources on every call, and a path with no asset yields null.
		return Resources.Load<Sprite>(elementData[element].iconPath);
	}

	public static Element GetElement(int elementIndex) {
		// Reverse lookup scans all entries. For example, 5 returns Lightning, and an index outside
		// 0 to 8 makes First throw InvalidOperationException.
		return elementData.Where(x => x.Value.index == elementIndex).First().Key;
	}

	class ElementData {
		public readonly int index;
		public readonly string name;
		public readonly string iconPath;

		public ElementData(int index, string name, string iconPath) {
			this.index = index;
			this.name = name;
			this.iconPath = iconPath;
		}
	}
}
