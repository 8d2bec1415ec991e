using UnityEngine;

/// <summary>
/// Skin picker that hides the lock icon and carrot price once a skin is owned or was never for
/// sale, and blocks selection of unbought soft-currency skins.
/// </summary>
public class BMR2_BunnyCreateSkinMenu : BunnyCreateSkinMenu
{
	#region overriding base methods
	public override void Initialise() {
		base.Initialise();	
		// Runs after base initialisation so the grid of BunnySkinID children exists before lock
		// states are read.
		UpdateLockedSkins();
	}
	
	public override void OnSkinClicked(GameObject sender) {
		bool isPurchased;
		bool isPurchasable;
		SoftCurrencyItem softCurrencyItemID;
		
		// Get skin
		BunnyBodyDecals skin = sender.GetComponent<BunnySkinID>().skinID;
		GetPurchaseInfo(skin, out isPurchased, out isPurchasable, out softCurrencyItemID);

        // Soft currency items which are not purchased should not be able to be selected
		if (isPurchasable == false || isPurchased == true)
		{
            // In all other cases call the base method to handle the skin selection
			base.OnSkinClicked(sender);
		}
		else
		{
            // Just play a sound effect to signal that this skin is unclickable
            Framework.SoundManager.Play("AccessoryChange");
		}
	}
	
	#endregion

    #region private methods
    /// <summary>
    /// Updates the status of all skins based on whether they are locked (not available) or not
    /// </summary>
	private void UpdateLockedSkins() {

        // Update all skin items locked status
        BunnySkinID[] skins = this.bunnySkinsGrid.GetComponentsInChildren<BunnySkinID>();
		foreach (BunnySkinID skin in skins) {

			bool isPurchased;
			bool isPurchasable;
			SoftCurrencyItem softCurrencyItemID;
			GetPurchaseInfo(skin.skinID, out isPurchased, out isPurchasable, out softCurrencyItemID);
			
            // Toggle locked state of skin
			NGUITools.SetActive (skin.transform.FindChild("LockIcon").gameObject, (isPurchasable == true && isPurchased == false));

			// Soft currency bought item
            SO_SoftCurrencySkinPrices priceSO = Resources.Load("GAME_SkinSoftCurrencyPrice/" + skin.skinID.ToString()) as SO_SoftCurrencySkinPrices;
			// The price block needs a soft currency item, an unbought purchasable skin and a price
			// asset named after the skin; if the asset is missing the price block stays hidden
			// even though the lock icon shows.
			bool unlockDisplayState = softCurrencyItemID != SoftCurrencyItem.NONE && isPurchasable == true && isPurchased == false && priceSO != null;

			EngineExtensions.FindChildRecursive(skin.gameObject,"UnlocksLabel").SetActive(unlockDisplayState);
			EngineExtensions.FindChildRecursive(skin.gameObject,"PriceLabel").SetActive(unlockDisplayState);
			EngineExtensions.FindChildRecursive(skin.gameObject,"CarrotSmall").SetActive(unlockDisplayState);
			// The text is written even while the label is hidden, and is empty when no price asset
			// exists.
			EngineExtensions.FindChildRecursive(skin.gameObject,"PriceLabel").GetComponent<UILabel>().text = priceSO != null ? priceSO.GetPriceInCarrots().ToString() : string.Empty;
			EngineExtensions.FindChildRecursive(skin.gameObject,"UnlocksLabel").GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_UNLOCKS_IN_SHOP");
		}
	}

    /// <summary>
    /// Returns information about whether the item is purchased, purchasable and soft currency List enum if it is a soft currency item
    /// </summary>
    /// <param name="p_skin">The skin to get data for</param>
    /// <param name="p_isPurchased">Is the skin purchased?</param>
    /// <param name="p_isPurchasable">Is the skin purchaseble?</param>
    /// <param name="softCurrencyItemID">What enum does the skin have if it is a soft currency item</param>
	private static void GetPurchaseInfo(BunnyBodyDecals p_skin, out bool p_isPurchased, out bool p_isPurchasable, out SoftCurrencyItem softCurrencyItemID) {
		// Neither purchase route rules out the other; a skin may have both a soft currency item
		// and an in-app item.
		softCurrencyItemID = SoftCurrencyMapping.GetDecalCurrencyItem(p_skin);
		
		// Get IAP item
		IAPItem iapItem = SkinIAPItems.GetCharacterSkinIAPIItem(p_skin);
		
		bool hasIAPPurchase = iapItem.IAPId != IAPItem.IAP_NO_ITEM.IAPId;
		bool hasSoftCurrencyPurchase = softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM;
		
		// Check isPurchasable
		p_isPurchasable = hasIAPPurchase || hasSoftCurrencyPurchase;

		// Check isPurchased		
		p_isPurchased = !hasSoftCurrencyPurchase ? (hasIAPPurchase ? !Framework.GameManager.IsIAPItemBought(iapItem) : true) : !BMR2_GameManager.Instance.IsSoftCurrencyItemPurchasable(softCurrencyItemID, iapItem);
	}
    #endregion
}
