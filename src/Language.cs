/// <summary>
/// Attribute names in the localization XML files.
/// </summary>
public enum Language
{
	enUS
}
