// Stand-in for GoogleAnalyticsV4: each call prints its event through Debug.Log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Seconds after which a resumed app counts as a new session.</summary>
	public int sessionTimeout = 1800;

	public void StartSession()
	{
		Debug.Log("[Analytics] StartSession");
	}

	public void StopSession()
	{
		Debug.Log("[Analytics] StopSession");
	}

	public void LogScreen(string title)
	{
		Debug.Log("[Analytics] Screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("[Analytics] Event " + eventCategory + " / " + eventAction + " / " + eventLabel + " = " + value);
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Debug.Log("[Analytics] Timing " + timingCategory + " / " + timingName + " / " + timingLabel + " = " + timingInterval);
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
	{
		Debug.Log("[Analytics] Transaction " + transID + " / " + affiliation + " " + revenue + " " + currencyCode + " (tax " + tax + ", shipping " + shipping + ")");
	}
}
