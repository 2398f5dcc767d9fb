/// <summary>
/// One step of an opponent's attack routine: a normal attack or its skill.
/// </summary>
public enum AttackType
{
	NORMAL_ATTACK,
	SKILL_ATTACK
}
