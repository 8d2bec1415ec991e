/// <summary>
/// Marks the local notification manager FrameworkSelector publishes on the Framework facade.
/// </summary>
public interface INotificationManager
{
}
