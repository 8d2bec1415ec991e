using UnityEngine;

/// <summary>
/// The edition's local reminder scheduler, created by FrameworkSelector; this edition schedules no
/// reminders, so it only has to exist and initialise.
/// </summary>
public class NotificationScheduler : MonoBehaviour
{
	internal static NotificationScheduler Instance;

	public void Initialise()
	{
	}
}
