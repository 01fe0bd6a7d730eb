/*
 * Schedules and cancels a local notification through the UTNotifications Manager for one Unity
 * component, using a title, text, delay and repeat interval set in the inspector. Focus changes
 * drive it: regaining focus cancels the pending notification under this object's id, and losing
 * focus calls Check, the hook from which Push can schedule one. Push cancels first, so
 * rescheduling replaces the notification instead of adding another.
 */
using UnityEngine;

using UTNotifications;

using System;

public class INotification : MonoBehaviour 
{
	[SerializeField] string title;
	[SerializeField, TextArea(3, 10)] string text;
	[SerializeField] float daysBeforeNotification;
	[SerializeField] float daysIntervalRepeat = 0.0f; // if <= 0 => denied repeat
	[SerializeField] string notificationsProfileName;
	/// <summary>
	/// The id comes from the GameObject name, so components on identically named objects share one
	/// notification slot.
	/// </summary>
	protected int Id { get { return name.GetHashCode(); } }
	protected virtual string Title { get { return string.IsNullOrEmpty(title) ? Application.productName : title; } }
	protected virtual string Text { get { return text; } }
	protected virtual string NotificationsProfileName { get { return string.IsNullOrEmpty(notificationsProfileName) ? null : notificationsProfileName; } }
	/// <summary>
	/// The Manager is initialized only on the first access; later accesses reuse the cached
	/// instance.
	/// </summary>
	protected Manager utManager { get { if (_manager == null) { _manager = Manager.Instance; _manager.Initialize(false, 0, false); Debug.Log("UTNotifications initialize!"); } return _manager; } }
	
	Manager _manager;

	protected virtual void Cancel()
	{
		utManager.CancelNotification(Id);

		Debug.Log("UTNotifications CancelNotification " + Id);
	}

	protected virtual void Push(int triggerInSeconds, int intervalSeconds = 0)
	{
		// Example: a 30 second trigger with daysBeforeNotification 0.5 becomes 30 + 43200 = 43230
		// seconds.
		triggerInSeconds += (int)TimeSpan.FromDays(daysBeforeNotification).TotalSeconds;
		intervalSeconds += (int)TimeSpan.FromDays(daysIntervalRepeat).TotalSeconds;

		Cancel();
		if (intervalSeconds <= 0)
		{
			utManager.ScheduleNotification(triggerInSeconds, Title, Text, Id, null, NotificationsProfileName);
			Debug.Log(string.Format("UTNotifications ScheduleNotification({0}, {1}, {2}, {3}, {4}, {5}) ", triggerInSeconds, Title, Text, Id, null, NotificationsProfileName));
		}
		else
		{
			utManager.ScheduleNotificationRepeating(triggerInSeconds, intervalSeconds, Title, Text, Id, null, NotificationsProfileName);
			Debug.Log(string.Format("UTNotifications ScheduleNotificationRepeating({0}, {1}, {2}, {3}, {4}, {5}, {6}) ", triggerInSeconds, intervalSeconds, Title, Text, Id, null, NotificationsProfileName));
		}
	}

	/// <summary>
	/// Empty here, so losing focus schedules nothing unless a derived class overrides this.
	/// </summary>
	protected virtual void Check()
	{

	}

	protected virtual void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			Cancel();
		}
		else
		{
			Check();
		}
	}
}
