/// <summary>
/// Wonder Book badges, numbered from 0 (badge number minus one); no badge is named in the code.
/// </summary>
public enum Badge
{
}
