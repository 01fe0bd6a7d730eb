/*
 * Providers are searched for again on every call, so an added or removed active provider takes
 * effect at once, and with none in the scene the event goes nowhere.
 */
using UnityEngine;

/// <summary>
/// Hands every event and screen on to each active StatisticsProvider.
/// </summary>
public static class StatisticsManager
{
    public static void LogEvent(StatisticsAction action, StatisticsCategory category, string label = null, long value = 0)
    {
        foreach (var provider in Object.FindObjectsOfType<StatisticsProvider>())
        {
            provider.LogEvent(action, category, label, value);
        }
    }

    public static void LogScreen(string screenName)
    {
        foreach (var provider in Object.FindObjectsOfType<StatisticsProvider>())
        {
            provider.LogScreen(screenName);
        }
    }
}
