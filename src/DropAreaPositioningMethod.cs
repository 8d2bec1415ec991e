/// <summary>
/// How a drop area places an object snapped to it.
/// </summary>
public enum DropAreaPositioningMethod
{
	None,
	Center
}
