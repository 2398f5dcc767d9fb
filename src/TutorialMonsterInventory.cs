/*
 * Runs the monster-inventory part of the tutorial as a step machine keyed on the shared
 * TutorialManager.TutorialProgress, steps 66 to 82 plus Complete. ShowProgress shows the overlay
 * for the current step, and NextProgress advances the counter and redraws. NextProgress is called
 * from the Next button, from a timed Invoke or from Update when a watched condition is met. Update
 * polls two steps: the drag-to-party step, which loops a hand animation until container 1's
 * monster becomes the first active monster, and the first equip step, which waits for the info
 * page to open.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMonsterInventory : MonoBehaviour
{
		/// <summary>
		/// Given at the first equip step only if the player has none.
		/// </summary>
		public ItemType			tutorialItem;

		public GameObject		goMessage;
		public Text				txtMessage;
		public GameObject		goScreenBlocker;

		public GameObject		goWaitEquip;
		public GameObject		goPartyTutorial;
		public GameObject		goEquipTutorial1;
		public GameObject		goEquipTutorial2;
		public GameObject		goEquipTutorial3;
		public GameObject		goEquipTutorial4;
		public GameObject		goEquipTutorial5;
		
		public GameObject		goWorldMap;
		
		public RectTransform	goHandTutorial; //hand pic
		/// <summary>
		/// Captured at the party step and used as the start of each hand animation loop.
		/// </summary>
		public Vector3 			handOriginalPos;
		
		public RectTransform	goPartyTutorial_Hold;
		public RectTransform	goPartyTutorial_Release;
		/// <summary>
		/// Computed once from the hold and release markers, so the hand always moves by this
		/// displacement.
		/// </summary>
		private Vector3			holdToReleaseOffset; //distance between hold and release
		
		/// <summary>
		/// Fetched from the same GameObject in Start, so both components must sit on one object.
		/// </summary>
		private MonsterInventoryManager 	monsterInventoryManager;
		
		public void ButtonClick_PlaySound()
		{
				SoundManager.Instance.PlayDialogueButtonSound ();
		}
		
		public void ButtonClick_Next ()
		{
				NextProgress ();
		}
		
		void Start ()
		{
				LoadSceneSounds ();
				monsterInventoryManager = GetComponent<MonsterInventoryManager> ();
				ShowProgress ();
		}

		void Update ()
		{
				// Only steps that wait on a player action are polled. Message steps advance
				// through ButtonClick_Next.
				switch (TutorialManager.TutorialProgress) {
				case 68: //  drag to party
						UpdatePartyTutorial ();
						break;
				case 72: 
						UpdateEquipTutorial1 ();
						break;
				}
		}

		void UpdatePartyTutorial ()
		{
				// The hold and release hand pictures swap while container 1 is being dragged.
				if (monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().GetIsDrag ()) {
						//change hand pos to release
						goPartyTutorial_Hold.gameObject.SetActive (false);
						goPartyTutorial_Release.gameObject.SetActive (true);
				} else {
						//change hand pos to hold
						goPartyTutorial_Hold.gameObject.SetActive (true);
						goPartyTutorial_Release.gameObject.SetActive (false);
				}
				
				// Advances once the first active monster is container 1's monster. Progress then
				// becomes 69, so this check stops running.
				if (MonsterManager.Instance.GetActiveMonsters () [0] == monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().GetMonster ()) {
						NextProgress ();
				}
		}

		void UpdateEquipTutorial1 ()
		{
				if (monsterInventoryManager.GetIsShowInfo()) {
						//tapped on tutorial slot
						NextProgress ();
				}
		}

		void ShowProgress ()
		{
				// Logs the step as its TutorialState name.
				Debug.Log ((TutorialState)TutorialManager.TutorialProgress);
				switch (TutorialManager.TutorialProgress) {
				case 66:
						ShowPartyMessage1 ();
						break;
				case 67: 
						ShowPartyMessage2 ();
						break;
				case 68: //  drag to party
						PartyTutorial ();
						break;
				case 69: 
						ShowPartyMessage3 ();
						break;
				case 70:
						ShowButMessage ();
						break;
				case 71: 
						ShowEquipMessage1 ();
						break;
				case 72:
						EquipTutorial1 ();
						break;
				case 73:
						WaitEquip ();
						break;
				case 74: 
						ShowEquipMessage2 ();
						break;
				case 75:
						EquipTutorial2 ();
						break;
				case 76: 
						ShowEquipMessage3 ();
						break;
				case 77: 
						ShowEquipMessage4 ();
						break;
				case 78:
						EquipTutorial3 ();
						break;
				case 79:
						EquipTutorial4 ();
						break;
				case 80:
						EquipTutorial5 ();
						break;
				case 81:
						ShowWorldMapMessage ();
						break;
				case 82: //go to world map
						GoToWorldMap ();
						break;
				// Progress values not listed here leave the overlays unchanged.
				case (int)TutorialState.Complete: //hide all
						HideAll ();
						break;
				}
		}

		void NextProgress ()
		{
				// Steps advance by one, so a number with no case shows nothing new.
				TutorialManager.TutorialProgress ++;
				ShowProgress ();
		}

		void ShowMessage (string message)
		{
				goMessage.SetActive (true);
				// Message steps also enable the screen blocker, so only the dialog's own buttons
				// respond.
				goScreenBlocker.SetActive (true);
				txtMessage.text = message;
		}

		void HideAll ()
		{
				goMessage.SetActive (false);
				goScreenBlocker.SetActive (false);
				goWaitEquip.SetActive (false);
				goPartyTutorial.SetActive (false);
				goEquipTutorial1.SetActive (false);
				goEquipTutorial2.SetActive (false);
				goEquipTutorial3.SetActive (false);
				goEquipTutorial4.SetActive (false);
				goEquipTutorial5.SetActive (false);
				goWorldMap.SetActive (false);
		}

		void ShowPartyMessage1 ()
		{
				// Each step begins with HideAll so only its own overlay is visible.
				HideAll ();
				ShowMessage ("Welcome! Here, you can assign your Tappymons battle positions!");

		}

		void ShowPartyMessage2 ()
		{
				HideAll ();
				ShowMessage ("Now, drag this character to the first slot!");
		}

		void PartyTutorial ()
		{
				HideAll ();
				goPartyTutorial.SetActive (true);
				// During the party step container 1 can be dragged but not tapped. EquipTutorial1
				// reverses both settings.
				monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().SetDragEnable (true);
				monsterInventoryManager.GetContainerByNumber (1).GetComponent<Button> ().interactable = false;
				handOriginalPos = goHandTutorial.position;
				holdToReleaseOffset = goPartyTutorial_Release.position - goPartyTutorial_Hold.position;
				// PlayHandAnimation and HandAnimationComplete call each other, so the hand
				// repeats.
				PlayHandAnimation ();
		}
	
		void PlayHandAnimation ()
		{
				Vector3 tempPos = handOriginalPos + holdToReleaseOffset;
				goHandTutorial.position = handOriginalPos;
			    // Each cycle resets to the start, waits 0.5 s and moves for 1 s. With the 0.5 s
			    // Invoke gap, one loop takes about 2 s.
			    LeanTween.move (goHandTutorial.gameObject, tempPos, 1f).setOnComplete (HandAnimationComplete).setDelay (0.5f).setEase (LeanTweenType.easeInOutCirc);
		}

		void HandAnimationComplete ()
		{
				Invoke ("PlayHandAnimation", 0.5f);
		}

		void ShowPartyMessage3 ()
		{
				HideAll ();
				ShowMessage ("Well done! Now, this character will be the first to battle!");
		}

		void ShowButMessage ()
		{
				HideAll ();
				ShowMessage ("But...");
		}

		void ShowEquipMessage1 ()
		{
				HideAll ();
				ShowMessage ("Now, let's learn about equipping items!"); //EQUIP TUTORIAL
		}

		void EquipTutorial1 ()
		{
				HideAll ();
				goEquipTutorial1.SetActive (true);
				monsterInventoryManager.GetContainerByNumber (1).GetComponent<MonsterContainer> ().SetDragEnable (false);
				monsterInventoryManager.GetContainerByNumber (1).GetComponent<Button> ().interactable = true;
				
				// The item is given only when ItemManager has none, so re-entering this step does
				// not stack copies.
				if (ItemManager.GetItem (tutorialItem) == null) { // give tutorial item
						ItemManager.AddItem (tutorialItem, 1);
				}
			
		}
		
		void WaitEquip ()
		{
				HideAll ();
				goWaitEquip.SetActive (true);
				// Step 73 moves on to 74 by itself after half a second.
				Invoke ("NextProgress", 0.5f);
		}

		void ShowEquipMessage2 ()
		{
				HideAll ();
				ShowMessage ("This is your Tappymon's information page, but first, let's tap on this!");
		}

		void EquipTutorial2 ()
		{
				HideAll ();
				goEquipTutorial2.SetActive (true);
		}

		void ShowEquipMessage3 ()
		{
				HideAll ();
				ShowMessage ("Wow! There's an artifact!");
		}

		void ShowEquipMessage4 ()
		{
				HideAll ();
				ShowMessage ("Let's equip it!");
		}

		void EquipTutorial3 ()
		{
				HideAll ();
				goEquipTutorial3.SetActive (true);
		}

		void EquipTutorial4 ()
		{
				HideAll ();
				goEquipTutorial4.SetActive (true);
		}
		
		void EquipTutorial5 ()
		{
				HideAll ();
				goEquipTutorial5.SetActive (true);
		}

		void ShowWorldMapMessage ()
		{
				HideAll ();
				ShowMessage ("Awesome! Now you are ready for battle!");
		}

		void GoToWorldMap ()
		{
				HideAll ();
				// No NextProgress is called here, so the counter stays at 82 until something else
				// moves it.
				goWorldMap.SetActive (true);
		}

		void LoadSceneSounds ()
		{
				SoundManager.Instance.LoadAudioClipByName ("General Button");
		}
}
