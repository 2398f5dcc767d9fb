/*
 * Serializable starting state for a monster listed in GameConfig, which MonsterFactory builds with
 * a fresh id.
 */
using System;

[Serializable]
public class PredefinedMonster
{
	public string typeId;
	public int level;
	public float exp;
	public float hunger;
	public int useCount;
	public string artifactId;
}
