/*
 * Runs the battle part of the tutorial as a step machine over the shared, persisted
 * TutorialManager.TutorialProgress value. Start shows the step for the stored value. Message steps
 * pause time and wait for the Next button. Play steps unpause time and let Update poll the battle
 * (HP ratio, kill count, deaths) until a condition moves to the next step. Every advance goes
 * through NextProgress, which adds one to the value and calls ShowProgress to rebuild the overlay.
 * Each step method starts with HideTutorial, so it only has to turn on the panels that step needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBattle : MonoBehaviour 
{
	public GameObject goPauseButton;
	public GameObject goBlackScreen;
	public GameObject goTutorialDialog;
	public Text txtTutorialMessage;
	public GameObject goOppContainer;
	public GameObject goEnemyPanel;
	public GameObject goAttackPanel;
	public GameObject goMonPanel;
	public GameObject goPowerBar;
	public GameObject goSlot2;
	public GameObject goSlot3;
	public GameObject goMyMons;
	public GameObject goElementChart;
	/// <summary>
	/// ShowSwapTutorial indexes this array from 0 to ACTIVE_MONSTER_COUNT - 1, so it needs at least
	/// that many entries.
	/// </summary>
	public BattleSlot[] battleSlots;

	/// <summary>
	/// goPowerBar2 is shown only in SkillTutorial, which also fills powerBar. goPowerBarBlocker is
	/// shown only in SkillWaitTutorial.
	/// </summary>
	public GameObject goPowerBarBlocker;
	public GameObject goPowerBar2;
	public PowerBar powerBar;

	/// <summary>
	/// Taken from the same GameObject in Start. Update and the step methods read monsters, kills
	/// and the element icon from it, so Start must run before any of them.
	/// </summary>
	private BattleScene battleScene;
	private int tapCountBeforePowerBar;

	public void ButtonClick_PlaySound () 
	{
		SoundManager.Instance.PlayDialogueButtonSound();
	}

	public void ButtonClick_Next () 
	{
		NextProgress();
	}

	void Start () 
	{
		LoadSceneSounds();
		battleScene = GetComponent<BattleScene>();
		ShowProgress();
	}

	void Update ()
	{
		//Always keep Monster in healthy condition except for next attack
		if(TutorialManager.TutorialProgress < (int)TutorialState.Lose_Attack4)
		{
			// Only the second monster (index 1) is protected, and only while it is the one
			// fighting. For example, with MaxHp 200 the refill happens once CurrentHp drops below
			// 50, and it sets CurrentHp back to 200.
			BattleMonster myMonster = battleScene.GetMyMonsters()[1];
			if(!myMonster.IsDead && battleScene.GetMyMon() == myMonster && myMonster.CurrentHp < myMonster.MaxHp * 0.25f)
			{
				myMonster.CurrentHp = myMonster.MaxHp;
			}
		}

		// Only the steps where the player fights have a polling check here. Every other step waits
		// for something outside Update, such as ButtonClick_Next or a timed Invoke.
		switch ((TutorialState)TutorialManager.TutorialProgress)
		{
		case TutorialState.Attack1_PointArrow:
			UpdateTutorialSwap();
			break;
		case TutorialState.Attack2_PointArrow:
			UpdateTutorialNextOpp1();
			break;
		case TutorialState.NextOpp_Attack3:
			UpdateTutorialNextOpp2();
			break;
		case TutorialState.Lose_Attack4:
			UpdateTutorialLose();
			break;
		case TutorialState.Skill_Attack5:
			UpdateTutorialShowElement();
			break;
		case TutorialState.Win_Attack6:
			UpdateTutorialWin();
			break;
		}
	}

	private void UpdateTutorialSwap()
	{
		//If HP <= 50%
		if(battleScene.GetMyMon().CurrentHp / (float)battleScene.GetMyMon().MaxHp <= 0.5f)
		{
			NextProgress();
		}
	}

	private void UpdateTutorialNextOpp1()
	{
		// Kill counts come from battleScene and are compared as running totals. This step and the
		// element step need 1, NextOpp_Attack3 needs 2, and Win_Attack6 needs 3.
		if(battleScene.GetMonKilled() >= 1)
		{
			NextProgress();
		}
	}

	private void UpdateTutorialNextOpp2()
	{
		if(battleScene.GetMonKilled() >= 2)
		{
			NextProgress();
		}
	}

	private void UpdateTutorialLose()
	{
		// Counts the dead monsters across the whole array from GetMyMonsters. The step advances
		// once that count reaches ACTIVE_MONSTER_COUNT. This is possible at this point because the
		// HP refill in Update stops at Lose_Attack4.
		int deadCount = 0;
		foreach(BattleMonster battleMonster in battleScene.GetMyMonsters() )
		{
			if(battleMonster.IsDead)
			{
				deadCount++;
			}
		}

		//All Mons dead
		if(deadCount >= MonsterManager.ACTIVE_MONSTER_COUNT)
		{
			NextProgress();
		}
	}

	private void UpdateTutorialShowElement()
	{
		if(battleScene.GetMonKilled() >= 1)
		{
			NextProgress();
		}
	}

	private void UpdateTutorialWin()
	{
		if(battleScene.GetMonKilled() >= 3)
		{
			NextProgress();
		}
	}

	private void ShowProgress()
	{
		Debug.Log((TutorialState)TutorialManager.TutorialProgress);
		// A value with no case here, such as a step handled in another scene, leaves the overlay
		// as it is.
		switch ((TutorialState)TutorialManager.TutorialProgress)
		{
		case TutorialState.Begin_ShowOpponent:
			InitBattleTutorial();
			break;
		case TutorialState.Attack1_ShowMessage:
			ShowAttackMessage();
			break;
		case TutorialState.Attack1_PointArrow:
			AttackTutorial1();
			break;
		case TutorialState.Swap_ShowMessage:
			ShowSwapMessage();
			break;
		case TutorialState.Swap_ShowSwapper:
			ShowSwapTutorial();
			break;
		case TutorialState.Attack2_PointArrow:
			AttackTutorial2();
			break;
		case TutorialState.Skill_ShowMessage1:
			ShowPowerBar();
			break;
		case TutorialState.Skill_ShowMessage2:
			ShowPowerBar2();
			break;
		case TutorialState.Skill_ShowPowerBar:
			SkillTutorial();
			break;
		case TutorialState.Skill_WaitPowerBar:
			SkillWaitTutorial();
			break;
		case TutorialState.Attack3_ShowMessage:
			ShowAttackMessage2();
			break;
		case TutorialState.NextOpp_Attack3:
			AttackTutorial3();
			break;
		case TutorialState.Attack4_ShowMessage:
			ShowAttackMessage3();
			break;
		case TutorialState.Lose_Attack4:
			AttackTutorial4();
			break;
		case TutorialState.Lose_ShowMessage:
			ShowLostMessage();
			break;
		case TutorialState.Lose_HealDie:
			GoToMain();
			break;
		case TutorialState.Skill_Attack5:
			AttackTutorial5();
			break;
		case TutorialState.Win_ShowMessage1:
			ShowBattleMessage();
			break;
		case TutorialState.Win_ShowMessage2:
			ShowElementChart();
			break;
		case TutorialState.Win_Attack6:
			AttackTutorial6();
			break;
		case TutorialState.Win_ShowMessage3:
			ShowWinMessage();
			break;
		case TutorialState.Win_HealComplete:
			GoToMain();
			break;
		case TutorialState.Complete:
			HideTutorial();
			break;
		}
	}

	/// <summary>
	/// The TutorialProgress setter saves each new value, so the current step survives a scene
	/// reload, and ShowProgress then redraws the overlay for it. This method is called by the Next
	/// button, by the Update checks, and by name through Invoke in SkillWaitTutorial, so it must
	/// keep this exact name.
	/// </summary>
	private void NextProgress()
	{
		TutorialManager.TutorialProgress ++;
		ShowProgress();
	}

	/// <summary>
	/// Resets to a bare battle: time unpaused and every tutorial panel off. Step methods call this
	/// first and then enable their own panels. Enabling a panel before this call would be undone.
	/// </summary>
	private void HideTutorial()
	{
		PauseGame(false);
		goPauseButton.SetActive(false);
		goBlackScreen.SetActive(false);
		goTutorialDialog.SetActive(false);
		goMonPanel.SetActive(false);
		goEnemyPanel.SetActive(false);
		goAttackPanel.SetActive(false);
		goMyMons.SetActive(false);
		goElementChart.SetActive(false);
		goPowerBarBlocker.SetActive(false);
		goPowerBar.SetActive(false);
		goPowerBar2.SetActive(false);
		goSlot2.SetActive(false);
		goSlot3.SetActive(false);
	}

	private void PauseGame(bool value)
	{
		// A timeScale of 0 freezes scaled time, which stops the battle while a message is up; a
		// timeScale of 1 restores normal speed.
		Time.timeScale = value? 0 : 1;
	}

	private void InitBattleTutorial()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goMonPanel.SetActive(true);
		goEnemyPanel.SetActive(true);
		txtTutorialMessage.text = "Look out! It's the enemy!";

		//Show Opponent TappyMon
		var oppContainer = Instantiate(goOppContainer);
		// Each call makes a new copy of the opponent container. Passing false keeps the copy's
		// local layout, not its world position, when it is parented under the monster panel.
		oppContainer.transform.SetParent(goMonPanel.transform, false);
	}

	private void ShowAttackMessage()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goMonPanel.SetActive(true);
		goAttackPanel.SetActive(true);
		txtTutorialMessage.text = "Quickly tap on the enemy to attack!";
	}

	private void AttackTutorial1()
	{
		HideTutorial();
	}

	private void ShowSwapMessage()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		txtTutorialMessage.text = "Oh no..your Tappymon's HP is low! Quickly swap to the next one!";
	}

	private void ShowSwapTutorial()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goMyMons.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);

		// The slots receive copies of the live battle monsters, each initialised with the same
		// stats and current HP, together with each active monster's level. The monster arrays and
		// the slots are read by the same index i.
		Monster[] myActiveMons = MonsterManager.Instance.GetActiveMonsters();
		BattleMonster[] battleMonsters = battleScene.GetMyMonsters();
		for(int i = 0; i < MonsterManager.ACTIVE_MONSTER_COUNT; i++)
		{
			BattleMonster battleMonster = battleMonsters[i];
			GameObject monsterWorldObject = Instantiate(battleMonster.gameObject);
			var newBattleMonster = monsterWorldObject.GetComponent<BattleMonster>();
			newBattleMonster.Init(battleMonster.MaxHp, battleMonster.Attack, battleMonster.Defense, battleMonster.ElementType, battleMonster.Skill);
			newBattleMonster.CurrentHp = battleMonster.CurrentHp;
			battleSlots[i].Init(monsterWorldObject, myActiveMons[i].Level);
			battleSlots[i].Invalidate();
		}
		// Slot 0 is marked selected and scaled to 1.1 in x and y.
		battleSlots[0].SetSelected(true);
		battleSlots[0].transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
	}

	private void AttackTutorial2()
	{
		HideTutorial();
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		tapCountBeforePowerBar = battleScene.GetTapCount();
	}

	private void ShowPowerBar()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Remember, each Tappymon has a special ability!";
	}

	private void ShowPowerBar2()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Now, tap on the power bar!";
	}

	private void SkillTutorial()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goPowerBar2.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		powerBar.SetBar(100, battleScene.GetCurrentElementIcon(), 1, true);
	}

	private void SkillWaitTutorial()
	{
		HideTutorial();
		goPowerBarBlocker.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		// HideTutorial has just set timeScale to 1, and Invoke runs on scaled time, so the 0.5
		// second delay actually passes before the next step.
		Invoke("NextProgress", 0.5f);
	}

	private void ShowAttackMessage2()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Awesome! It's time to tap your way to victory!";
	}

	private void AttackTutorial3()
	{
		HideTutorial();
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
	}

	private void ShowAttackMessage3()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Good job! But, here comes the boss!";
	}

	private void AttackTutorial4()
	{
		HideTutorial();
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
	}

	private void ShowLostMessage()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Ouch!! But, don't give up yet. it's time to get stronger!";
	}

	/// <summary>
	/// Used by both Lose_HealDie and Win_HealComplete. It ends the battle overlay the same way each
	/// time: time resumes, and only the power bar and the extra slots stay visible.
	/// </summary>
	private void GoToMain()
	{
		HideTutorial();
		PauseGame(false);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
	}

	private void AttackTutorial5()
	{
		HideTutorial();
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
	}

	private void ShowBattleMessage()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "One last thing...";
	}

	private void ShowElementChart()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goElementChart.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Remember that all elements have a strength and a weakness. So check them out!";
	}

	private void AttackTutorial6()
	{
		HideTutorial();
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
	}

	private void ShowWinMessage()
	{
		HideTutorial();
		PauseGame(true);
		goBlackScreen.SetActive(true);
		goTutorialDialog.SetActive(true);
		goPowerBar.SetActive(true);
		goSlot2.SetActive(true);
		goSlot3.SetActive(true);
		txtTutorialMessage.text = "Ama....amazi....amazing! You defeated the boss!";
	}

	/// <summary>
	/// Registers the "General Button" clip with the sound manager when the scene starts.
	/// </summary>
	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
}
