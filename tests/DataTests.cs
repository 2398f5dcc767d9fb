/*
 * Checks the data shipped under Resources and the rules that read it. Every id and path that a
 * monster, skill or item names must load, and each evolution must go one tier up. Dungeon results
 * must keep the best rating, item drops must follow their chances, and level tables must hold
 * their last entry. Each test starts from Play.NewGame, which resets the engine host and deletes
 * all PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The game's data under Resources and the rules that read it.</summary>
	public class DataTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this constructor gives every test a fresh
		/// host and an empty save.
		/// </summary>
		public DataTests() { Play.NewGame(); }

		[Fact]
		public void EveryIdAndPathTheDataNamesResolves()
		{
			MonsterType[] types = Resources.LoadAll<MonsterType>("Data/MonsterData");
			// Pins the monster data at 29 types; the console test in MainScreenTests expects
			// AllMon to add the same number.
			Assert.Equal(29, types.Length);
			foreach (MonsterType t in types)
			{
				Assert.NotNull(SkillManager.GetSkill(t.skillId));
				Assert.NotNull(Resources.Load<MonAnim>(t.monsterPath));
				Assert.NotNull(ResourcesManager.GetSprite(t.silhouettePath));
				foreach (ItemData m in t.materialList) Assert.NotNull(ItemDatabase.GetItemType(m.itemTypeId));
				// Each evolution target must sit exactly one tier above its source.
				foreach (MonsterType next in MonsterFactory.GetEvolveMonsterList(t.typeId)) Assert.Equal(t.tier + 1, next.tier);
				// Only tier 4 types may have an empty evolve list, so the tree ends at tier 4 and
				// nowhere earlier.
				Assert.Equal(t.tier == 4, t.evolveIdList.Length == 0);
			}
			foreach (Skill s in Resources.LoadAll<Skill>("Data/SkillData"))
				Assert.NotNull(ResourcesManager.GetSprite(s.iconPath));
			foreach (ItemType i in ItemDatabase.itemTypeList) Assert.NotNull(ResourcesManager.GetSprite(i.path));
			foreach (string id in new[] { "es0101", "es0102", "es0103", "es0104", "pt001", "pt002" }) Assert.NotNull(ItemDatabase.GetItemType(id));
			Assert.Contains(ItemDatabase.itemTypeList, i => i is Artifact);
			// Element indices 0 through 8 must each map to an element that has an icon sprite.
			for (int e = 0; e < 9; e++) Assert.NotNull(ElementHelper.GetElementIconSprite(ElementHelper.GetElement(e)));
			Assert.NotNull(AvatarDatabase.Instance.GetAvatarData(GameConfig.instance.avatarId));
			Assert.NotNull(DungeonManager.GetDungeonData("dg_tutorial"));
			foreach (string prefab in new[] { "Dialog/MessageDialog", "Inventory/MonsterContainer", "Inventory/ItemContainer", "Inventory/ArtifactContainer", "Console/TestConsole", "GameSparks/Prefabs/GamesparksObj", "GooglePlayGames/~GooglePlayServiceController" })
				Assert.NotNull(Resources.Load<GameObject>(prefab));
		}

		[Fact]
		public void EvolveListAndTier0List()
		{
			// The options for mt010000 come back in the order Fire, Air, Earth, Water, and the
			// first material of each lines up with the four ids in the same order.
			List<MonsterType> options = MonsterFactory.GetEvolveMonsterList("mt010000");
			Assert.Equal(new[] { Element.Fire, Element.Air, Element.Earth, Element.Water }, options.Select(o => o.element));
			Assert.Equal(new[] { "es0101", "es0102", "es0103", "es0104" }, options.Select(o => o.materialList[0].itemTypeId));
			Assert.Equal("mt010000", Assert.Single(MonsterFactory.GetTier0List()).typeId);
		}

		[Fact]
		public void DungeonResultKeepsTheBestRatingAndUnlocksTheNext()
		{
			// Sets a lower rating after a higher one; the test expects 2 to stay, so a result
			// never lowers the stored best.
			DungeonManager.SetDungeonResult("dg_tutorial", 2);
			DungeonManager.SetDungeonResult("dg_tutorial", 1);
			// Unlocking after dg_tutorial must add dg_01, whose stage number the test expects to
			// be 2.
			DungeonManager.UnlockNextDungeon();
			List<DungeonUnlock> unlocked = DungeonManager.GetUnlockedDungeonList();
			Assert.Equal(2, unlocked.Find(d => d.dungeonId == "dg_tutorial").rating);
			Assert.Contains(unlocked, d => d.dungeonId == "dg_01");
			Assert.Equal(2, DungeonManager.GetStageNumber("dg_01"));
		}

		[Fact]
		public void DropPickSkipsUnknownIdsAndHonoursTheChances()
		{
			// The test expects GetDrop never to yield the unknown id, although its chance is 1,
			// and never to yield pt002, whose amounts are 0.
			ItemDropChanceGroup group = new ItemDropChanceGroup
			{
				list = new[]
				{
					new ItemDropChanceGroup.ItemDropChance { itemTypeId = "unknown", minAmount = 1, maxAmount = 1, chance = 1f },
					new ItemDropChanceGroup.ItemDropChance { itemTypeId = "pt001", minAmount = 2, maxAmount = 2, chance = 0.5f },
					new ItemDropChanceGroup.ItemDropChance { itemTypeId = "pt002", minAmount = 0, maxAmount = 0, chance = 0.5f },
				}
			};
			int potions = 0, none = 0;
			for (int i = 0; i < 400; i++)
			{
				Item drop = group.GetDrop();
				if (drop == null) none++;
				else { Assert.Equal("pt001", drop.itemType.id); Assert.Equal(2, drop.amount); potions++; }
			}
			// If pt001 comes up at its 0.5 chance, 400 draws average 200, so 120 to 280 leaves a
			// wide margin for chance.
			Assert.InRange(potions, 120, 280);
			// Every draw is either pt001 with amount 2 or null.
			Assert.Equal(400, potions + none);
		}

		[Fact]
		public void LevelTablesHoldTheirLastEntryPastTheEnd()
		{
			// Each lookup past the end of a table must return that table's last entry, for example
			// at level mon.Length + 20 or at stamina level 500.
			int[] mon = GameConfig.instance.monsterExpList, player = GameConfig.instance.playerExpList, stamina = GameConfig.instance.staminaCapList;
			Assert.Equal(mon[mon.Length - 1], LevelManager.GetMonsterMaxExp(mon.Length + 20));
			Assert.Equal(player[player.Length - 1], LevelManager.GetPlayerMaxExp(player.Length + 1));
			Assert.Equal(stamina[stamina.Length - 1], LevelManager.GetPlayerMaxStamina(500));
			// Level 2 reads mon[1], so these tables are indexed by level minus one.
			Assert.Equal(mon[1], LevelManager.GetMonsterMaxExp(2));
		}
	}
}
