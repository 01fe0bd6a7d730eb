// Stand-in for the Google Analytics plug-in and service: keeps and logs the hits it would send.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public List<string> hits = new List<string>();

    public void LogEvent(string category, string action, string label, long value)
    {
        Send("t=event&ec=" + category + "&ea=" + action + "&el=" + label + "&ev=" + value);
    }

    public void LogScreen(string screen)
    {
        Send("t=screenview&cd=" + screen);
    }

    public void StartSession()
    {
        Send("sc=start");
    }

    public void StopSession()
    {
        Send("sc=end");
    }

    private void Send(string hit)
    {
        hits.Add(hit);
        Debug.Log("GoogleAnalytics hit: " + hit);
    }
}
