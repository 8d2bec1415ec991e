/*
 * Unity component that tags a shop entry for a bunny skin decal or color with its purchase data:
 * whether it can be bought, an in-app purchase ID, and a soft currency item and price. Each ID
 * defaults to its none or invalid value until set in the scene.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class BunnyItemID: MonoBehaviour
{
	public bool             isPurchasable;
	public IAPItem          IAPId                 = IAPItem.IAP_NO_ITEM;
	public SoftCurrencyItem softCurrencyItemID    = SoftCurrencyItem.INVALID_ITEM;
	public int              softCurrencyPrice     = -1;
	
	public BunnyBodyDecals skinID = BunnyBodyDecals.INVALID_SKIN;        // decal ID
	public BunnyColor      colorID      = BunnyColor.INVALID_COLOR;      // Color Id
	public ShopItemType    itemType     = ShopItemType.INVALID_TYPE;     // either color decal or skin
}
