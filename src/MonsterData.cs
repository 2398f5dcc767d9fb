/*
 * Immutable snapshot of one saved monster, produced by MonsterSerializer.Deserialize and turned
 * back into a Monster by MonsterFactory.CreateMonster; the type and artifact are held only as ids.
 */
using UnityEngine;
using System;

public struct MonsterData
{
	public readonly DateTime time;
	public readonly string typeId;
	public readonly string instanceId;

	public readonly int level;
	public readonly float exp;
	public readonly float hunger;
	public readonly string name;
	public readonly int useCount;
	public readonly string artifactId;
	public readonly DateTime creationTime;

	public MonsterData (DateTime time, string typeId, string instanceId, int level, float exp, float hunger, string name, int useCount, string artifactId, DateTime creationTime)
	{
		this.time = time;
		this.typeId = typeId;
		this.instanceId = instanceId;
		this.level = level;
		this.exp = exp;
		this.hunger = hunger;
		this.name = name;
		this.useCount = useCount;
		this.artifactId = artifactId;
		this.creationTime = creationTime;
	}
}
