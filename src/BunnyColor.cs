/// <summary>
/// Selectable bunny colours; the first six are cast from 0..5, INVALID_COLOR marks no colour.
/// </summary>
public enum BunnyColor
{
	White,
	Yellow,
	Blue,
	Pink,
	Green,
	Black,
	INVALID_COLOR
}
