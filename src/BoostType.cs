/// <summary>
/// Kinds of speed boost; the name is that of the SO_Boost asset.
/// </summary>
public enum BoostType
{
	Boost_Carrot
}
