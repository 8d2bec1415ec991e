/// <summary>
/// Kind of shop item, a skin or a vehicle; INVALID_TYPE marks none.
/// </summary>
public enum ShopItemType
{
	INVALID_TYPE,
	Skin,
	Vehicle
}
