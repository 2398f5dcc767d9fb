using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The README's tutorial session, from a new save through every tutorial scene to the reward.</summary>
	public class TutorialTests
	{
		[Fact]
		public void TheTutorialRunsEndToEndToTheReward()
		{
			string save = Fresh.NewSave();
			string output = Fresh.Session(save, Readme.Session("Example tutorial session"));
			JsonElement prefs = JsonDocument.Parse(File.ReadAllText(save)).RootElement;
			File.Delete(save);
			int Saved(string key) => prefs.GetProperty(key).GetInt32();
			int Shown(string name) => int.Parse(Regex.Matches(output, "text " + name + @": (\d+)").Last().Groups[1].Value);

			string[] scenes = { "Title", "FirstTime", "MainMonSceneTutorial", "WorldMapTutorial", "BattleSceneTutorial",
				"MainMonSceneTutorial", "GachaponTutorial", "MainMonSceneTutorial", "MonsterInventoryTutorial", "WorldMapTutorial",
				"BattleSceneTutorial", "MainMonSceneTutorial", "LoadingScene", "MainMonScene" };
			Assert.Equal(scenes, Regex.Matches(output, @"\[scene\] (\w+)").Select(m => m.Groups[1].Value));
			Assert.DoesNotContain("Exception", output);
			Assert.Matches(@"> back\n> ", output);

			// Lost against dg_tutorial's boss (all three down), won dg_01 with all three standing.
			Assert.Contains("Lose_ShowMessage", output);
			Assert.Contains("Win_ShowMessage3", output);
			Assert.Equal("dg_tutorial,0;dg_01,3", prefs.GetProperty("UnlockedDungeonList").GetString());
			Assert.Equal(-1, Saved("TutorialProgress"));

			// The reward on the new save's 10 diamonds, 1000 gold, 20 food: the free gold draw, two feeds, 10 gold a kill
			// (2 lost, 3 won), dg_01's drops (food packs; the boss's stone and, by chance, a diamond), stamina full at level 2.
			Assert.Equal(10 + Shown("txtItemCount") - 1 + 5, Saved("Diamond"));
			Assert.Equal(1000 + 10 * 5 + 3000, Saved("Gold"));
			Assert.Equal(20 - 2 + Shown("textFoodEarned") + 30, Saved("Food"));
			Assert.Equal(2, Saved("Level"));
			Assert.Equal(11, Saved("Stamina"));
		}
	}
}
