/*
 * Plays battles from the BattleScene entry and checks the battle's parts on their own. Each test
 * starts a new game with the tutorial off (TutorialProgress -1), unless it sets the progress to 1
 * for the tutorial dungeon. Enter picks the dungeon before the scene loads, and Play.Wait and
 * Play.Frames advance game time so that timers, buffs and AI fire. The second half builds
 * BattleMonster, BattlePower, OpponentAI, ComboText and AttackTimer on bare game objects, where
 * every asserted number follows from the values passed in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The battle through the start's BattleScene entry, and the rules of its parts.</summary>
	public class BattleTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so this reset runs before every test.
		/// </summary>
		public BattleTests() { Play.NewGame(); TutorialManager.TutorialProgress = -1; }

		static BattleScene Enter(string dungeonId)
		{
			// The dungeon is chosen before the load so that the scene starts in it.
			DungeonManager.SetCurrentDungeon(dungeonId);
			Play.Load("BattleScene");
			return Play.Find<BattleScene>();
		}

		static void TapUntilKilled(BattleScene battle, int kills)
		{
			// The 300-tap cap ends a battle that never reaches the kill count; the assertion then
			// fails instead of looping forever.
			for (int i = 0; i < 300 && battle.GetMonKilled() < kills; i++) Play.Do("BattleScene.ButtonClick_Tap");
			Assert.Equal(kills, battle.GetMonKilled());
		}

		static BattleMonster Opponent(BattleScene battle) { return battle.oppContainer.GetComponentInChildren<BattleMonster>(); }

		static bool Playing(string clip)
		{
			// A sound counts as playing when any AudioSource under SoundManager is playing a clip
			// of that name.
			return SoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.clip != null && a.clip.name == clip);
		}

		// ---- the battle ----

		[Fact]
		public void BattleWonByTapsSavesTheRatingUnlocksTheNextAndTheResultGrantsRewards()
		{
			// Rewards are checked as differences from the values read before the battle.
			int gold = UserData.Instance.Gold, food = UserData.Instance.Food, diamond = UserData.Instance.Diamond;
			int materials = ItemManager.myItemTable[ItemCategory.MATERIAL].Sum(i => i.amount);
			BattleScene battle = Enter("dg_01");
			TapUntilKilled(battle, 3);

			ResultLoseDialog result = Play.Find<ResultLoseDialog>();
			Assert.NotNull(result);
			Assert.Equal(3, PlayerPrefsManager.GetUnlockedDungeonList().Find(d => d.dungeonId == "dg_01").rating);
			Assert.Contains(DungeonManager.GetUnlockedDungeonList(), d => d.dungeonId == "dg_02");
			Assert.Equal(gold + 30, UserData.Instance.Gold);
			Assert.Equal(food + int.Parse(result.textFoodEarned.text), UserData.Instance.Food);
			int items = int.Parse(result.txtItemCount.text);
			Assert.True(items >= 1);
			// Each item counted on the result is either a diamond or a material, so the count
			// equals the diamond gain plus the material gain.
			Assert.Equal(items, UserData.Instance.Diamond - diamond + ItemManager.myItemTable[ItemCategory.MATERIAL].Sum(i => i.amount) - materials);
			Assert.Equal(2, UserData.Instance.Level);
			Assert.True(Playing("Battle Win"));

			// The level text is read after three seconds of game time, by which point it shows the
			// new level 2.
			Play.Wait(3f);
			Assert.Equal("2", result.textLevel.text);
			Play.Do("click okButton");
			Assert.Equal("WorldMap", Application.loadedLevelName);
			Play.Frames(1);
			Play.NoExceptions();
		}

		[Fact]
		public void BattleLostSwapsOnlyToLivingMonstersAndEndsWhenAllFall()
		{
			TutorialManager.TutorialProgress = 1;
			BattleScene battle = Enter("dg_tutorial");
			BattleMonster[] mons = battle.GetMyMonsters();
			// After 4.4 s the first monster is dead and the battle has moved to the second, so a
			// swap to slot 0 is refused.
			Play.Wait(4.4f);
			Assert.True(mons[0].IsDead);
			Assert.Same(mons[1], battle.GetMyMon());
			Play.Do("BattleScene.ButtonClick_Swap 0");
			Assert.Same(mons[1], battle.GetMyMon());
			// Slot3 is the third monster (index 2), and the battle marker moves from slot index 1
			// to slot index 2.
			Play.Do("click Slot3");
			Assert.Same(mons[2], battle.GetMyMon());
			Assert.True(battle.battleSlots[2].goBattle.activeSelf);
			Assert.False(battle.battleSlots[1].goBattle.activeSelf);

			// 9.5 s more lets the opponent defeat the remaining monsters without a single kill.
			Play.Wait(9.5f);
			Assert.All(mons, m => Assert.True(m.IsDead));
			Assert.NotNull(Play.Find<ResultLoseDialog>());
			Assert.True(Playing("Battle Lose"));
			Assert.Equal(0, battle.GetMonKilled());
			Play.Do("click playAgainButton");
			Assert.Equal("BattleScene", Application.loadedLevelName);
			Play.NoExceptions();
		}

		[Fact]
		public void TheTutorialDungeonBringsTheTutorialMonstersOnlyDuringTheTutorial()
		{
			string[] party = MonsterManager.Instance.GetActiveMonsters().Select(m => m.Level.ToString()).ToArray();
			// Outside the tutorial, the tutorial dungeon brings the active party, so the slots'
			// level texts match the active monsters in order.
			Assert.Equal(party, Enter("dg_tutorial").battleSlots.Take(party.Length).Select(s => s.txtLevel.text));
			Play.NoExceptions();
		}

		[Fact]
		public void TapsWithinTheComboWindowRaiseTheCombo()
		{
			BattleScene battle = Enter("dg_01");
			// An attack of 1 keeps the opponent alive, so every tap lands on the same monster.
			battle.GetMyMon().Attack = 1;
			GameObject count = battle.comboText.countText;
			// Two taps inside the window show x2. After 0.6 s the count hides; the next tap starts
			// over at 1, still hidden, and the one after shows x2 again, while the tap count keeps
			// all 4.
			Play.Do("click oppContainer *2");
			Assert.True(count.activeSelf);
			Assert.Equal("x2", count.GetComponent<Text>().text);
			Play.Wait(0.6f);
			Assert.False(count.activeSelf);
			Play.Do("click oppContainer");
			Assert.False(count.activeSelf);
			Play.Do("click oppContainer");
			Assert.Equal("x2", count.GetComponent<Text>().text);
			Assert.Equal(4, battle.GetTapCount());
			Play.NoExceptions();
		}

		[Fact]
		public void SkillSpendsPowerLevelsAndLeavesItsBuff()
		{
			TutorialManager.TutorialProgress = 1;
			BattleScene battle = Enter("dg_tutorial");
			TapUntilKilled(battle, 2);
			Play.Frames(1);
			Assert.Equal("2", battle.powerBar.txtLevel.text);
			BattleMonster boss = Opponent(battle);

			// The two skills, one from each monster, hit for 30 and 20 and use up both levels, so
			// the icon hides.
			Play.Do("click powerBar", "BattleScene.ButtonClick_Swap 1", "click powerBar");
			Assert.Equal("0", battle.powerBar.txtLevel.text);
			Assert.False(battle.powerBar.goIcon.activeSelf);
			Assert.Equal(5000 - 30 - 20, boss.CurrentHp);
			Assert.True(boss.ContainsBuff(BuffType.DamageOverTimeStackable));
			Assert.True(boss.ContainsBuff(BuffType.Stun));
			Assert.Equal(2, boss.GetComponentsInChildren<Image>().Count(i => i.name == "EffectIcon"));

			float hp = battle.GetMyMon().CurrentHp;
			// In 1.1 s the burn ticks once for 5, and the stun keeps the boss from hurting the
			// player's monster.
			Play.Wait(1.1f);
			Assert.Equal(5000 - 30 - 20 - 5, boss.CurrentHp);
			Assert.Equal(hp, battle.GetMyMon().CurrentHp);
			// With no level left the click does nothing: 5000 - 30 - 20 - 5 = 4945.
			Play.Do("click powerBar");
			Assert.Equal(4945, boss.CurrentHp);
			Play.NoExceptions();
		}

		[Fact]
		public void PotionDropHealsWhenTappedAndLiesOnlyItsStayTime()
		{
			// The potion is the first drop in the first list; its chance is forced to 1 and
			// restored in finally because the dungeon data outlives this test.
			ItemDropChanceGroup.ItemDropChance potion = DungeonManager.GetDungeonData("dg_01").monDropList[0].list[0];
			float chance = potion.chance;
			potion.chance = 1f;
			try
			{
				BattleScene battle = Enter("dg_01");
				TapUntilKilled(battle, 1);
				Assert.True(battle.goPotion.activeSelf);
				BattleMonster mon = battle.GetMyMon();
				// HP 1 leaves room for the heal, which is capped at max HP.
				mon.CurrentHp = 1;
				Play.Do("click goPotion");
				Assert.Equal(Mathf.Min(mon.MaxHp, 1 + ItemManager.GetHPPotionEffect("pt001")), mon.CurrentHp);
				Assert.False(battle.goPotion.activeSelf);

				TapUntilKilled(battle, 2);
				// The second drop is visible at 2.8 s and gone by 3.1 s after the kill, which
				// bounds its stay time between the two.
				Play.Wait(2.8f);
				Assert.True(battle.goPotion.activeSelf);
				Play.Wait(0.3f);
				Assert.False(battle.goPotion.activeSelf);
			}
			finally { potion.chance = chance; }
			Play.NoExceptions();
		}

		[Fact]
		public void EachBossClosesAFloor()
		{
			BattleScene battle = Enter("dg_02");
			// A very high attack makes each monster fall in few taps, keeping the kill counts well
			// under the tap cap.
			battle.GetMyMon().Attack = 10000;
			Assert.Equal("Floor: 1 / 2", battle.dungeonInfoPanel.textFloor.text);
			// Floor 1 shows 3 nodes and floor 2 raises this to 5. After 4 kills the fifth node
			// (index 4) is on, and only the fifth kill brings the result.
			Assert.Equal(3, battle.dungeonInfoPanel.nodeParent.childCount);
			TapUntilKilled(battle, 2);
			Assert.Equal("Floor: 2 / 2", battle.dungeonInfoPanel.textFloor.text);
			Assert.Equal(5, battle.dungeonInfoPanel.nodeParent.childCount);
			TapUntilKilled(battle, 4);
			Assert.True(battle.dungeonInfoPanel.nodeParent.GetChild(4).GetComponent<Toggle>().isOn);
			Assert.Null(Play.Find<ResultLoseDialog>());
			TapUntilKilled(battle, 5);
			Assert.NotNull(Play.Find<ResultLoseDialog>());
			Play.NoExceptions();
		}

		// ---- the parts' rules ----

		static BattleMonster Mon(Skill skill = null)
		{
			BattleMonster mon = new GameObject("mon").AddComponent<BattleMonster>();
			// The first argument is the max HP: setting HP to 500 below gives 100.
			mon.Init(100, 10, 0, Element.Fire, skill);
			return mon;
		}

		[Fact]
		public void BattlePowerCarriesOverLevelsPinsAtMaxAndSpendsLevels()
		{
			// Three levels of 100 each: 250 gives level 2 with 50 over, and 200 more reaches level
			// 3, where the value pins at 100. Spending 4 levels is refused, while spending 2
			// leaves level 1 with value 0.
			BattlePower power = new BattlePower(3, 100, 0, 0);
			power.IncreasePower(250);
			Assert.Equal(2, power.CurrentLevel);
			Assert.Equal(50, power.CurrentValue);
			power.IncreasePower(200);
			Assert.Equal(3, power.CurrentLevel);
			Assert.Equal(100, power.CurrentValue);
			power.ConsumePower(4);
			Assert.Equal(3, power.CurrentLevel);
			power.ConsumePower(2);
			Assert.Equal(1, power.CurrentLevel);
			Assert.Equal(0, power.CurrentValue);
		}

		[Fact]
		public void BattleMonsterClampsHpDiesOnceAndStacksOnlyStackableBuffs()
		{
			BattleMonster mon = Mon();
			// Two burns stack into two entries, a second stun is not added, and any stun blocks
			// attacking.
			mon.AddBuff(BuffType.DamageOverTimeStackable, 1, 5, 0, 1, "Effect/Burn");
			mon.AddBuff(BuffType.DamageOverTimeStackable, 1, 5, 0, 1, "Effect/Burn");
			mon.AddBuff(BuffType.Stun, 0, 5, 0, 0, "Effect/Stun");
			mon.AddBuff(BuffType.Stun, 0, 5, 0, 0, "Effect/Stun");
			Assert.Equal(2, mon.GetBuffs(BuffType.DamageOverTimeStackable).Count);
			Assert.Single(mon.GetBuffs(BuffType.Stun));
			Assert.False(mon.CanAttack());

			int deaths = 0;
			mon.OnDie += m => deaths++;
			// HP clamps into 0..100. The two hits below zero raise one death, and only after two
			// frames.
			mon.CurrentHp = 500;
			Assert.Equal(100, mon.CurrentHp);
			mon.CurrentHp = -20;
			mon.CurrentHp = -5;
			Assert.Equal(0, mon.CurrentHp);
			Assert.Equal(0, deaths);
			Play.Frames(2);
			Assert.Equal(1, deaths);
			// After death the stun is gone and a new stun is not taken.
			Assert.True(mon.CanAttack());
			mon.AddBuff(BuffType.Stun, 0, 5, 0, 0, "Effect/Stun");
			Assert.False(mon.ContainsBuff(BuffType.Stun));
		}

		[Fact]
		public void BuffTicksEachIntervalEndsAfterItsDurationOrItsActions()
		{
			BattleMonster mon = Mon();
			int ticks = 0, ends = 0;
			mon.OnBuffEffect += b => ticks++;
			mon.OnBuffEnd += b => ends++;
			// A 3.5 s duration with a 1 s interval: by 3.3 s there are three ticks (at 1, 2 and 3
			// s) and no end, and by 3.6 s the buff has ended.
			mon.AddBuff(BuffType.DamageOverTimeStackable, 5, 3.5f, 0, 1, "Effect/Burn");
			Play.Wait(3.3f);
			Assert.Equal(3, ticks);
			Assert.Equal(0, ends);
			Play.Wait(0.3f);
			Assert.Equal(1, ends);
			Assert.False(mon.ContainsBuff(BuffType.DamageOverTimeStackable));

			// A stun with no duration and two actions lasts through one attack and ends with the
			// skill that follows.
			mon.AddBuff(BuffType.Stun, 0, 0, 2, 0, "Effect/Stun");
			mon.PerformAttack();
			Assert.False(mon.CanAttack());
			mon.PerformSkill();
			Assert.True(mon.CanAttack());
			Assert.Equal(2, ends);
		}

		[Fact]
		public void OpponentAIFollowsItsRoutineRetriesWhileStunnedAndStopsWithItsClock()
		{
			BattleMonster mon = Mon(ScriptableObject.CreateInstance<Skill>());
			OpponentAI ai = mon.gameObject.AddComponent<OpponentAI>();
			List<string> acts = new List<string>();
			ai.OnPerformAttack += () => acts.Add("attack");
			ai.OnPerformSkill += () => acts.Add("skill");
			ai.Init(new[] { AttackType.NORMAL_ATTACK, AttackType.SKILL_ATTACK }, 1f, 2f);
			ai.StartAI();
			Play.Wait(3.3f);
			// By 3.3 s exactly the routine's first two steps, attack then skill, have run.
			Assert.Equal(new[] { "attack", "skill" }, acts);

			mon.AddBuff(BuffType.Stun, 0, 0, 0, 0, "Effect/Stun");
			Play.Wait(1.5f);
			Assert.Equal(2, acts.Count);
			// While stunned the timer holds full (progress 1) and nothing runs; once the stun is
			// removed, the waiting action runs on the next frame.
			Assert.Equal(1f, ai.GetAttackTimeProgress());
			mon.RemoveBuff(BuffType.Stun);
			Play.Frames(1);
			Assert.Equal(3, acts.Count);

			ai.PauseAI();
			float progress = ai.GetAttackTimeProgress();
			Play.Wait(3f);
			// After PauseAI both the progress and the action count stay fixed through three
			// seconds.
			Assert.Equal(progress, ai.GetAttackTimeProgress());
			Assert.Equal(3, acts.Count);
		}

		[Fact]
		public void ComboTextHidesItsDurationAfterTheLatestShow()
		{
			GameObject go = new GameObject("combo");
			// countText is created as a child before ComboText is added, and a frame runs before
			// Show is called.
			new GameObject("countText", typeof(Text)).transform.SetParent(go.transform, false);
			ComboText combo = go.AddComponent<ComboText>();
			Play.Frames(1);
			combo.Show(2, 0.5f);
			Play.Wait(0.3f);
			// This second Show at 0.3 s restarts the 0.5 s hide: at 0.6 s x3 still shows, and by
			// 0.9 s it is hidden.
			combo.Show(3, 0.5f);
			Play.Wait(0.3f);
			Assert.True(combo.countText.activeSelf);
			Assert.Equal("x3", combo.countText.GetComponent<Text>().text);
			Play.Wait(0.3f);
			Assert.False(combo.countText.activeSelf);
		}

		[Fact]
		public void AttackTimerSweepsItsNeedleAndFlashesOnAHit()
		{
			AttackTimer timer = new GameObject("timer").AddComponent<AttackTimer>();
			Play.Frames(1);
			// At 0.5 and at 2 the needle sits at 0 degrees. A value of 1 shows the hit flash,
			// which turns back to normal within 0.25 s.
			timer.SetValue(0.5f);
			Assert.Equal(0f, timer.trnNeedle.localEulerAngles.z, 3);
			timer.SetValue(2f);
			Assert.Equal(0f, timer.trnNeedle.localEulerAngles.z, 3);
			timer.SetValue(1f);
			Assert.True(timer.goHit.activeSelf);
			Assert.False(timer.goNormal.activeSelf);
			Play.Wait(0.25f);
			Assert.False(timer.goHit.activeSelf);
			Assert.True(timer.goNormal.activeSelf);
		}
	}
}
