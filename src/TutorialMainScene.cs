/*
 * Runs the home-scene steps of the tutorial: welcome, feeding, swiping, waiting for a level-up,
 * evolving and the final reward. Like the other tutorial scenes, it reads and increments the
 * persisted TutorialManager.TutorialProgress and shows each step through ShowProgress. Message
 * steps wait for the Next button, polling steps are checked each frame in Update against
 * MainMonScene and activeMonPanel, and animation steps advance by themselves after a delay. Steps
 * also switch the panel's swipe and click input on or off, so the player can only do what the
 * current step asks. CompleteTutorial ends the run: it stores Complete, grants rewards and loads
 * the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMainScene : MonoBehaviour
{
	public GameObject goMessage;
	public Text txtMessage;
	public GameObject goScreenBlocker;
	public GameObject goScreenBlockerAlpha;
	public GameObject goSwipeTutorial;
	public ActiveMonPanel activeMonPanel;
	public GameObject goFeedTutorial;
	public GameObject goFoodTutorial;
	public GameObject goWaitingTutorial;
	public GameObject goWaitingExpTutorial;
	public GameObject goWorldMap1;
	public GameObject goEvolveTutorial1;
	public GameObject goEvolveDialog;
	public GameObject goEvolveTutorial2;
	public GameObject goEvolveTutorial3;
	public GameObject goEvolveTutorial4;
	public GameObject goGachapon1;
	public GameObject goNextButton;
	public GameObject goEvolveArrow;
	public GameObject goEvolveTutorial5;
	public GameObject goEvolveTutorial6;
	public GameObject goEvolveElementGroup;
	public GameObject goMonInventory1;
	public GameObject goTutorialReward;

	/// <summary>
	/// Taken from the same GameObject in Start. The Update checks and the evolve steps read the
	/// active monsters through it.
	/// </summary>
	private MainMonScene mainMonScene;

	public void ButtonClick_PlaySound () 
	{
		SoundManager.Instance.PlayDialogueButtonSound();
	}

	public void ButtonClick_Next () 
	{
		NextProgress();
	}

	/// <summary>
	/// Ticks the element toggle for TutorialManager.favouriteElement by choosing a child of
	/// goEvolveElementGroup by index: Fire 0, Air 1, Earth 2, Water 3. Any other value falls back
	/// to 0.
	/// </summary>
	public void ButtonClick_EvolveElement()
	{
		int elementIndex = 0;
		switch(TutorialManager.favouriteElement)
		{
		case Element.Fire: elementIndex = 0; break;
		case Element.Air:  elementIndex = 1; break;
		case Element.Earth:  elementIndex = 2; break;
		case Element.Water:  elementIndex = 3; break;
		}
		Transform elementSelection = goEvolveElementGroup.transform.GetChild(elementIndex);
		// Setting isOn on a Toggle raises its value-changed callback, just as a tap would.
		elementSelection.GetComponent<Toggle>().isOn= true;
	}

	void Start () 
	{
		//Incase this is loaded through a new game
		if(TutorialManager.TutorialProgress != (int)TutorialState.Complete && TutorialManager.TutorialProgress < (int)TutorialState.Begin_ShowMessage1)
		{
			// Complete is -1, which is below Begin_ShowMessage1, so it has to be excluded
			// explicitly. Any other stored value under 6, such as 0, restarts the tutorial at the
			// first message.
			TutorialManager.TutorialProgress = (int)TutorialState.Begin_ShowMessage1;
		}

		LoadSceneSounds();
		mainMonScene = GetComponent<MainMonScene>();
		ShowProgress();
	}

	void Update ()
	{
		// Each polled check calls NextProgress once its condition holds. NextProgress changes the
		// state at once, so the same check is not repeated in later frames.
		switch((TutorialState)TutorialManager.TutorialProgress)
		{
		case TutorialState.Feed_WaitPointerStay:
			UpdateFeedTutorial();
			break;
		case TutorialState.Swipe_WaitPointerSwipe:
			UpdateSwipeTutorial();
			break;
		case TutorialState.Waiting_ShowFeed:
			UpdateWaitingTutorial1();
			break;
		case TutorialState.Waiting_ExpBar:
			UpdateWaitingTutorial2();
			break;
		case TutorialState.Evolve_WaitPointerStay2:
			UpdateEvolveTutorial1();
			break;
		}
	}

	/// <summary>
	/// Reads the first active monster; feeding has to bring it to level 2 or higher.
	/// </summary>
	private void UpdateFeedTutorial()
	{
		//Lvl 2
		if(mainMonScene.GetActiveMons()[0].Level >= 2)
		{
			NextProgress();
		}
	}

	private void UpdateSwipeTutorial()
	{
		// Index 1 means the panel now shows the second monster, which is what the swipe step asks
		// for.
		if(activeMonPanel.currentIndex == 1)
		{
			NextProgress();
		}
	}

	private void UpdateWaitingTutorial1()
	{
		// CeilToInt makes any hunger above zero count. A value of 0.2 rounds up to 1 and advances,
		// while exactly 0 does not.
		if(Mathf.CeilToInt(mainMonScene.GetActiveMons()[1].Hunger) >= 1)
		{
			NextProgress();
		}
	}

	private void UpdateWaitingTutorial2()
	{
		// The same level-2 check as the feed step, but on the second monster, which the swipe step
		// selected.
		if(mainMonScene.GetActiveMons()[1].Level >= 2)
		{
			NextProgress();
		}
	}

	private void UpdateEvolveTutorial1()
	{
		// Advances as soon as the evolve dialog becomes active.
		if(goEvolveDialog.activeSelf)
		{
			NextProgress();
		}
	}

	/// <summary>
	/// The mirror of UpdateEvolveTutorial1: it advances once the evolve dialog is no longer active.
	/// </summary>
	private void UpdateEvolveTutorial2()
	{
		if(!goEvolveDialog.activeSelf)
		{
			NextProgress();
		}
	}

	private void ShowProgress()
	{
		Debug.Log((TutorialState)TutorialManager.TutorialProgress);
		switch((TutorialState)TutorialManager.TutorialProgress)
		{
		case TutorialState.Begin_ShowMessage1:
			ShowWelcomeMessage1();
			break;
		case TutorialState.Begin_ShowMessage2:
			ShowWelcomeMessage2();
			break;
		case TutorialState.Feed_ShowMessage1:
			ShowFeedMessage1();
			break;
		case TutorialState.Feed_WaitPointerStay:
			FeedTutorial();
			break;
		case TutorialState.Feed_ShowAnimation:
			ShowAnimation();
			break;
		case TutorialState.Feed_ShowMessage2:
			ShowFeedMessage2();
			break;
		case TutorialState.Feed_ShowMessage3:
			ShowFeedMessage3();
			break;
		case TutorialState.Swipe_ShowMessage:
			ShowSwipeMessage();
			break;
		case TutorialState.Swipe_WaitPointerSwipe:
			SwipeTutorial();
			break;
		case TutorialState.Waiting_ShowMessage1:
			ShowWaitingMessage1();
			break;
		case TutorialState.Waiting_ShowFeed:
			WaitingTutorial1();
			break;
		case TutorialState.Waiting_ExpBar:
			WaitingTutorial2();
			break;
		case TutorialState.Waiting_Exp:
			// ShowAnimation must run first, because its HideAll would turn the mask off.
			// MaskMonster then shows the mask again while the delayed advance is pending.
			ShowAnimation();
			MaskMonster();
			break;
		case TutorialState.Waiting_ShowMessage2:
			ShowWaitingMessage2();
			break;
		case TutorialState.Waiting_ShowMessage3:
			ShowWaitingMessage3();
			break;
		case TutorialState.Evolve_ShowMessage1:
			ShowWorldMapMessage();
			break;
		case TutorialState.Evolve_ShowWorldMap:
			ShowWorldMap1();
			break;
		case TutorialState.Evolve_Init:
			// The EXP gain happens at once, before the 0.8 second timer that ShowAnimation starts.
			InitEvolveMonster();
			ShowAnimation();
			break;
		case TutorialState.Evolve_ShowMessage2:
			ShowEvolve1();
			break;
		case TutorialState.Evolve_ShowMessage3:
			ShowEvolve2();
			break;
		case TutorialState.Evolve_ShowMessage4:
			ShowEvolve3();
			break;
		case TutorialState.Evolve_WaitPointerStay:
			EvolveTutorial1();
			break;
		case TutorialState.Evolve_ShowMessage5:
			ShowEvolve4();
			break;
		case TutorialState.Evolve_ShowGachapon:
			ShowGachapon();
			break;
		case TutorialState.Evolve_ShowMonInventory:
			ShowEvolve5();
			break;
		case TutorialState.Evolve_WaitPointerStay2:
			EvolveTutorial3();
			break;
		case TutorialState.Evolve_ShowMessage6:
			ShowEvolve6();
			break;
		case TutorialState.Evolve_WaitPointerStay3:
			EvolveTutorial4();
			break;
		case TutorialState.Evolve_WaitPointerStay4:
			EvolveTutorial5();
			break;
		case TutorialState.Evolve_ShowAnimation:
			ShowAnimation();
			break;
		case TutorialState.Evolve_ShowMessage7:
			ShowEvolve7();
			break;
		case TutorialState.Evolve_WaitPointerStay5:
			EvolveTutorial6();
			break;
		case TutorialState.Complete_ShowMessage1:
			ShowMonInventoryMessage();
			break;
		case TutorialState.Complete_ShowMonInventory:
			ShowMonInventory();
			break;
		case TutorialState.Complete_ShowMessage2:
			ShowEndMessage();
			break;
		case TutorialState.Complete_ShoMessage3:
			ShowRewardMessage();
			break;
		case TutorialState.Complete_RewardShow:
			ShowTutorialReward();
			break;
		case TutorialState.Complete:
			HideTutorial();
			break;
		}
	}

	/// <summary>
	/// Called by the Next button, by the Update checks, and through Invoke in ShowAnimation. Each
	/// call saves the new value through the TutorialProgress setter.
	/// </summary>
	private void NextProgress()
	{
		TutorialManager.TutorialProgress ++;
		ShowProgress();
	}

	private void HideTutorial()
	{
		HideAll();
	}

	private void ShowMessage(string message)
	{
		goMessage.SetActive(true);
		goScreenBlocker.SetActive(true);
		txtMessage.text = message;
	}

	/// <summary>
	/// Turns off every overlay this component controls except goEvolveDialog, goNextButton,
	/// goEvolveArrow and goEvolveElementGroup, which keep their current state.
	/// </summary>
	private void HideAll()
	{
		goMessage.SetActive(false);
		goScreenBlocker.SetActive(false);
		goScreenBlockerAlpha.SetActive(false);
		goSwipeTutorial.SetActive(false);
		goFeedTutorial.SetActive(false);
		goFoodTutorial.SetActive(false);
		goWaitingTutorial.SetActive(false);
		goWaitingExpTutorial.SetActive(false);
		goWorldMap1.SetActive(false);
		goEvolveTutorial1.SetActive(false);
		goEvolveTutorial2.SetActive(false);
		goEvolveTutorial3.SetActive(false);
		goEvolveTutorial4.SetActive(false);
		goEvolveTutorial5.SetActive(false);
		goEvolveTutorial6.SetActive(false);
		goTutorialReward.SetActive(false);
		goGachapon1.SetActive(false);
		goMonInventory1.SetActive(false);
	}

	private void ShowWelcomeMessage1()
	{
		// Starts the session clock that the reward step later compares against the current time.
		GooglePlayServiceController.Instance.StartTutorialSession();
		HideAll();
		ShowMessage("Welcome to the world of Tappymon, " + UserData.Instance.PlayerName + "!");
	}

	private void ShowWelcomeMessage2()
	{
		HideAll();
		ShowMessage("These are your Tappymons!");
	}

	private void ShowFeedMessage1()
	{
		HideAll();
		// Clicks are turned on so the player can tap the character. FeedTutorial then blocks
		// swiping, so the first monster stays selected until its level check passes.
		activeMonPanel.ClickEnabled = true;
		ShowMessage("Now, tap on this character!");
	}

	private void FeedTutorial()
	{
		HideAll();
		activeMonPanel.SwipeEnabled = false;
		goFeedTutorial.SetActive(true);
	}

	private void ShowFeedMessage2()
	{
		HideAll();
		ShowMessage("Look! Feeding fills the character's energy and gives them EXP to level up!");
	}

	private void ShowFeedMessage3()
	{
		HideAll();
		goFoodTutorial.SetActive(true);
		ShowMessage("But, requires food!");
	}

	private void ShowSwipeMessage()
	{
		HideAll();
		ShowMessage("Now, swipe to select your next Tappymon!");
	}

	private void SwipeTutorial()
	{
		HideAll();
		goSwipeTutorial.SetActive(true);
		// Swiping is on and clicking is off, so the only way forward is the swipe that
		// UpdateSwipeTutorial waits for.
		activeMonPanel.SwipeEnabled = true;
		activeMonPanel.ClickEnabled = false;
	}

	private void ShowWaitingMessage1()
	{
		HideAll();
		ShowMessage("Feed and wait to see something amazing happen!");
	}

	private void WaitingTutorial1()
	{
		HideAll();
		activeMonPanel.SwipeEnabled = false;
		activeMonPanel.ClickEnabled = true;
		goFeedTutorial.SetActive(true);
	}

	private void WaitingTutorial2()
	{
		HideAll();
		activeMonPanel.SwipeEnabled = false;
		activeMonPanel.ClickEnabled = false;
		MaskMonster();
		goWaitingExpTutorial.SetActive(true);
	}

	private void MaskMonster()
	{
		// Moves the mask to sibling index 2 before showing it. In a UI canvas, later siblings are
		// drawn over earlier ones, so this sets where the mask sits in that order.
		goWaitingTutorial.transform.SetSiblingIndex(2);
		goWaitingTutorial.SetActive(true);
	}

	private void ShowAnimation()
	{
		HideAll();
		activeMonPanel.SwipeEnabled = false;
		activeMonPanel.ClickEnabled = false;
		goScreenBlockerAlpha.SetActive(true);
		// Both input flags stay off during the 0.8 second pause. NextProgress is found by name, so
		// it must keep that name.
		Invoke("NextProgress", 0.8f);
	}

	private void ShowWaitingMessage2()
	{
		HideAll();
		ShowMessage("Awesome! Your Tappymon has leveled up!");
	}

	private void ShowWaitingMessage3()
	{
		HideAll();
		ShowMessage("Always fill your Tappymon's energy to gain EXP even when you're not around!");
	}

	private void ShowWorldMapMessage()
	{
		ShowMessage("C'mon, let's proceed to the world map!");
	}

	private void ShowWorldMap1()
	{
		HideAll();
		goWorldMap1.SetActive(true);
	}

	private void InitEvolveMonster()
	{
		HideAll();
		// Gives the second active monster a fixed amount of EXP and shows it in the panel, which
		// sets up the evolve steps that follow.
		mainMonScene.GetActiveMons()[1].IncreaseExp(3163);
		mainMonScene.activeMonPanel.SetCurrentIndex(1);
		activeMonPanel.SwipeEnabled = false;
		activeMonPanel.ClickEnabled = false;
	}

	private void ShowEvolve1()
	{
		HideAll();
		ShowMessage("....!!....!!....!!");
	}

	private void ShowEvolve2()
	{
		HideAll();
		ShowMessage("Look! Your Tappymon is ready to evolve!");
	}

	private void ShowEvolve3()
	{
		HideAll();
		ShowMessage("Tap to evolve!");
	}

	private void EvolveTutorial1()
	{
		HideAll();
		goEvolveTutorial1.SetActive(true);
	}

	private void ShowEvolve4()
	{
		HideAll();
		ShowMessage("Oops... you don't have the elements to evolve. Let's try your luck in the gachapon!");
	}

	private void ShowGachapon()
	{
		HideAll();
		goGachapon1.SetActive(true);
	}

	private void ShowEvolve5()
	{
		HideAll();
		// Selects index 1 again, the monster that gained EXP in InitEvolveMonster, before asking
		// the player to tap it.
		mainMonScene.activeMonPanel.SetCurrentIndex(1);
		activeMonPanel.SwipeEnabled = false;
		ShowMessage("Now, tap on this character!");
	}

	private void EvolveTutorial3()
	{
		HideAll();
		goEvolveTutorial3.SetActive(true);
	}

	private void ShowEvolve6()
	{
		HideAll();
		goScreenBlocker.SetActive(true);
		Vector2 arrowPosition = new Vector2();
		// The arrow's x positions run left to right in the same order as the toggle indices in
		// ButtonClick_EvolveElement, so the two mappings must change together. An unknown element
		// falls back to Fire's position.
		switch(TutorialManager.favouriteElement)
		{
		case Element.Fire: arrowPosition = new Vector2(-285f, 138f); break;
		case Element.Air:  arrowPosition = new Vector2(-96f, 138f); break;
		case Element.Earth:  arrowPosition = new Vector2(91f, 138f); break;
		case Element.Water:  arrowPosition = new Vector2(284, 138f); break;
		default: arrowPosition = new Vector2(-285f, 138f); break;
		}
		goEvolveArrow.GetComponent<RectTransform>().anchoredPosition = arrowPosition;
		ShowMessage("Select the element and evolve!");
	}

	private void EvolveTutorial4()
	{
		HideAll();
		Vector2 arrowPosition = new Vector2();
		// The same mapping as in ShowEvolve6, applied again before this step's overlay is shown.
		switch(TutorialManager.favouriteElement)
		{
		case Element.Fire: arrowPosition = new Vector2(-285f, 138f); break;
		case Element.Air:  arrowPosition = new Vector2(-96f, 138f); break;
		case Element.Earth:  arrowPosition = new Vector2(91f, 138f); break;
		case Element.Water:  arrowPosition = new Vector2(284, 138f); break;
		default: arrowPosition = new Vector2(-285f, 138f);break;
		}
		goEvolveArrow.GetComponent<RectTransform>().anchoredPosition = arrowPosition;
		goEvolveTutorial4.SetActive(true);
	}

	private void EvolveTutorial5()
	{
		HideAll();
		// Turns on the evolve dialog's confirm button for this step, reading the EvolveDialog
		// component from goEvolveDialog on each call.
		goEvolveDialog.GetComponent<EvolveDialog>().btnConfirm.interactable = true;
		goEvolveTutorial5.SetActive(true);
	}

	private void ShowEvolve7()
	{
		HideAll();
		activeMonPanel.SwipeEnabled = false;
		activeMonPanel.ClickEnabled = false;
		ShowMessage("Congratulations! Your Tappymon is stronger now!");
	}

	private void EvolveTutorial6()
	{
		HideAll();
		goEvolveTutorial6.SetActive(true);
	}

	private void ShowMonInventoryMessage()
	{
		HideAll();
		ShowMessage("Hold up! Let's proceed to the character page!");
	}

	private void ShowMonInventory()
	{
		HideAll();
		goMonInventory1.SetActive(true);
	}

	private void ShowEndMessage()
	{
		HideAll();
		ShowMessage("Awesome job back there!");
	}

	private void ShowRewardMessage()
	{
		HideAll();
		ShowMessage("That's all for now...! But, before I leave, here's is a little reward for you!");
	}

	private void ShowTutorialReward()
	{
		// Measures from the session started in ShowWelcomeMessage1 and is reported in whole units.
		var duration = GooglePlayServiceController.Instance.GetTimeDifference(System.DateTime.UtcNow, GooglePlayServiceController.TutorialSessionTime);
		GooglePlayServiceController.Instance.GATrackEvent("Duration", "Tutorial", "Tutorial Duration", (long)duration);
		print("Tutorial Duration: " + (long)duration);
		HideAll();
		goTutorialReward.SetActive(true);
	}

	public void CompleteTutorial()
	{
		HideAll();
		// Complete is saved, so Start will not restart the tutorial.
		// Each call grants the rewards again.
		TutorialManager.TutorialProgress = (int)TutorialState.Complete;
		UserData.Instance.Diamond += 5;
		UserData.Instance.Gold += 3000;
		UserData.Instance.Food += 30;
		// Stamina is set to its maximum instead of being increased.
		UserData.Instance.Stamina = UserData.Instance.MaxStamina;
		// The static target is set first, and then the loading scene is loaded by name.
		LoadingManager.loadSceneName = "MainMonScene";
		Application.LoadLevel("LoadingScene");
	}

	private void LoadSceneSounds()
	{
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}
}
