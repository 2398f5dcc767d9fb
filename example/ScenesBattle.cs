using UnityEngine;

namespace Example
{
	/// <summary>The scene table's entries for the battles.</summary>
	public static partial class Scenes
	{
		static void BattleScene()
		{
			Canvas();
			Scripts(typeof(BattleScene));
		}

		static void BattleSceneTutorial()
		{
			Canvas();
			Scripts(typeof(BattleScene), typeof(TutorialBattle));
		}
	}
}
