/// <summary>
/// Bunny animation clips; the lowercased name is the clip name.
/// </summary>
public enum BunnyAnimations
{
	NULL,
	Hop,
	Jump,
	Leap,
	Fence,
	FailRun,
	Win00,
	Lose00
}
