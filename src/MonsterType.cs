/*
 * Designer-edited asset describing one monster species: base stats with per-level growth, level
 * range, hunger capacity, skill id, prefab and silhouette paths, materials, and the type ids it
 * can evolve into.
 */
using UnityEngine;

public class MonsterType : ScriptableObject
{
	public string typeId;
	public int baseId;

	public int tier;
	public Element element;
		
	public string monName;
	public string description;

	public int hunger;
	public int hp;
	public float attack;
	public float defense;

	public string skillId;
	public string monsterPath;
	public string silhouettePath;

	public float hpPotential;
	public float attackPotential;
	public float defensePotential;

	public int startingLevel;
	public int levelLimit;

	public ItemData[] materialList;

	public string[] evolveIdList;
}
