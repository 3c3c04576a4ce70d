/*
 * Schedules one fixed local notification through the Android notification manager; unregistering
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// Notification handler.
/// </summary>
public class NotificationHandler : MonobehavourSingleton<NotificationHandler>
{	
	#region Fields
	#endregion
	
	#region MonoBehaviour methods
	#endregion
	
	#region Methods
	protected override void Init()
	{
	}

	public void RegisterNotification()
	{
		AndroidNotificationBuilder notify1 = new AndroidNotificationBuilder(1000, "Notification", "Here is local notification", 10 );
		AndroidNotificationManager.instance.ScheduleLocalNotification( notify1 );
	}

	/// <summary>
	/// Empty, so any scheduled notification stays pending.
	/// </summary>
	public void UnregisterNotification()
	{
	}
	#endregion
}
