/// <summary>
/// What happens when a runner reaches a waypoint.
/// </summary>
public enum WaypointEvent
{
	NULL,
	NextWaypoint,
	LastWaypoint,
	JumpOverFence,
	ReturnToPrevious,
	WaitUntilAction
}
