using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MainScreenTests
	{
		public MainScreenTests() { Play.NewGame(); }

		[Fact]
		public void Scratch()
		{
			TutorialManager.TutorialProgress = -1;
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_Store", "wait 0.2", "IAPStoreDialog.ButtonClick_Buy diamond_10", "wait 0.2", "show");
			Console.WriteLine("dialogs " + MessageDialog.GetInstanceList().Count + " " + MessageDialog.GetInstanceList()[0].messageText.text + " " + MessageDialog.GetInstanceList()[0].messageText.gameObject.activeInHierarchy+ " " + MessageDialog.GetInstanceList()[0].gameObject.activeInHierarchy + MessageDialog.GetInstanceList()[0].transform.parent);
			TestConsole c = null;
			ItemManager.AddItem(ItemDatabase.GetItemType("ar001"), 2);
			Play.Load("ItemInventory");
			Play.Do("wait 0.2", "show");
			foreach (ArtifactContainer a in UnityEngine.Object.FindObjectsOfType<ArtifactContainer>()) Console.WriteLine("cell " + a.GetItemType());
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine(t.name + " " + t.text + " " + t.gameObject.activeInHierarchy);
			Play.NoExceptions();
		}
	}
}
