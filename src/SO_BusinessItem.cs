/*
 * Asset holding an item's type and price tier, identified by its asset name.
 */
using UnityEngine;

public class SO_BusinessItem : ScriptableObject 
{
	public IAPManager.IAPItemType businessSOType;
	public PriceTiers businessSOPrice;

    /// <summary>
    /// IAPManager loads these from "BusinessItems/" by short id, so the asset name must match that
    /// id.
    /// </summary>
    public IAPItem businessSOIdentifier
    {
        get { return (IAPItem)(name); }
    }
}
