/// <summary>
/// What a profile slot button in the shop does when pressed.
/// </summary>
public enum SlotButtonAction
{
	Create,
	Edit,
	Buy
}
