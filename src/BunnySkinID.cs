/*
 * Tags a skin button with its skin and IAP item, set by InitialiseSkins.
 */
using UnityEngine;

public class BunnySkinID : MonoBehaviour
{
    public BunnyBodyDecals skinID = BunnyBodyDecals.INVALID_SKIN;
    public IAPItem IAPID = IAPItem.IAP_NO_ITEM;
}
