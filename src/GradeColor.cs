/// <summary>
/// Colour of a grade, from the poorest to the best.
/// </summary>
public enum GradeColor
{
	Red,
	Orange,
	Yellow,
	LightGreen,
	Green
}
