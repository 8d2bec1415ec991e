/// <summary>
/// Kind of waypoint; NULL marks one left unset, Normal an ordinary point of the track.
/// </summary>
public enum WaypointState
{
	NULL,
	Normal,
	Fence
}
