// Stand-in for the ELAN local-notification plug-in: logs what is scheduled or cancelled.
using UnityEngine;

public static class ELANManager
{
    public static void SendNotification(string title, string message, long delaySeconds) =>
        Debug.Log("ELANManager.SendNotification in " + delaySeconds + " s: " + title + ": " + message);

    public static void CancelAllNotifications() => Debug.Log("ELANManager.CancelAllNotifications");
}
