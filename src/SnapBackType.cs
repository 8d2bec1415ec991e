/// <summary>
/// Where a draggable object goes when it is dropped outside a drop area.
/// </summary>
public enum SnapBackType
{
	SnapToOriginalPosition,
	SnapToLastValidPosition
}
