/*
 * Component that carries the purchase data for a shop buy button: the character model, whether it
 * costs soft currency, its in-app purchase and soft currency IDs, the price and the shop item
 * type. Each ID starts at its none or invalid value.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class BuyItemButton: MonoBehaviour
{
	public CharacterModels modelID;       // Character ID
	public bool            softCurrency         = false; 
	public IAPItem         IAPId                = IAPItem.IAP_NO_ITEM;
	public SoftCurrencyItem softCurrencyItemID    = SoftCurrencyItem.INVALID_ITEM;
	public int              softCurrencyPrice     = -1;
	public ShopItemType     shopItemType          = ShopItemType.INVALID_TYPE;

	// Value use for Skins only
	public BunnyBodyDecals skinID = BunnyBodyDecals.INVALID_SKIN;        // Skin ID
}
