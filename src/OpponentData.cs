using UnityEngine;

/// <summary>
/// Data structure which includes all the properties for an opponent, including what's needed to control its behavior.
/// </summary>
[System.Serializable]
public class OpponentData {

	// Opponent type.
	public OpponentType oppType;

	/// <summary>
	/// Tier of opponent.
	/// </summary>
	public int tier;

	/// <summary>
	/// Opponent level.
	/// </summary>
	public int level;

	/// <summary>
	/// Opponent's element.
	/// </summary>
	public Element element;

	/// <summary>
	/// Display name of the opponent.
	/// </summary>
	public string name;

	/// <summary>
	/// Base HP points.
	/// </summary>
	public int hp;

	/// <summary>
	/// Attack points.
	/// </summary>
	public float attack;

	/// <summary>
	/// Defense points.
	/// </summary>
	public float defense;

	// The skill id.
	public string skillId;

	// The monster graphic path.
	public string monsterPath;

	// The attack speed.
	public float attackSpeed;

	// The skill speed.
	public float skillSpeed;

	// The routine type.
	public AttackType[] attackRoutine;

	/// <summary>
	/// Reward EXP.
	/// </summary>
	public int rewardExp;

	// Reward items.
	public ItemDropChanceGroup[] rewardItemList;
}
