/*
 * Base for statistics backends, which are components implementing event and screen logging.
 */
using UnityEngine;

public abstract class StatisticsProvider : MonoBehaviour
{
	public abstract void LogEvent(StatisticsAction action, StatisticsCategory category, string label, long value);
	public abstract void LogScreen(string screenName);
}
