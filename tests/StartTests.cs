/*
 * Runs the start's scenes. Every entry of Scenes.Table must load and survive half a second. Title
 * must reach the main screen after its delay and quit on back. FirstTime follows the README
 * session to the tutorial, and LoadingScene waits about two seconds before loading its target.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The start's scene table, Title, FirstTime and the loading scene.</summary>
	public class StartTests
	{
		public StartTests() { Play.NewGame(); }

		[Fact]
		public void EverySceneOfTheTableOpensAndRuns()
		{
			// Sets a current dungeon first, so scenes that read it find one.
			DungeonManager.SetCurrentDungeon("dg_tutorial");
			foreach (string scene in Scenes.Table.Keys)
			{
				EngineHost.LoadScene(scene);
				Play.Wait(0.5f);
				Assert.Equal(scene, Application.loadedLevelName);
			}
			Play.NoExceptions();
		}

		[Fact]
		public void TitleStartsAfterTheTutorialClearsDataAndQuitsOnBack()
		{
			TutorialManager.TutorialProgress = -1;
			PlayerPrefsManager.SetVersion(CurrentVersion.GetVersion());
			Play.Load("Title");
			// Still on Title at 0.5 seconds and on MainMonScene by 0.8, so the switch comes
			// between the two waits.
			Play.Do("TitleScene.ButtonClick_Start", "wait 0.5");
			Assert.Equal("Title", Application.loadedLevelName);
			Play.Do("wait 0.3");
			Assert.Equal("MainMonScene", Application.loadedLevelName);

			Play.Load("Title");
			// Clearing prefs resets tutorial progress to 0; back on Title then quits.
			Play.Do("TitleScene.ButtonClick_ClearPlayerPrefs");
			Assert.Equal(0, TutorialManager.TutorialProgress);
			Play.Do("back");
			Assert.True(EngineHost.QuitCalled);
		}

		[Fact]
		public void FirstTimeAsksNameGenderAndElementThenStartsTheTutorial()
		{
			string output = Fresh.Session(Fresh.NewSave(), Readme.Session("Example session"));
			Assert.Contains("Fantastic! Get ready your journey begins now!!", output);
			Assert.Contains("[scene] MainMonSceneTutorial", output);
			Assert.DoesNotContain("Exception", output);

			TutorialManager.TutorialProgress = 1;
			Play.Load("FirstTime");
			// A two-letter name shows the error text and leaves progress at 1.
			Play.Do("type txtPlayerName Al", "FirstTime.ButtonClick_ConfirmName");
			Assert.True(Play.Go("goErrorText").activeSelf);
			Assert.Equal(1, TutorialManager.TutorialProgress);
		}

		[Fact]
		public void LoadingSceneLoadsItsTargetAfterTwoSeconds()
		{
			LoadingManager.loadSceneName = "Gachapon";
			Play.Load("LoadingScene");
			// Still on LoadingScene at 1.8 seconds, with the target loaded by 2.1.
			Play.Wait(1.8f);
			Assert.Equal("LoadingScene", Application.loadedLevelName);
			Play.Wait(0.3f);
			Assert.Equal("Gachapon", Application.loadedLevelName);
		}
	}
}
