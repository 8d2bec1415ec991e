/// <summary>
/// Which set of managers FrameworkSelector.InitFramework creates.
/// </summary>
public enum FrameworkType
{
	FrameworkKnowledge,
	FrameworkBMR2,
	FrameworkABC,
	FrameworkCareMe
}
