/// <summary>
/// What a draggable time field holds.
/// </summary>
public enum DraggableTimeFieldType
{
	Hours,
	Minutes
}
