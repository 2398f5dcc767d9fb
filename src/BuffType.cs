/// <summary>
/// Effects a skill leaves on a battle monster; only DamageOverTimeStackable stacks.
/// </summary>
public enum BuffType
{
	Stun,
	DamageOverTimeStackable
}
