/*
 * Runs one dungeon battle. Start loads the current dungeon and config, builds the own monsters,
 * groups the opponents into floors and spawns the first opponent. Taps, skills, swaps and potions
 * come in through the ButtonClick methods, while the opponent's attacks come from its OpponentAI
 * events. Death events drive the run: each dead opponent pays out and leads to NextOpponent, which
 * moves to the next opponent, then the next floor, then a win, and the loss of every own monster
 * ends it as a loss. The shared isEnded flag stops most actions once the result shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a dungeon battle: the own three monsters against the current dungeon's opponents, floor by
/// floor, ending in the result dialog.
/// </summary>
public class BattleScene : MonoBehaviour {

	public BattleSlot[] battleSlots;
	public Transform oppContainer;
	public AttackTimer attackTimer;
	public PowerBar powerBar;
	public ComboText comboText;
	public DungeonInfoPanel dungeonInfoPanel;
	public GameObject goPotion;
	public ResultLoseDialog resultDialog;

	private DungeonData dungeon;
	private BattleConfig config;
	private BattlePower power;

	private BattleMonster[] myMons;
	/// <summary>
	/// Index into both myMons and battleSlots of the monster now fighting; it starts at 0 and
	/// changes only through SelectMon.
	/// </summary>
	private int myMonIndex;

	private List<DungeonFloor> floors;
	private int floorIndex;
	/// <summary>
	/// Position in the run: floors[floorIndex] is the current floor and oppIndex the opponent
	/// within it, both advanced by NextOpponent.
	/// </summary>
	private int oppIndex;
	private OpponentData oppData;
	private BattleMonster oppMon;
	private OpponentAI oppAI;

	private int tapCount;
	private int combo;
	private float lastTapTime;
	private int monKilled;
	private int goldEarned;
	private int foodEarned;
	private int expEarned;
	private List<Item> items;
	private string potionId;
	/// <summary>
	/// Set by EndBattle; the button handlers and OnOppDie check it so they stop acting on a
	/// finished battle.
	/// </summary>
	private bool isEnded;

	void Start () {
		dungeon = DungeonManager.GetCurrentDungeonData ();
		config = Resources.Load<BattleConfig> ("Data/Config/BattleConfig");
		power = new BattlePower (config.maxPowerLevel, config.maxPowerValue, 0, 0);
		items = new List<Item> ();
		resultDialog.gameObject.SetActive (false);
		goPotion.SetActive (false);

		// Order matters: InitMyMons fills myMons before InvalidatePowerBar reads the fighting
		// monster, and InitFloors builds floors before ShowFloor indexes them.
		InitMyMons ();
		InitFloors ();
		ShowFloor ();
		InvalidatePowerBar ();

		if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusic))
			SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusic);
		LoadSceneSounds ();
		SoundManager.Instance.PlayBattleMusic ();
	}

	void Update () {
		// oppAI is null only after the last opponent has died; the timer then keeps its last
		// value.
		if (oppAI != null) {
			attackTimer.SetValue (oppAI.GetAttackTimeProgress ());
		}
	}

	//---------------------------------

	public BattleMonster[] GetMyMonsters () {
		return myMons;
	}

	public BattleMonster GetMyMon () {
		return myMons [myMonIndex];
	}

	public int GetMonKilled () {
		return monKilled;
	}

	public int GetTapCount () {
		return tapCount;
	}

	public Sprite GetCurrentElementIcon () {
		return ElementHelper.GetElementIconSprite (GetMyMon ().ElementType);
	}

	//---------------------------------

	/// <summary>
	/// A tap on the opponent: the fighting monster attacks, counts the tap and the combo, and fills
	/// the power bar.
	/// </summary>
	public void ButtonClick_Tap () {
		BattleMonster myMon = GetMyMon ();
		if (!isEnded && !oppMon.IsDead && myMon.CanAttack ()) {
			myMon.PerformAttack ();
			tapCount++;
			// A tap within tapComboTime of the last one raises the combo, shown from 2 hits; a later tap starts again at 1.
			combo = Time.time - lastTapTime <= config.tapComboTime ? combo + 1 : 1;
			// Example with tapComboTime 0.5: taps at 1.0, 1.3 and 2.0 give combo 1, 2, 1; on the
			// very first tap combo is 0, so either branch gives 1.
			lastTapTime = Time.time;
			if (combo > 1) {
				comboText.Show (combo, config.tapComboTime);
			}
			power.IncreasePower (config.powerPerTap);
			Hit (myMon, oppMon);
			InvalidatePowerBar ();
		}
	}

	/// <summary>
	/// The power bar: fires the fighting monster's skill when enough power levels are stored.
	/// </summary>
	public void ButtonClick_Skill () {
		BattleMonster myMon = GetMyMon ();
		// The skill needs at least reqPower stored levels, and ConsumePower is given that same
		// count.
		if (!isEnded && !oppMon.IsDead && myMon.CanUseSkill () && power.CurrentLevel >= myMon.Skill.reqPower) {
			power.ConsumePower (myMon.Skill.reqPower);
			UseSkill (myMon, oppMon);
			InvalidatePowerBar ();
		}
	}

	public void ButtonClick_Swap (int slotIndex) {
		// A swap needs a different slot holding a living monster; choosing the current slot or a
		// dead one does nothing.
		if (!isEnded && slotIndex != myMonIndex && !myMons [slotIndex].IsDead) {
			SoundManager.Instance.PlaySwappingButtonSound ();
			SelectMon (slotIndex);
		}
	}

	public void ButtonClick_Potion () {
		// activeSelf rejects a potion HidePotion has already hidden; the pending timed hide is
		// cancelled before hiding it now, so it cannot fire later.
		if (!isEnded && goPotion.activeSelf) {
			GetMyMon ().CurrentHp += ItemManager.GetHPPotionEffect (potionId);
			CancelInvoke ("HidePotion");
			HidePotion ();
			SoundManager.Instance.PlayHealSound ();
			InvalidateSlots ();
		}
	}

	//---------------------------------

	void InitMyMons () {
		// The tutorial dungeon uses the tutorial characters until the tutorial is complete;
		// otherwise the active monsters fight, with bonus stats added to their base stats.
		Monster[] mons = dungeon.dungeonId == TutorialManager.DUNGEON_ID && TutorialManager.TutorialProgress != (int)TutorialState.Complete ? TutorialManager.GetTutorialCharacters () : MonsterManager.Instance.GetActiveMonsters ();
		myMons = new BattleMonster[mons.Length];
		for (int i = 0; i < mons.Length; i++) {
			Monster mon = mons [i];
			GameObject monObj = Instantiate (Resources.Load<GameObject> (mon.MonsterPath));
			myMons [i] = AddBattleMonster (monObj, mon.Hp + mon.BonusHp, mon.Attack + mon.BonusAttack, mon.Defense + mon.BonusDefense, mon.ElementType, mon.MonsterSkill);
			myMons [i].OnDie += OnMyMonDie;
			battleSlots [i].Init (monObj, mon.Level);
			battleSlots [i].Invalidate ();
		}
		// myMonIndex is still 0 here, so the first slot starts selected.
		battleSlots [myMonIndex].SetSelected (true);
	}

	/// <summary>
	/// Each boss closes a floor; opponents after the last boss make a last floor of their own.
	/// </summary>
	void InitFloors () {
		floors = new List<DungeonFloor> ();
		DungeonFloor floor = null;
		// Example: opponents N, N, B, N, B, N give floors [N, N, B], [N, B] and [N].
		foreach (OpponentData data in dungeon.opponentDataList) {
			if (floor == null) {
				floor = new DungeonFloor ();
				floors.Add (floor);
			}
			floor.AddOpponentData (data);
			if (data.oppType == OpponentType.BOSS) {
				floor = null;
			}
		}
	}

	void ShowFloor () {
		// The panel gets the floor number, the floor count and this floor's opponent count before
		// the floor's first opponent spawns.
		dungeonInfoPanel.Init (floorIndex, floors.Count, floors [floorIndex].opponentDataList.Count);
		SpawnOpponent ();
	}

	void SpawnOpponent () {
		oppData = floors [floorIndex].GetOpponentData (oppIndex);
		GameObject oppObj = Instantiate (Resources.Load<GameObject> (oppData.monsterPath));
		oppObj.transform.SetParent (oppContainer, false);
		oppMon = AddBattleMonster (oppObj, oppData.hp, oppData.attack, oppData.defense, oppData.element, SkillManager.GetSkill (oppData.skillId));
		oppMon.OnDie += OnOppDie;

		// The AI added to the opponent's object drives its attacks through the two events, using
		// the data's routine and speeds.
		oppAI = oppObj.AddComponent<OpponentAI> ();
		oppAI.Init (oppData.attackRoutine, oppData.attackSpeed, oppData.skillSpeed);
		oppAI.OnPerformAttack += OnOppAttack;
		oppAI.OnPerformSkill += OnOppSkill;
		oppAI.StartAI ();
	}

	/// <summary>
	/// The monster object gets its BattleMonster and an EffectIconManager for its buff icons.
	/// </summary>
	BattleMonster AddBattleMonster (GameObject monObj, int hp, float attack, float defense, Element element, Skill skill) {
		BattleMonster mon = monObj.AddComponent<BattleMonster> ();
		mon.Init (hp, attack, defense, element, skill);
		monObj.AddComponent<EffectIconManager> ();
		mon.OnBuffEffect += OnBuffEffect;
		mon.OnBuffEnd += OnBuffEnd;
		return mon;
	}

	void OnOppAttack () {
		oppMon.PerformAttack ();
		Hit (oppMon, GetMyMon ());
	}

	void OnOppSkill () {
		UseSkill (oppMon, GetMyMon ());
	}

	/// <summary>
	/// One rule for both sides: the attacker's attack less the defender's defense, at least 1.
	/// </summary>
	void Hit (BattleMonster attacker, BattleMonster defender) {
		// Example: attack 12 against defense 5 takes 7 HP; attack 4 against defense 10 still takes
		// 1.
		defender.CurrentHp -= Mathf.Max (1f, attacker.Attack - defender.Defense);
		defender.GetComponent<MonAnim> ().PlayHit ();
		SoundManager.Instance.PlayHitSound ();
		InvalidateSlots ();
	}

	void UseSkill (BattleMonster user, BattleMonster target) {
		Skill skill = user.Skill;
		user.PerformSkill ();
		// Skill damage ignores defense.
		target.CurrentHp -= skill.initalDamage;
		target.GetComponent<MonAnim> ().PlayHit ();
		// Only non-Damage skills add a buff, only to a survivor, with effectChance as the
		// probability, so 0.3 succeeds in about 30 percent of uses; Stun skills stun and every
		// other type adds stackable damage over time.
		if (skill.skillType != SkillType.Damage && !target.IsDead && UnityEngine.Random.value < skill.effectChance) {
			BuffType buffType = skill.skillType == SkillType.Stun ? BuffType.Stun : BuffType.DamageOverTimeStackable;
			target.AddBuff (buffType, skill.effectValue, skill.effectDuration, skill.attackCount, skill.interval, skill.effectPath);
			target.GetComponent<EffectIconManager> ().ShowIcon (skill.effectPath);
		}
		PlaySkillSound (user.ElementType);
		InvalidateSlots ();
	}

	void OnBuffEffect (BuffComponent buff) {
		// Only damage over time buffs cost HP on each effect; a stun does nothing here.
		if (buff.BuffType == BuffType.DamageOverTimeStackable) {
			buff.GetComponent<BattleMonster> ().CurrentHp -= buff.Value;
			InvalidateSlots ();
		}
	}

	/// <summary>
	/// The ending buff is still listed here, so a stacked icon stays until its last buff ends.
	/// </summary>
	void OnBuffEnd (BuffComponent buff) {
		// Example: with two stacked damage over time buffs, the first to end sees a count of 2 and
		// keeps the icon; the second sees 1 and removes it.
		if (buff.GetComponent<BattleMonster> ().GetBuffs (buff.BuffType).Count == 1) {
			buff.GetComponent<EffectIconManager> ().RemoveIcon (buff.EffectPath);
		}
	}

	void OnMyMonDie (BattleMonster mon) {
		int index = Array.IndexOf (myMons, mon);
		// The slot and animation show the loss whether or not the monster was fighting; only the
		// fighting one's death forces a switch.
		battleSlots [index].ShowLoseState ();
		mon.GetComponent<MonAnim> ().PlayLose ();
		if (!isEnded && index == myMonIndex) {
			// The next living monster in slot order takes over.
			for (int i = 1; i < myMons.Length; i++) {
				// Example with three slots and index 1: slots 2 then 0 are tried, and if both are
				// dead the battle is lost.
				int next = (index + i) % myMons.Length;
				if (!myMons [next].IsDead) {
					SelectMon (next);
					return;
				}
			}
			EndBattle (false);
		}
	}

	void OnOppDie (BattleMonster mon) {
		if (isEnded) return;

		monKilled++;
		goldEarned += config.goldPerObject;
		expEarned += oppData.rewardExp;
		SoundManager.Instance.PlayCoinSound ();

		bool isBoss = oppData.oppType == OpponentType.BOSS;
		if (isBoss) {
			SoundManager.Instance.PlayBossDieSound ();
		} else {
			SoundManager.Instance.PlayMonDieSound ();
		}
		// A boss rolls the dungeon's boss drop groups and a normal opponent its monster drop
		// groups, one roll per group; the opponent's own reward groups roll too.
		foreach (ItemDropChanceGroup group in isBoss ? dungeon.bossDropList : dungeon.monDropList) {
			TakeDrop (group.GetDrop ());
		}
		foreach (ItemDropChanceGroup group in oppData.rewardItemList) {
			TakeDrop (group.GetDrop ());
		}

		// The AI is stopped and released before the object is destroyed, so Update stops reading
		// it; NextOpponent may then set a new one.
		oppAI.StopAI ();
		oppAI = null;
		Destroy (mon.gameObject);
		NextOpponent ();
	}

	void NextOpponent () {
		oppIndex++;
		// Next opponent on this floor, else the next floor from its first opponent, else the win.
		if (oppIndex < floors [floorIndex].opponentDataList.Count) {
			dungeonInfoPanel.SetCurrentMon (oppIndex);
			SpawnOpponent ();
		} else if (floorIndex + 1 < floors.Count) {
			floorIndex++;
			oppIndex = 0;
			ShowFloor ();
		} else {
			EndBattle (true);
		}
	}

	void TakeDrop (Item item) {
		if (item == null) return;

		int food = ItemManager.GetFoodPackAmount (item.itemType.category);
		if (food > 0) {
			// A food pack worth 50 with amount 2 adds 100 food; food and potions never enter the
			// items passed to the result.
			foodEarned += food * item.amount;
			SoundManager.Instance.PlayItemSound ();
		} else if (item.itemType.category == ItemCategory.POTION) {
			ShowPotion (item.itemType.id);
		} else {
			items.Add (item);
			if (item.itemType.category == ItemCategory.DIAMOND) {
				SoundManager.Instance.PlayDiamondSound ();
			} else {
				SoundManager.Instance.PlayItemSound ();
			}
		}
	}

	/// <summary>
	/// One potion lies at a time: a newer drop takes its place and restarts its stay.
	/// </summary>
	void ShowPotion (string potionId) {
		this.potionId = potionId;
		goPotion.SetActive (true);
		CancelInvoke ("HidePotion");
		Invoke ("HidePotion", config.potionStayTime);
	}

	void HidePotion () {
		goPotion.SetActive (false);
	}

	void SelectMon (int index) {
		battleSlots [myMonIndex].SetSelected (false);
		myMonIndex = index;
		battleSlots [myMonIndex].SetSelected (true);
		// The power bar shows the fighting monster's element and skill readiness, so it is redrawn
		// after every switch.
		InvalidatePowerBar ();
	}

	void EndBattle (bool isWin) {
		isEnded = true;
		if (oppAI != null) {
			oppAI.StopAI ();
		}
		if (isWin) {
			// The rating is the number of own monsters still standing.
			DungeonManager.SetDungeonResult (dungeon.dungeonId, Array.FindAll (myMons, x => !x.IsDead).Length);
			DungeonManager.UnlockNextDungeon ();
		}
		resultDialog.gameObject.SetActive (true);
		// The battle time in the result is the time since the scene loaded.
		resultDialog.ShowResult (new BattleResultData (isWin, goldEarned, foodEarned, expEarned, Time.timeSinceLevelLoad, tapCount, monKilled, items));
	}

	void InvalidateSlots () {
		foreach (BattleSlot slot in battleSlots) {
			slot.Invalidate ();
		}
	}

	void InvalidatePowerBar () {
		Skill skill = GetMyMon ().Skill;
		// The fill is the current value over the maximum; the ready flag needs a skill and enough
		// levels, so a monster without a skill never shows ready.
		powerBar.SetBar (power.CurrentValue / power.MaxValue, GetCurrentElementIcon (), power.CurrentLevel, skill != null && power.CurrentLevel >= skill.reqPower);
	}

	void PlaySkillSound (Element element) {
		switch (element) {
		case Element.Fire: SoundManager.Instance.PlaySkillFireSound (); break;
		case Element.Air: SoundManager.Instance.PlaySkillAirSound (); break;
		case Element.Earth: SoundManager.Instance.PlaySkillEarthSound (); break;
		case Element.Water: SoundManager.Instance.PlaySkillWaterSound (); break;
		case Element.Lightning: SoundManager.Instance.PlaySkillLightningSound (); break;
		case Element.Magma: SoundManager.Instance.PlaySkillMagmaSound (); break;
		case Element.Grass: SoundManager.Instance.PlaySkillGrassSound (); break;
		case Element.Ice: SoundManager.Instance.PlaySkillIceSound (); break;
		// Any element not listed above plays the neutral skill sound.
		default: SoundManager.Instance.PlaySkillNeutralSound (); break;
		}
	}

	private void LoadSceneSounds () {
		string[] names = { SoundManager.BGM_BATTLE, SoundManager.SFX_ATTACK, SoundManager.SFX_HEAL, SoundManager.SFX_COIN,
			SoundManager.SFX_DIAMOND, SoundManager.SFX_ITEM, SoundManager.SFX_MONDIE, SoundManager.SFX_BOSSDIE,
			SoundManager.SFX_SWAPPING_BUTTON, SoundManager.SFX_SIDE_BUTTON, SoundManager.SFX_SKILL_FIRE, SoundManager.SFX_SKILL_AIR,
			SoundManager.SFX_SKILL_EARTH, SoundManager.SFX_SKILL_WATER, SoundManager.SFX_SKILL_LIGHTNING, SoundManager.SFX_SKILL_MAGMA,
			SoundManager.SFX_SKILL_GRASS, SoundManager.SFX_SKILL_ICE, SoundManager.SFX_SKILL_NEUTRAL };
		foreach (string name in names) {
			SoundManager.Instance.LoadAudioClipByName (name);
		}
	}
}
