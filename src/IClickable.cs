/// <summary>
/// A 2D object that ClickEventDispatcher notifies when it is tapped.
/// </summary>
public interface IClickable
{
	void OnClick();
}
