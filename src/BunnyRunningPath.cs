/// <summary>
/// Lane a runner follows between the waypoints.
/// </summary>
public enum BunnyRunningPath
{
	Left,
	CenterLeft,
	Center,
	CenterRight,
	Right
}
