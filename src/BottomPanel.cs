/*
 * Bottom navigation bar for the main scenes. Each ButtonClick_ handler logs how long the player
 * spent in the current scene to Google Analytics, plays the main button sound and loads its target
 * scene. Start loads the button clip and stops any button-click sound still playing from the
 * previous scene. GetInstance looks the panel up by its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomPanel : MonoBehaviour
{
		public static BottomPanel GetInstance ()
		{
				// GameObject.Find returns null when no active object has this name, and the
				// GetComponent call then throws.
				return GameObject.Find ("BottomPanel").GetComponent<BottomPanel> ();
		}
	
		void Start ()
		{
				LoadSceneSounds ();
				if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.ButtonClick)) {
						SoundManager.Instance.StopAudio (SoundManager.SoundChannel.ButtonClick);
				}
		}
		
		public void LogScreenTimeToGoogleAnalytics ()
		{
				string levelName = Application.loadedLevelName;
				// The elapsed time is measured from the controller's static session start, in
				// whatever unit GetTimeDifference returns.
				double timeDiff = GooglePlayServiceController.Instance.GetTimeDifference (System.DateTime.UtcNow, GooglePlayServiceController.StartSessionTime);
		
				// A zero or negative difference is only printed, so no analytics event is sent for
				// it.
				if (timeDiff <= 0) {
						print ("TimeDiff is negative: " + timeDiff);
						return;
				}
				// The long cast truncates the duration, so 12.9 is sent as 12.
				GooglePlayServiceController.Instance.GATrackEvent ("Duration", "Scene Duration", "Duration at " + levelName, (long)timeDiff);
				print ("Duration is :" + (long)timeDiff);
		}

		public void ButtonClick_Character ()
		{
				LogScreenTimeToGoogleAnalytics ();
				SoundManager.Instance.PlayMainButtonSound ();
				Application.LoadLevel ("MonsterInventory");
		}

		public void ButtonClick_Item ()
		{
				LogScreenTimeToGoogleAnalytics ();
				SoundManager.Instance.PlayMainButtonSound ();
				Application.LoadLevel ("ItemInventory");
		}

		public void ButtonClick_WorldMap ()
		{
				LogScreenTimeToGoogleAnalytics ();
				SoundManager.Instance.PlayMainButtonSound ();
				Application.LoadLevel ("WorldMap");
		}

		public void ButtonClick_Gachapon ()
		{
				LogScreenTimeToGoogleAnalytics ();
				SoundManager.Instance.PlayMainButtonSound ();
				Application.LoadLevel ("Gachapon");
		}

		public void ButtonClick_Home ()
		{
				LogScreenTimeToGoogleAnalytics ();
				SoundManager.Instance.PlayMainButtonSound ();
				Application.LoadLevel ("MainMonScene");
		}
	
		private void LoadSceneSounds ()
		{
				SoundManager.Instance.LoadAudioClipByName ("General Button");
		}
}
