/*
 * Loads every Skill asset from the Resources path Data/SkillData once, on first use, and returns
 * the first skill whose id matches, or null when none does.
 */
using UnityEngine;
using System.Linq;

public static class SkillManager
{
	private static Skill[] skillList;

	static SkillManager() {
		skillList = Resources.LoadAll<Skill> ("Data/SkillData");
	}
		
	public static Skill GetSkill(string skillId)
	{
		return skillList.FirstOrDefault(x => x.skillId == skillId);
	}
}
