/*
 * World-map part of the tutorial, driven by the shared TutorialManager.TutorialProgress. Steps 23
 * to 26 introduce the map, stamina and stage choice, and steps 83 and 84 prompt the second stage
 * choice. Start shows the current step, and the Next button advances it by one and redraws. Each
 * step first clears all overlays, then shows either a message over a black screen or a
 * stage-choice pointer.
 */
using UnityEngine;

using UnityEngine.UI;

public class TutorialWorldMap : MonoBehaviour
{
		public GameObject 	goMessage;
		public GameObject	goBlackScreen;
		public GameObject	goScreenBlocker;
		public Text 		txtMessage;
		
		public GameObject	goStaminaMessage;

		public GameObject	goChooseStageTutorial1;
		public GameObject	goChooseStageTutorial2;
		
		public void ButtonClick_PlaySound ()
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
				ShowProgress ();
		}
		
		void ShowProgress ()
		{
				Debug.Log ((TutorialState)TutorialManager.TutorialProgress);
				// Any other progress value leaves the overlays as they are.
				switch (TutorialManager.TutorialProgress) {
				case 23: 
						ShowIntroMessage ();
						break;
				case 24: 
						ShowStaminaMessage ();
						break;
				case 25: 
						ShowChooseStageMessage1 ();
						break;
				case 26: 
						ChooseStage1 ();
						break;	
				case 83:
						ShowChooseStageMessage2 ();
						break;
				case 84: 
						ChooseStage2 ();
						break;
				case (int)TutorialState.Complete: //hide all
						HideAll ();
						break;
				}	
		}
	
		void NextProgress ()
		{
				// Advancing from 26 gives 27 and from 84 gives 85, which this switch does not
				// handle, so the last shown overlay stays.
				TutorialManager.TutorialProgress ++;
				ShowProgress ();
		}
	
		void ShowMessage (string message)
		{
				goMessage.SetActive (true);
				// The blocker shown with each message stops taps from reaching the map behind it.
				goScreenBlocker.SetActive (true);
				txtMessage.text = message;
		}
	
		void HideAll ()
		{
				goMessage.SetActive (false);
				goBlackScreen.SetActive (false);
				goScreenBlocker.SetActive (false);
				goStaminaMessage.SetActive (false);
				goChooseStageTutorial1.SetActive (false);
				goChooseStageTutorial2.SetActive (false);
		}

		void ShowIntroMessage ()
		{
				HideAll ();
				// Message steps sit on the black screen. The stage-choice steps leave it off so
				// the map shows.
				goBlackScreen.SetActive (true);
				ShowMessage ("This is the world map.");
		}

		void ShowStaminaMessage ()
		{
				HideAll ();
				goBlackScreen.SetActive (true);
				goStaminaMessage.SetActive (true);
				ShowMessage ("Each stage costs one stamina per entry.");
		}

		void ShowChooseStageMessage1 ()
		{
				HideAll ();
				goBlackScreen.SetActive (true);
				ShowMessage ("But, no worries! Stamina regenerates after a while, so let's battle!");
		}

		void ChooseStage1 ()
		{
				HideAll ();
				goChooseStageTutorial1.SetActive (true);
		}

		void ShowChooseStageMessage2 ()
		{
				HideAll ();
				goBlackScreen.SetActive (true);
				ShowMessage ("Lets do it!");
		}

		void ChooseStage2 ()
		{
				HideAll ();
				goChooseStageTutorial2.SetActive (true);
		}

		void LoadSceneSounds ()
		{
				SoundManager.Instance.LoadAudioClipByName ("General Button");
		}
}
