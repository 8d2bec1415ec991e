/*
 * Component tagging a theme with its in-app purchase ID, which is none by default.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class ThemeID: MonoBehaviour
{
	public IAPItem IAPId = IAPItem.IAP_NO_ITEM;
}
