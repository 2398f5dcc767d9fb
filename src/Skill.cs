/*
 * Asset holding one skill's data: name, required power, damage, a chance-based effect with value
 * and duration, hit count, interval and resource paths.
 */
using UnityEngine;

public class Skill : ScriptableObject
{
	public string skillId;
	public string skillName;
	public string description;
	public int reqPower;
    
	public SkillType skillType;
	public float initalDamage;
	public float effectChance;
	public float effectValue;
	public float effectDuration;
	public int attackCount;
	public float interval;
	public string damagePath;
	public string effectPath;
	public string iconPath;
}
