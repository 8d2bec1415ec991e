/// <summary>
/// A/B test group; the stored numbers 0 and 1 are its values.
/// </summary>
public enum ABGrouping
{
	GroupA,
	GroupB
}
