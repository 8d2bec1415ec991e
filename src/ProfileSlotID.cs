/*
 * Component tagging a profile slot button with a player ID, the action it performs and an in-app
 * purchase ID.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class ProfileSlotID: MonoBehaviour
{
	public int             playerId;
	public SlotButtonAction action;
	public IAPItem         IAPId                = IAPItem.IAP_NO_ITEM;
}
