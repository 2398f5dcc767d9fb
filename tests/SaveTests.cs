/*
 * Round-trips player data through PlayerPrefs. Each test writes through MonsterManager,
 * PlayerPrefsManager or UserData, then calls Save and Reload so the values are read back from
 * storage, and compares the result. Other tests cover level-up carry-over and stamina regeneration
 * against its cap. The last test runs the title in a fresh load context, against a save with no
 * data and a save with an older version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The save (PlayerPrefsManager) and the player (UserData).</summary>
	public class SaveTests
	{
		public SaveTests() { Play.NewGame(); }

		[Fact]
		public void MonsterAddedComesBackFromTheSave()
		{
			Monster added = MonsterManager.Instance.AddMonster("mt010000");
			added.IncreaseExp(15);
			MonsterManager.Instance.CommitMonster(added);
			// Save followed by Reload makes the read go through stored data rather than values
			// still held in memory.
			PlayerPrefs.Save();
			PlayerPrefs.Reload();

			Monster read = PlayerPrefsManager.GetMonsterList().Find(m => m.MonsterId == added.MonsterId);
			Assert.Equal(added.TypeId, read.TypeId);
			Assert.Equal(added.Level, read.Level);
			// Exp and hunger are floats, compared to three decimal places.
			Assert.Equal(added.Exp, read.Exp, 3);
			Assert.Equal(added.Hunger, read.Hunger, 3);
		}

		[Fact]
		public void ItemListsAndDungeonRatingsSurviveAReload()
		{
			PlayerPrefsManager.SetMaterialList(new List<Item> { new Item(ItemDatabase.GetItemType("es0102"), 4) });
			PlayerPrefsManager.SetArtifactList(new List<Item> { new Item(ItemDatabase.GetItemType("ar001"), 2) });
			PlayerPrefsManager.SetUnlockedDungeonList(new List<DungeonUnlock> { new DungeonUnlock("dg_tutorial", 3), new DungeonUnlock("dg_01", 0) });
			PlayerPrefs.Save();
			PlayerPrefs.Reload();

			Item material = Assert.Single(PlayerPrefsManager.GetMaterialList());
			Assert.Equal("es0102", material.itemType.id);
			Assert.Equal(4, material.amount);
			Assert.Equal(2, Assert.Single(PlayerPrefsManager.GetArtifactList()).amount);
			List<DungeonUnlock> dungeons = PlayerPrefsManager.GetUnlockedDungeonList();
			// Order and ratings come back as written, including a rating of 0.
			Assert.Equal(new[] { "dg_tutorial:3", "dg_01:0" }, dungeons.ConvertAll(d => d.dungeonId + ":" + d.rating));
		}

		[Fact]
		public void ExpPastTheCapLevelsUpAndCarriesTheRest()
		{
			int first = UserData.Instance.MaxExp;
			int second = LevelManager.GetPlayerMaxExp(2);
			// Exp equal to both caps plus 7 crosses two levels, from 1 to 3, with 7 left over.
			UserData.Instance.Exp = first + second + 7;
			Assert.Equal(3, UserData.Instance.Level);
			Assert.Equal(7, UserData.Instance.Exp);
		}

		[Fact]
		public void StaminaRegeneratesByTheRuleAndStopsAtTheCap()
		{
			int max = UserData.Instance.MaxStamina;
			int time = GameConfig.instance.staminaRegenTime, value = GameConfig.instance.staminaRegenValue;
			UserData.Instance.Stamina = 0;
			// Two and a half regen periods grant two full steps of value; the half period doesn't
			// count.
			PlayerPrefsManager.SetStaminaRegenTime(DateTime.UtcNow.AddSeconds(-2.5 * time));
			Assert.Equal(2 * value, UserData.Instance.Stamina);
			// A thousand periods would overshoot, so stamina stops at the max.
			PlayerPrefsManager.SetStaminaRegenTime(DateTime.UtcNow.AddSeconds(-1000.0 * time));
			Assert.Equal(max, UserData.Instance.Stamina);
			// A direct set above the cap is kept as is, so the cap only limits regeneration.
			UserData.Instance.Stamina = 1000;
			Assert.Equal(1000, UserData.Instance.Stamina);
		}

		[Fact]
		public void TitleSendsANewPlayerToTheTutorialAndClearsAnOldSave()
		{
			// An empty save sends the start button to FirstTime.
			string output = Fresh.Session(Fresh.NewSave(), "TitleScene.ButtonClick_Start", "wait 1");
			Assert.Contains("[scene] FirstTime", output);

			string save = Fresh.NewSave();
			// An older version sends the player to FirstTime even with a finished tutorial. The
			// save's gold is dropped and its version is rewritten to the current one.
			File.WriteAllText(save, "{\"TutorialProgress\":-1,\"Version\":\"0.7.9\",\"Gold\":777}");
			Assert.Contains("[scene] FirstTime", Fresh.Session(save, "wait 0.1", "TitleScene.ButtonClick_Start", "wait 1"));
			System.Text.Json.JsonElement kept = System.Text.Json.JsonDocument.Parse(File.ReadAllText(save)).RootElement;
			System.Text.Json.JsonElement gold;
			Assert.False(kept.TryGetProperty("Gold", out gold) && gold.GetInt32() == 777);
			Assert.Equal(CurrentVersion.GetVersion().ToString(), kept.GetProperty("Version").GetString());
		}
	}
}
