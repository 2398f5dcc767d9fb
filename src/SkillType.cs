/// <summary>
/// What a skill does besides its initial damage: nothing more, a stun, or damage over time.
/// </summary>
public enum SkillType
{
	Damage,
	Stun,
	DamageOverTime
}
