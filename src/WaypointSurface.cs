/// <summary>
/// Ground under a waypoint, for the step sounds.
/// </summary>
public enum WaypointSurface
{
	RoadSurface,
	SnowSurface,
	WaterSurface,
	WoodSurface
}
