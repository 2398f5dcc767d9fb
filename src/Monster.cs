/*
 * Holds one monster's live state and moves it forward with wall-clock time. While the monster is
 * active, reading Level, Exp, Hunger or MaxExp, or feeding it hunger or exp, first runs an update.
 * That update drains hunger and grants experience for the seconds since lastUpdateTime. AddExp
 * then levels the monster up until it reaches the type's level limit. Base stats come from the
 * MonsterType and grow linearly with each level above its starting level; an equipped Artifact
 * adds flat and percentage bonuses on top.
 */
using System;

public class Monster
{
	// instance attributes
	readonly private string monsterId;
	private MonsterType monsterType;

	private int level;
	private float exp;
	private int maxExp;
	private float hunger;
	private Skill skill;
	private DateTime lastUpdateTime;
	private string monName;
	private int useCount;
	private bool isActive;
	private Artifact artifact;
	private DateTime creationTime;

	public Monster (string monsterId, MonsterType monsterType, Skill skill, int level, float exp, float hunger, DateTime lastUpdateTime, string monName, int useCount, Artifact artifact, DateTime creationTime)
	{
		this.monsterId = monsterId;
		this.monsterType = monsterType;
		this.skill = skill;
		this.level = level;
		this.exp = exp;
		this.hunger = hunger;
		this.lastUpdateTime = lastUpdateTime;
		this.monName = monName;
		// maxExp is never passed in; it is always derived from the current level, so a saved level
		// restores its matching threshold.
		this.maxExp = LevelManager.GetMonsterMaxExp (level);
		this.useCount = useCount;
		this.artifact = artifact;
		this.creationTime = creationTime;
	}

	public void Evolve (MonsterType monsterType)
	{
		this.monsterType = monsterType;
		// Evolving raises the level by one, starts the new bar at zero and refills hunger to the
		// new type's capacity.
		level++;
		exp = 0;
		maxExp = LevelManager.GetMonsterMaxExp (level);
		hunger = monsterType.hunger;
		skill = SkillManager.GetSkill (monsterType.skillId);
		lastUpdateTime = DateTime.UtcNow;
		monName = monsterType.monName;
	}

	public void TryUpdateStats ()
	{
		// Skips the update when 10 ms or less has passed since lastUpdateTime, so repeated getter
		// reads in quick succession reuse the last result.
		if ((DateTime.UtcNow - lastUpdateTime).TotalMilliseconds > 10) {
			UpdateStats ();
		}
	}

	public void UpdateStats ()
	{
		// Inactive monsters do not age; ForceUpdateStats bypasses this check.
		if (isActive) {
			ForceUpdateStats ();
		}
	}

	public void ForceUpdateStats ()
	{
		DateTime currentTime = DateTime.UtcNow;
		TimeSpan elapsedTime = currentTime - lastUpdateTime;

		float elapsedSeconds = (float)elapsedTime.TotalSeconds;
		float hungerDegen = elapsedSeconds / GameConfig.instance.hungerDegenTime;

		// set hunger to 0 if hunger degen is too much
		if (hungerDegen > hunger) {
			// Example: hungerDegenTime 60, hunger 2, 300 s elapsed gives a drain of 5, which is
			// capped to 2, so only 120 s count toward experience; time spent at zero hunger earns
			// nothing.
			hungerDegen = hunger; 
			elapsedSeconds = hungerDegen * GameConfig.instance.hungerDegenTime;
		}

		hunger -= hungerDegen;
		// The clock moves to now even when elapsedSeconds was capped, so the starving time is
		// dropped rather than carried forward.
		lastUpdateTime = currentTime;

		AddExp (elapsedSeconds * GameConfig.instance.expPerSecond);
	}

	public void IncreaseHunger (int value)
	{
		// Elapsed time is settled before feeding so the new hunger is not drained for time that
		// passed before it was given.
		UpdateStats ();
		// Feeding a full monster does nothing, and any overshoot is clamped to MaxHunger.
		if (hunger < MaxHunger) {
			hunger += value;

			if (hunger > MaxHunger) {
				hunger = MaxHunger;
			}
		}
	}

	public void IncreaseExp (int value)
	{
		UpdateStats ();
		AddExp (value);
	}

	public bool CanEvolve ()
	{
		TryUpdateStats ();
		// Evolution needs a full exp bar at or past the level limit, which AddExp keeps at exactly
		// maxExp once the cap is hit.
		if (exp >= maxExp && level >= LevelLimit) { 

			return true;
		}

		return false;
	}

	public bool IsEvolveMax ()
	{
		// A type with no evolution targets is treated as the final form.
		return (monsterType.evolveIdList.Length == 0);
	}

	private void AddExp (float value)
	{
		exp += value;

		// The loop allows several level-ups from one grant: with thresholds 100 then 120, adding
		// 250 exp gives level +1 with 150 left, then level +2 with 30 left.
		while (exp >= maxExp) {
			if (level < LevelLimit) {
				level++;

				exp -= maxExp;

				maxExp = LevelManager.GetMonsterMaxExp (level);
			} else { // set exp to max exp if the level cap is already reached
				// At the cap, excess exp is discarded and the bar stays full.
				exp = maxExp;
				break;
			}
		}
	}

	// properties
	public string MonsterId { get { return this.monsterId; } }

	public string TypeId { get { return monsterType.typeId; } }

	public int BaseId { get { return monsterType.baseId; } }

	public int Tier { get { return monsterType.tier; } }

	public Element ElementType { get { return monsterType.element; } }

	public string MonsterPath { get { return monsterType.monsterPath; } }

	public int MaxHunger { get { return monsterType.hunger; } }

	/// <summary>
	/// Example: hp 100, hpPotential 5, level 7, startingLevel 5 gives 110, truncated to int.
	/// </summary>
	public int Hp { get { return (int)(monsterType.hp + (monsterType.hpPotential * (level - monsterType.startingLevel))); } }

	public float Attack { get { return (monsterType.attack + (monsterType.attackPotential * (level - monsterType.startingLevel))); } }

	public float Defense { get { return (monsterType.defense + (monsterType.defensePotential * (level - monsterType.startingLevel))); } }

	public int BonusHp {
		get {
			float bonus = 0;
			if (artifact != null) {
				bonus += artifact.hpValue;
				// The percentage applies to the levelled base only; with Hp 110, hpValue 10 and
				// hpPercent 0.1, the bonus is 10 + 11 = 21.
				bonus += Hp * artifact.hpPercent;
			}
			return (int)bonus; 
		}
	}

	public float BonusAttack {
		get {
			float bonus = 0;
			if (artifact != null) {
				bonus += artifact.atkValue;
				bonus += Attack * artifact.atkPercent;
			}
			return bonus; 
		} 
	}

	public float BonusDefense {
		get {
			float bonus = 0;
			if (artifact != null) {
				bonus += artifact.defValue;
				bonus += Defense * artifact.defPercent;
			}
			return bonus; 
		} 
	}

	public int LevelLimit { get { return monsterType.levelLimit; } }

	public string Description { get { return monsterType.description; } }

	public int Level { get { TryUpdateStats (); return level; } }

	public float Exp { get { TryUpdateStats (); return exp; } }

	public float Hunger { get { TryUpdateStats (); return hunger; } }

	public Skill MonsterSkill { get { return this.skill; } }

	public DateTime LastUpdateTime { get { return this.lastUpdateTime; } }

	public int MaxExp { get { TryUpdateStats (); return maxExp; } }

	public string MonsterName { get { return (this.monName); } }

	public int UseCount { get { return useCount; } set{ useCount = value; } }

	public bool IsActive {
		get {
			return isActive;
		}
		set {
			// if switching from active to inactive, then update stat in case of monster level up
			if (isActive && !value) {
				UpdateStats ();
			}
			// if switching from inactive to active, then set LUT to now so that newly active monster won't be effected by past time
			else if (!isActive && value) {
				lastUpdateTime = DateTime.UtcNow;
			}
			isActive = value;
		}
	}

	public Artifact ArtifactEquipped { get { return artifact; } set{ artifact = value; } }

	public DateTime CreationTime { get { return this.creationTime; } }
}
