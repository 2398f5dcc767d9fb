using UnityEngine;

namespace Example
{
	/// <summary>The scene table's entries for the main screen and the inventories.</summary>
	public static partial class Scenes
	{
		static void MainMonScene()
		{
			Canvas();
			Scripts(typeof(MainMonScene), typeof(TestConsoleButton));
			Bottom(false);
		}

		static void MainMonSceneTutorial()
		{
			Canvas();
			Scripts(typeof(MainMonScene), typeof(TutorialMainScene));
			Bottom(true);
		}

		static void MonsterInventory()
		{
			Canvas();
			Scripts(typeof(MonsterInventoryManager), typeof(UISystemController));
			Bottom(false);
		}

		static void MonsterInventoryTutorial()
		{
			Canvas();
			Scripts(typeof(MonsterInventoryManager), typeof(UISystemController), typeof(TutorialMonsterInventory));
			Bottom(true);
		}

		static void ItemInventory()
		{
			Canvas();
			Scripts(typeof(ItemInventoryManager));
			Bottom(false);
		}
	}
}
