/*
 * Builds Monster objects from three sources: a type id for a brand-new monster, saved MonsterData,
 * or a PredefinedMonster from game config. The MonsterType is found among all assets loaded once
 * from the Resources path Data/MonsterData, and the skill is fetched from SkillManager. New and
 * predefined monsters get a fresh id and the current time, while saved ones keep their stored id,
 * name and times.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class MonsterFactory
{
	static readonly private MonsterType[] monsterTypeList;

	static MonsterFactory ()
	{
		monsterTypeList = Resources.LoadAll<MonsterType> ("Data/MonsterData");
	}

	public static Monster CreateMonster (string typeId)
	{
		MonsterType type = GetMonsterType (typeId);

		// A new monster starts at its type's starting level with zero exp, full hunger and no
		// artifact.
		return new Monster (
			GetNextMonsterId (),
			type,
			SkillManager.GetSkill (type.skillId),
			type.startingLevel,
			0,
			type.hunger,
			DateTime.UtcNow,
			type.monName,
			0,
			null,
			DateTime.UtcNow
		);
	}

	public static Monster CreateMonster (MonsterData monData)
	{
		MonsterType type = GetMonsterType (monData.typeId);

		return new Monster (
			monData.instanceId,
			type,
			SkillManager.GetSkill (type.skillId),
			monData.level,
			monData.exp,
			monData.hunger,
			monData.time,
			monData.name,
			monData.useCount,
			ItemDatabase.GetItemType (monData.artifactId) as Artifact,
			monData.creationTime
		);
	}

	public static Monster CreateMonster (PredefinedMonster monData)
	{
		MonsterType type = GetMonsterType (monData.typeId);

		return new Monster (
			GetNextMonsterId (),
			type,
			SkillManager.GetSkill (type.skillId),
			monData.level,
			monData.exp,
			monData.hunger,
			DateTime.UtcNow,
			type.monName,
			monData.useCount,
			ItemDatabase.GetItemType (monData.artifactId) as Artifact,
			DateTime.UtcNow
		);
	}

	public static List<MonsterType> GetEvolveMonsterList (string typeId)
	{
		MonsterType type = GetMonsterType (typeId);
		List<MonsterType> evolveMonsterList = new List<MonsterType> ();
		foreach (string evolveTypeId in type.evolveIdList) {
			evolveMonsterList.Add (GetMonsterType (evolveTypeId));
		}
		return evolveMonsterList;
	}
	// return all tier 0 monsters data
	public static MonsterType[] GetTier0List () {
		return Array.FindAll<MonsterType> (monsterTypeList, x => x.tier == 0);
	}

	private static MonsterType GetMonsterType (string typeId)
	{
		// Returns null when no loaded type has the id.
		return Array.Find<MonsterType> (monsterTypeList, x => x.typeId == typeId);
	}

	private static string GetNextMonsterId ()
	{
		// Ids are "mi" followed by the counter padded to five digits, for example 42 becomes
		// mi00042.
		return "mi" + PlayerPrefsManager.GetNextMonNum ().ToString ("00000");
	}
}
