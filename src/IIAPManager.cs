/// <summary>
/// Marks the in-app purchase manager FrameworkSelector publishes on the Framework facade.
/// </summary>
public interface IIAPManager
{
}
