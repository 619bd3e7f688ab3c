// Stand-in for Google Analytics for Unity (GoogleAnalyticsV3): prints what it is asked to log.
using UnityEngine;

public class GoogleAnalyticsV3
{
	public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public void StartSession()
	{
		Debug.Log("Analytics: session started");
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics: screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
