/*
 * Each test starts from a new game with the tutorial finished, records the managers' state before
 * acting, drives a scene through Play commands and checks the state afterwards. The world map
 * tests compare every node with the unlocked dungeon list and check paging between maps; the
 * dungeon test checks the stamina cost, use counts and the refusal message. The gachapon tests
 * cover a free, a paid and a refused draw, and how the result dialog delivers eggs, artifacts and
 * food packs only when it closes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The world map and the gachapon.</summary>
	public class WorldTests
	{
		public WorldTests() { Play.NewGame(); TutorialManager.TutorialProgress = -1; }

		static string LastMessage() { return MessageDialog.GetInstanceList().Last().messageText.text; }

		[Fact]
		public void WorldMapShowsUnlockedNodesOpensTheNextMapAndMovesBetweenMaps()
		{
			GlobalData.backToDungeonId = "dg_tutorial";
			Play.Load("WorldMap");
			WorldMap map = Play.Find<WorldMap>();
			List<DungeonUnlock> unlocked = DungeonManager.GetUnlockedDungeonList();
			// stage numbers nodes across all maps from 1, so labels must run on without restarting
			// per map; lastOpen ends as the highest map index holding an unlocked node.
			int stage = 1, lastOpen = -1;
			for (int m = 0; m < map.mapList.Length; m++)
				foreach (DungeonNode node in map.mapList[m].dungeonList)
				{
					DungeonUnlock u = unlocked.Find(x => x.dungeonId == node.dungeonId);
					Assert.Equal(u != null, node.button.interactable);
					Assert.Equal(u == null, node.goLock.activeSelf);
					Assert.Equal(u != null, node.txtLabel.gameObject.activeInHierarchy);
					Assert.Equal((stage++).ToString(), node.txtLabel.text);
					if (u != null) { Assert.True(u.rating == node.startList.Count(s => s.activeSelf), node.dungeonId + " " + u.rating + " " + node.startList.Length); lastOpen = m; }
				}
			// The map right after the last one with an unlocked node must itself be open.
			if (lastOpen + 1 < map.mapList.Length) Assert.False(map.mapList[lastOpen + 1].isLock);

			Assert.True(map.btnArrowUp.gameObject.activeSelf);
			Play.Do("click btnArrowUp", "wait 0.4");
			Assert.Equal(1, map.GetCurrentMapIndex());
			// Map 1 sits one 1366-unit screen height up, so the container moves to -1366.
			Assert.Equal(-1366f, ((RectTransform)map.mapContainer.transform).anchoredPosition.y, 1);
			Play.Do("drag scrollMap 0 100", "wait 0.4");
			Assert.Equal(0, map.GetCurrentMapIndex());

			// A back-to dungeon on map 1 makes the reloaded map start on index 1.
			GlobalData.backToDungeonId = map.mapList[1].dungeonList[0].dungeonId;
			Play.Load("WorldMap");
			Assert.Equal(1, Play.Find<WorldMap>().GetCurrentMapIndex());
			Play.NoExceptions();
		}

		[Fact]
		public void EnteringADungeonPaysStaminaCountsUseAndLoadsTheBattle()
		{
			Play.Load("WorldMap");
			int stamina = UserData.Instance.Stamina, cost = DungeonManager.GetDungeonData("dg_tutorial").staminaCost;
			int[] uses = MonsterManager.Instance.GetActiveMonsters().Select(m => m.UseCount).ToArray();
			Play.Go("dg_tutorial").GetComponent<DungeonNode>().SetUnlock(true, 0, 1); // a refresh keeps one listener
			Play.Do("click dg_tutorial/button");
			Assert.Equal("BattleScene", Application.loadedLevelName);
			Assert.Equal(stamina - cost, UserData.Instance.Stamina);
			Assert.Equal(uses.Select(u => u + 1), MonsterManager.Instance.GetActiveMonsters().Select(m => m.UseCount));

			Play.Load("WorldMap");
			// After WorldMap.ButtonClick_Stamina0, entering dg_tutorial stays on the world map
			// with a refusal message.
			Play.Do("WorldMap.ButtonClick_Stamina0", "WorldMap.OnButtonBattleClick dg_tutorial");
			Assert.Equal("WorldMap", Application.loadedLevelName);
			Assert.Equal("Insufficient stamina to enter dungeon.", LastMessage());
			// Pressing OK must close exactly one dialog.
			int open = MessageDialog.GetInstanceList().Count;
			Play.Do("click okButton");
			Assert.Equal(open - 1, MessageDialog.GetInstanceList().Count);
		}

		[Fact]
		public void GachaponDrawsFreeThenPaysThenRefuses()
		{
			// Gold is the cost plus 1: the free draw leaves it unchanged, the paid one leaves 1,
			// the third is refused.
			UserData.Instance.Gold = GachaponCost() + 1;
			Play.Load("Gachapon");
			Play.Do("Gachapon.ButtonClick_GachaponGold", "wait 5");
			Assert.Equal(GachaponCost() + 1, UserData.Instance.Gold);
			Assert.True(Play.Go("resultDialog").activeSelf);
			// The free timer shows either four hours or one second less, allowing for a tick.
			Assert.Contains(Play.Go("txtFreeGold").GetComponent<Text>().text, new[] { "4H 0M 0S", "3H 59M 59S" });
			Play.Do("GachaponResultDialog.ButtonClick_Close");

			Play.Do("Gachapon.ButtonClick_GachaponGold", "wait 5", "GachaponResultDialog.ButtonClick_Close");
			Assert.Equal(1, UserData.Instance.Gold);
			Play.Do("Gachapon.ButtonClick_GachaponGold");
			Assert.Equal("Insufficient gold.", LastMessage());
			Play.NoExceptions();
		}

		/// <summary>
		/// The cost comes from the config asset, so the test follows any change to it.
		/// </summary>
		static int GachaponCost() { return Resources.Load<GachaponConfig>("Data/Config/GachaponConfig").goldCost; }

		[Fact]
		public void ResultDialogHatchesEggsShowsStarsAndDeliversOnClose()
		{
			Play.Load("Gachapon");
			GachaponResultDialog dialog = Play.Find<Gachapon>().resultDialog;
			int monsters = MonsterManager.Instance.GetMonsterList().Count;
			// The egg hatches only on Close: the monster count rises by one there, and the new
			// monster is tier 0.
			dialog.Show(ItemDatabase.itemTypeList.First(i => i.category == ItemCategory.MON_EGG));
			Assert.Equal(1, dialog.monContainer.childCount);
			dialog.ButtonClick_Close();
			Assert.Equal(monsters + 1, MonsterManager.Instance.GetMonsterList().Count);
			Assert.Equal(0, MonsterManager.Instance.GetMonsterList().Last().Tier);

			ItemType rare = ItemDatabase.itemTypeList.First(i => i.category == ItemCategory.ARTIFACT && i.rarity == Rarity.Rare);
			int owned = ItemManager.GetItem(rare) == null ? 0 : ItemManager.GetItem(rare).amount;
			dialog.Show(rare);
			// GetComponentsInChildren also returns rarityStar's own Transform, hence the minus 1;
			// a Rare shows 3 stars.
			Assert.Equal(3, dialog.rarityStar.GetComponentsInChildren<Transform>().Length - 1);
			dialog.ButtonClick_Close();
			Assert.Equal(owned + 1, ItemManager.GetItem(rare).amount);

			ItemType pack = ItemDatabase.itemTypeList.First(i => i.category == ItemCategory.FOOD_PACK_1);
			int food = UserData.Instance.Food;
			dialog.Show(pack);
			dialog.ButtonClick_Close();
			// Closing on a food pack adds that pack's amount straight to food.
			Assert.Equal(food + ItemManager.GetFoodPackAmount(ItemCategory.FOOD_PACK_1), UserData.Instance.Food);
		}
	}
}
