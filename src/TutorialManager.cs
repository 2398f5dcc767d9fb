/*
 * Keeps the tutorial's progress as one static integer that every tutorial scene reads and
 * increments. The value is loaded from player prefs once, when the class is first used, and saved
 * again on every assignment. TutorialState names the values, which are grouped by the scene that
 * handles them, with gaps between the groups.
 */
using UnityEngine;

public enum TutorialState
{
	Begin_ShowMessage1 = 6,
	Begin_ShowMessage2 = 7,
	//Feed
	Feed_ShowMessage1 = 8,
	Feed_WaitPointerStay = 9,
	Feed_ShowAnimation = 10,
	Feed_ShowMessage2 = 11,
	Feed_ShowMessage3 = 12,
	Swipe_ShowMessage = 13,
	Swipe_WaitPointerSwipe = 14,
	Waiting_ShowMessage1 = 15,
	Waiting_ShowFeed = 16,
	Waiting_ExpBar = 17,
	Waiting_Exp = 18,
	Waiting_ShowMessage2 = 19,
	Waiting_ShowMessage3 = 20,
	Evolve_ShowMessage1 = 21,
	Evolve_ShowWorldMap = 22,
	Begin_ShowOpponent = 27,
	Attack1_ShowMessage = 28,
	Attack1_PointArrow = 29,
	Swap_ShowMessage = 30,
	Swap_ShowSwapper = 31,
	Attack2_PointArrow = 32,
	Skill_ShowMessage1 = 33,
	Skill_ShowMessage2 = 34,
	Skill_ShowPowerBar = 35,
	Skill_WaitPowerBar = 36,
	Attack3_ShowMessage = 37,
	NextOpp_Attack3 = 38,
	Attack4_ShowMessage = 39,
	Lose_Attack4 = 40,
	Lose_ShowMessage = 41,
	Lose_HealDie = 42,
	Evolve_Init = 43,
	Evolve_ShowMessage2 = 44,
	Evolve_ShowMessage3 = 45,
	Evolve_ShowMessage4 = 46,
	Evolve_WaitPointerStay = 47,
	Evolve_ShowMessage5 = 48,
	Evolve_ShowGachapon = 49,
	Gachapon_ShowMessage1 = 50,
	Gachapon_ShowMessage2 = 51,
	Gachapon_PlayGold = 52,
	Gachapon_WaitResult = 53,
	Gachapon_ShowMessageCongrats = 54,
	Gachapon_CloseResult = 55,
	Evolve_ShowMonInventory = 56,
	Evolve_WaitPointerStay2 = 57,
	Evolve_ShowMessage6 = 58,
	Evolve_WaitPointerStay3 = 59,
	Evolve_WaitPointerStay4 = 60,
	Evolve_ShowAnimation = 61,
	Evolve_ShowMessage7 = 62,
	Evolve_WaitPointerStay5 = 63,
	Complete_ShowMessage1 = 64,
	Complete_ShowMonInventory = 65,
	Skill_Attack5 = 85,
	Win_ShowMessage1 = 86,
	Win_ShowMessage2 = 87,
	Win_Attack6 = 88,
	Win_ShowMessage3 = 89,
	Win_HealComplete = 90,
	Complete_ShowMessage2 = 91,
	Complete_ShoMessage3 = 92,
	Complete_RewardShow = 93,
	/// <summary>
	/// Complete is -1, so counting up from the last step never reaches it; CompleteTutorial assigns
	/// it directly.
	/// </summary>
	Complete = -1
}

public class TutorialManager
{
	public const string DUNGEON_ID = "dg_tutorial";
	public static Element favouriteElement;

	private static int tutorialProgress;
	public static int TutorialProgress
	{
		get{return tutorialProgress;}
		// Every write, including each ++ in the scenes, goes straight to PlayerPrefsManager, so
		// progress survives restarts and scene loads.
		set
		{
			tutorialProgress = value;
			PlayerPrefsManager.SetTutorialProgress(value);
		}
	}

	static TutorialManager()
	{
		tutorialProgress = PlayerPrefsManager.GetTutorialProgress();
	}

	public static Monster[] GetTutorialCharacters()
	{
		// Resources.Load returns null when no asset exists at that path, and the foreach below
		// would then fail.
		TutorialConfig tutorialConfig = Resources.Load<TutorialConfig>("Data/Config/TutorialConfig");

		// The array is sized by ACTIVE_MONSTER_COUNT. Fewer configured monsters leave nulls at the
		// end; more throw IndexOutOfRangeException.
		Monster[] monsterList = new Monster[MonsterManager.ACTIVE_MONSTER_COUNT];
		int index = 0;
		foreach(PredefinedMonster predefinedMonster in tutorialConfig.battleMonsterList)
		{
			monsterList[index] = MonsterFactory.CreateMonster(predefinedMonster);
			index++;
		}
		return monsterList;
	}
}
