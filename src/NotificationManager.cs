using System;
using UnityEngine;



/// <summary>
/// Local notifications management.
/// </summary>
public class NotificationManager : MonoBehaviour, INotificationManager
{
    // Singleton instance
    internal static NotificationManager Instance;

    /// <summary>
    /// Multicast delegate; every registered scheduler runs when the app pauses.
    /// </summary>
    private Action onScheduleNotifications;

    /// <summary>
    /// Initializes the component. Clears notifications that are not cleared automatically.
    /// </summary>
    public void Initialise()
    {
        Debug.Log("NotificationManager.Initialise()");

        // Pending and delivered notifications are cleared at start so reminders only appear while
        // the app is not running.
        this.ClearAllNotifications();
    }

    /// <summary>
    /// Schedule notifications on pause, clear notifications on resume.
    /// </summary>
    /// <param name="p_pause">True if paused, false if returning to the game.</param>
    private void OnApplicationPause(bool p_pause)
    {
        // Reminders are scheduled on pause and all cleared on resume, so each pause rebuilds the
        // full set.
        if (p_pause)
        {
            Debug.Log("NotificationManager.OnApplicationPause() (Paused)");

            if (onScheduleNotifications != null)
            {
                onScheduleNotifications();
            }
        }
        else
        {
            Debug.Log("NotificationManager.OnApplicationPause() (Unpaused)");
            this.ClearAllNotifications();
        }
    }

    public void RegisterNotificationSchedulerCallback(Action p_callback)
    {
        onScheduleNotifications += p_callback;
    }

    public void UnregisterNotificationSchedulerCallback(Action p_callback)
    {
        onScheduleNotifications -= p_callback;
    }

    /// <summary>
    /// Schedule a new notification.
    /// </summary>
    /// <param name="p_time">Time the notification should be shown.</param>
    /// <param name="p_title">Notification title (Android)</param>
    /// <param name="p_body">Notification body (Android and iOS)</param>
    public void ScheduleNotification(DateTime p_time, string p_title, string p_body)
    {
        // The delay is measured from local time now; e.g. a time 90.7 s ahead gives 90 seconds,
        // since the cast truncates.
        TimeSpan span = p_time - DateTime.Now;
        // Negative delays are clamped to zero.
        long totalSecondsInFuture = Math.Max(0, (long)span.TotalSeconds);
        ELANManager.SendNotification(p_title, p_body, totalSecondsInFuture);
    }

    /// <summary>
    /// Clear all delivered and pending notifications.
    /// </summary>
    private void ClearAllNotifications()
    {
        // Clear scheduled notifications
        ELANManager.CancelAllNotifications();
    }
}
