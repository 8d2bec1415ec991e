/*
 * Component tagging a vehicle with its character model and purchase data: soft currency price and
 * item, purchasable flag and in-app purchase ID.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class VehicleID: MonoBehaviour
{
	public int             softCurrencyPrice     = 0;
	public CharacterModels characterModel;
	public bool            isPurchasable;
	public IAPItem         IAPId                 = IAPItem.IAP_NO_ITEM;
	public SoftCurrencyItem softCurrencyItemID    = SoftCurrencyItem.INVALID_ITEM;
}
