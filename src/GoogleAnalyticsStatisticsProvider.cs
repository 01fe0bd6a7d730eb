/*
 * Sends statistics to a Google Analytics instance cloned from a prefab in Awake, and starts or
 * stops its session when the built player gains or loses focus.
 */
using UnityEngine;

public class GoogleAnalyticsStatisticsProvider : StatisticsProvider
{
	[SerializeField] GoogleAnalyticsV3 googleAnalyticPrefab;

	GoogleAnalyticsV3 googleAnalytic;

	void Awake()
	{
		googleAnalytic = Instantiate<GoogleAnalyticsV3>(googleAnalyticPrefab);
		googleAnalytic.transform.parent = this.transform;
	}
		
	public override void LogEvent(StatisticsAction action, StatisticsCategory category, string label, long value)
	{
		// Category is passed before action, the reverse of this method's own parameter order.
		googleAnalytic.LogEvent(category.ToString(), action.ToString(), label, value);
	}

	public override void LogScreen(string screenName)
	{
		googleAnalytic.LogScreen(screenName);
	}

	void OnApplicationFocus(bool focusStatus) 
	{
		if(Application.isPlaying && !Application.isEditor)
		{
			if(focusStatus)
			{
				googleAnalytic.StartSession();
			}
			else
			{
				googleAnalytic.StopSession();
			}
		}
	}
}
