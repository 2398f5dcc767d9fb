/*
 * Wraps Google Play Games sign-in and achievements, plus a GoogleAnalyticsV4 component, behind a
 * lazily created singleton. Instance spawns the prefab from Resources and keeps it across scene
 * loads. Its Awake starts an analytics session and activates Play Games as the Social backend.
 * Session times are kept in static fields and PlayerPrefs. On quit, the session length is sent as
 * an event, the end time is saved and the analytics session is stopped.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePlayServiceController : MonoBehaviour 
{
	public static string GooglePlayServiceControllerPath = "GooglePlayGames/~GooglePlayServiceController";
	public static GooglePlayServiceController Instance
	{
		get
		{
			if(instance == null)
			{
				// Spawns the prefab only when no instance is cached, and the prefab must carry
				// this component or the lookup below returns null.
				GameObject myobj = GameObject.Instantiate(Resources.Load<GameObject>(GooglePlayServiceControllerPath));
				myobj.name = "~~GooglePlayServiceController";
				instance = myobj.GetComponent<GooglePlayServiceController>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	private static GooglePlayServiceController instance;

	public GoogleAnalyticsV4 googleAnalytics;
	/// <summary>
	/// Static, so every instance shares these times and they outlive scene loads. Times not yet set
	/// hold DateTime.MinValue.
	/// </summary>
	private static DateTime tutorialSessionTime, startSessionTime, firstTimeDateTime, endSessionTime, lastCheckPointTime;

	public static DateTime TutorialSessionTime { get { return tutorialSessionTime; } }
	public static DateTime StartSessionTime { get { return startSessionTime; } }

	public static DateTime LastCheckPointTime
	{
		get
		{
			return lastCheckPointTime;
		}

		set
		{
			lastCheckPointTime = value;
		}
	}


	void OnEnable ()
	{
		print("GA enabled");
	}

	void OnDisable ()
	{
		print("GA is disabled");
	} 

	public void Awake () 
	{
		print("Creating GPG obj");
		googleAnalytics.StartSession();

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

	}

	void Start () 
	{
	}

	public void UnlockAchievement(string achievementID)
	{
		if(Social.localUser.authenticated)
		{
			// Reports 100 percent progress, which unlocks the achievement. Nothing is sent while
			// the user is signed out.
			Social.ReportProgress(achievementID, 100.0f, (bool success) => {
				if(success)
				{
					Debug.Log("Achievement Updated");
				}
				else
				{
					Debug.Log("Fail to update Achievement");
				}
			});
		}
	}

	public void Login(Action callback = null)
	{
		// The callback runs after success and after failure alike, so callers continue either way.
		Social.localUser.Authenticate((bool response)=>{
			if(response)
			{
				Debug.Log("Login Success : " + response);
				if(callback != null)
				{
					callback();
				}
			}
			else
			{
				Debug.Log("Login Failed : " + response);
				if(callback != null)
				{
					callback();
				}
			}
		});
	}

	public void GetAchievementUI () 
	{
		Social.ShowAchievementsUI();
	}

	public void StartTutorialSession ()
	{
		tutorialSessionTime = DateTime.UtcNow;
		print ("Tutorial session started");
	}

	public void StartSession ()
	{
		startSessionTime = DateTime.UtcNow;
		print ("Session assigned");
	}

	public void SetFirstTimeDateTime () 
	{
		firstTimeDateTime = DateTime.UtcNow;
		// Only the first recorded time is saved. Later calls update the field but leave the stored
		// key alone.
		if (!PlayerPrefs.HasKey ("FirstTimeDateTime"))
		{
			// Stored as ToBinary text so that DateTime.FromBinary can restore the exact value,
			// including its Kind.
			long temp = firstTimeDateTime.ToBinary ();
			PlayerPrefs.SetString ("FirstTimeDateTime", temp.ToString ());
			print ("FirstTimeDateTime is: " + temp.ToString ());
		}
	}

	public void RecordEndSessionTime ()
	{
		endSessionTime = DateTime.UtcNow;
		long temp = endSessionTime.ToBinary ();
		PlayerPrefs.SetString ("LastPlayedTime", temp.ToString ());
	}

	public double GetTimeDifference_NowAndFirstStarted ()
	{
		// Expects the key written by SetFirstTimeDateTime, and Convert.ToInt64 throws when the
		// stored text is not a number.
		long temp = Convert.ToInt64 (PlayerPrefs.GetString ("FirstTimeDateTime"));
		DateTime oldDate = DateTime.FromBinary (temp);
		double timediff = GetTimeDifference (DateTime.UtcNow, oldDate);
		print ("Time Difference from first started till now: " + timediff);
		return timediff;
	}

	public double GetSessionTimeDifference_StartAndEnd ()
	{
		// If StartSession was never called, startSessionTime is MinValue and the result spans from
		// year 1.
		double sessiondiff = GetTimeDifference (DateTime.UtcNow, startSessionTime);
		print ("Time Session Difference till now is : " + sessiondiff);
		return sessiondiff;
	}

	public double GetTimeDifference (DateTime now, DateTime past)
	{
		// Positive when now is later: two times 90 seconds apart give 90.0.
		return now.Subtract (past).TotalSeconds;
	}

	public void GALogTime (string category, long time, string timeName, string timeLabel)
	{
		print ("Ga Log Time Function: Time is : " + time);
		googleAnalytics.LogTiming (category, time, timeName, timeLabel);
	}

	public void GATrackScreen (string screenName)
	{
		googleAnalytics.LogScreen (screenName);
	}

	public void GATrackEvent (string category, string action, string label, long value)
	{
		googleAnalytics.LogEvent (category, action, label, value);
	}

	public void GATrackPurchase (string IAP_item_id, string affiliation, double revenue, double tax, double shipping, string currencyCode)
	{
		googleAnalytics.LogTransaction (IAP_item_id, affiliation, revenue, tax, shipping, currencyCode);
	}

	void SendAnalyticsOnQuit ()
	{
		print ("Game Closed. Logging overall time");
		double accumulatedTime = GetTimeDifference_NowAndFirstStarted ();
		double sessionTime = GetTimeDifference(DateTime.UtcNow, startSessionTime);
		print ("Total Accumulated time:" + accumulatedTime); 
		print ("Total Session time: " + sessionTime);
		// The session length is cut to whole seconds for the event value, so 125.8 becomes 125. It
		// is logged before the analytics session is stopped below.
		GATrackEvent ("Duration", "Total duration played", "total game duration", (long)sessionTime);
		RecordEndSessionTime (); 
		googleAnalytics.StopSession ();

	}

	void  OnApplicationPause (bool paused)
	{
		if(paused)
		{
			// Stamps the pause time, and on resume the gap is compared with
			// googleAnalytics.sessionTimeout.
			lastCheckPointTime = DateTime.UtcNow;
		}
		else
		{
			print ("Game resumed");
			// MinValue means no pause was recorded, so the first resume is skipped.
			if(lastCheckPointTime != DateTime.MinValue)
			{
				double TimeDifferenceFromPausedTillReturn = GetTimeDifference (DateTime.UtcNow, lastCheckPointTime);
				print ("TimeDif: " + TimeDifferenceFromPausedTillReturn);
				// Both branches only print, and no analytics call is made here.
				if(TimeDifferenceFromPausedTillReturn > googleAnalytics.sessionTimeout)
				{
					print ("Game resumes after session timeout, send checkpoint time");
				}
				else
				{
					print ("Game resumes before session timeout. Dont trigger GA");
				}
			}
		}
	}

	void OnApplicationQuit ()
	{
		SendAnalyticsOnQuit ();
	}
}
