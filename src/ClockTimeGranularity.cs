/// <summary>
/// Step of the random minutes in the clock game.
/// </summary>
public enum ClockTimeGranularity
{
	FiveMinutes,
	QuarterHour,
	HalfHour
}
