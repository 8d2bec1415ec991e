/*
 * Lists the vehicle models as buttons, marks the locked ones, and lets the player pick a free or
 * owned one. Initialise rebuilds the grid, then checks the profile's current vehicle.
 * GetPurchaseInfo is shared by grid building and clicks and decides both lock and price display. A
 * click on a locked vehicle plays the sound but changes nothing. Next moves on to nextMenu.
 */
using UnityEngine;
using System.Collections.Generic;

public class BunnyCreateVehicleMenu : IMenu
{
    public UILabel vehiclesTitleLabel;
    public GameObject vehiclePrefab;
    public GameObject bunnyVehiclesGrid;

    public string nextMenu = "BunnyCreateNameMenu";
    public string previousMenu = "BunnyCreateColorMenu";

    //***************************************************************************
    // IMenu
    //***************************************************************************
    public override void Initialise()
    {
        base.Initialise();

        GA.API.Design.NewEvent("BunnyEdit:Vehicle");

        // The grid must exist before UpdateSelectedVehicle looks for its buttons, and that call
        // also loads the stored vehicle's model.
        InitialiseVehicles();

        vehiclesTitleLabel.text = Framework.Localizer.Localize("TITLE_EDIT_BUNNY");
        UpdateSelectedVehicle(Framework.SaveDataManager.CurrentProfile.BunnyVehicleID);
    }

    public override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
    }

    public void OnNextButtonClicked()
    {
        Framework.SoundManager.Play("MenuClick");

        Framework.MenuManager.ActivateMenu(nextMenu, false);
    }

    //***************************************************************************
    // Back-end
    //***************************************************************************
    public void OnVehicleButtonClicked(GameObject sender)
    {
        Framework.SoundManager.Play("AccessoryChange");

        CharacterModels vehicleID = sender.GetComponent<BunnyVehicleID>().vehicleID;

        bool isBoughtSkin;
        bool isSkinBuyable;
        SoftCurrencyItem softCurrencyItemID;
        // Only isBoughtSkin and isSkinBuyable matter here: a vehicle is selected when nothing
        // sells it or it is owned.
        GetPurchaseInfo(vehicleID, out isBoughtSkin, out isSkinBuyable, out softCurrencyItemID);

        // only select the vehicle if it is free or already bought
        if (isSkinBuyable == false || isBoughtSkin == true)
        {
		    Framework.SaveDataManager.CurrentProfile.BunnyVehicleID = vehicleID;
		    UpdateSelectedVehicle(vehicleID);
        }
    }
    
    public void InitialiseVehicles()
    {
        bunnyVehiclesGrid.GetComponent<UIGrid>().sorted = false;
        // Children are copied to a list before being destroyed, so the transform is not enumerated
        // while its children are removed.
        List<GameObject> childGameObjects = new List<GameObject>();
        foreach (Transform child in bunnyVehiclesGrid.transform)
        {
            childGameObjects.Add(child.gameObject);
        }
        foreach (GameObject child in childGameObjects)
        {
            GameObject.DestroyImmediate(child.gameObject);
        }

        // Order here is both the display order and the index into skinAtlasNames, so the two
        // arrays must stay the same length and aligned.
        CharacterModels[] unsortedSkinsItems =
			new CharacterModels[9] { CharacterModels.Bunny, CharacterModels.BunnyWings, CharacterModels.BunnyBook, 
				CharacterModels.BunnyCarpet, CharacterModels.BunnyHelicopter, CharacterModels.BroomBunny, 
				CharacterModels.BunnyHoverboard, CharacterModels.RocketBunny, CharacterModels.DragonBunny};

        string[] skinAtlasNames = new string[9] { "basicBunny", "wingsBunny", "bookBunny", "carpetBunny", "helicopterBunny", "broomBunny", "hoverBunny", "rocketBunny", "dragonBunny" };

		for (int j=0; j<unsortedSkinsItems.Length; j++)
        {
			CharacterModels skin = unsortedSkinsItems[j];
            GameObject skinHolder = NGUITools.AddChild(bunnyVehiclesGrid, vehiclePrefab);

            bool isBoughtSkin;
            bool isBuyable;
            SoftCurrencyItem softCurrencyItemID;
            GetPurchaseInfo(skin, out isBoughtSkin, out isBuyable, out softCurrencyItemID);

            // BuyButton is hidden on every vehicle.
            NGUITools.SetActive(skinHolder.transform.FindChild("BuyButton").gameObject, false);
            Transform skinButton = skinHolder.transform.FindChild("VehicleButton");
            skinButton.gameObject.GetComponent<UIButtonMessage>().target = base.gameObject;

            skinButton.GetComponent<BunnyVehicleID>().vehicleID = skin;

            // The lock shows only for a vehicle that can be bought and is not owned.
            NGUITools.SetActive(skinButton.FindChild("LockIcon").gameObject, isBuyable && !isBoughtSkin);
            // Price and carrot are reset here; the recursive lookups below set them again from the
            // price check.
            NGUITools.SetActive(skinButton.FindChild("CarrotSmall").gameObject, false);
            NGUITools.SetActive(skinButton.FindChild("PriceLabel").gameObject, false);
            NGUITools.SetActive(skinButton.FindChild("CheckMark").gameObject, false);
            Transform skinIconButton = skinButton.transform.FindChild("VehicleIcon");

            //Update icon
            UISprite skinSprite = skinIconButton.gameObject.GetComponent<UISprite>();
            skinSprite.spriteName = skinAtlasNames[j];
            UISpriteData spriteData = skinSprite.atlas.GetSprite(skinSprite.spriteName);
            // Same sizing as the skin icons: the height stays, and the width follows the padded
            // sprite's aspect ratio.
            skinSprite.width = skinSprite.height * (spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) / (spriteData.height + spriteData.paddingTop + spriteData.paddingBottom);

            // Loads the price asset named after the enum value, e.g.
            // "GAME_SkinSoftCurrencyPrice/RocketBunny". A missing asset, or one of another type,
            // gives null through the "as" cast.
            SO_SoftCurrencySkinPrices priceSO = Resources.Load("GAME_SkinSoftCurrencyPrice/" + skin.ToString()) as SO_SoftCurrencySkinPrices;
            // The price shows only for a vehicle that has a soft-currency item, is buyable, is
            // unowned and has a price asset. The label text is set either way, to the price or to
            // empty.
            bool isCraftablePostPurchase = softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM && isBuyable && isBoughtSkin == false && priceSO != null;

            skinButton.gameObject.FindChildRecursive("PriceLabel").SetActive(isCraftablePostPurchase);
            skinButton.gameObject.FindChildRecursive("CarrotSmall").SetActive(isCraftablePostPurchase);
            skinButton.gameObject.FindChildRecursive("PriceLabel").GetComponent<UILabel>().text = priceSO != null ?
                priceSO.GetPriceInCarrots().ToString() : string.Empty;
        }
        bunnyVehiclesGrid.GetComponent<UIGrid>().repositionNow = true;
    }
	
	public void UpdateSelectedVehicle (CharacterModels p_SelectedVehicle)
	{
		// Every button is visited, but only the matching one gets a check mark and loads its
		// model, so an ID with no button loads nothing.
		BunnyVehicleID[] vehicleButtons = bunnyVehiclesGrid.GetComponentsInChildren<BunnyVehicleID>();
		
		foreach (BunnyVehicleID vehicleButton in vehicleButtons)
		{
			// Add check mark if vehicle is selected, remove otherwise
			if (vehicleButton.vehicleID == p_SelectedVehicle)
			{
				NGUITools.SetActive (vehicleButton.transform.FindChild ("CheckMark").gameObject, true);

				// Load the model
				MenuModelChanger.Instance.LoadCharacterModel(p_SelectedVehicle);
			}
			else
			{
				NGUITools.SetActive (vehicleButton.transform.FindChild ("CheckMark").gameObject, false);
			}
		}
	}


    /// <summary>
    /// A vehicle is purchasable when it has an IAP item or a soft-currency item. With a
    /// soft-currency item, it counts as purchased when IsSoftCurrencyItemPurchasable returns false.
    /// With neither item, it counts as purchased, so it is free and selectable.
    /// </summary>
    private static void GetPurchaseInfo(CharacterModels p_model, out bool p_isPurchased, out bool p_isPurchasable, out SoftCurrencyItem softCurrencyItemID)
    {
        IAPItem modelItemID = VehicleIAPItems.GetCharacterModelIAPIItem(p_model);
        softCurrencyItemID = SoftCurrencyMapping.GetVehicleCurrencyItem(p_model);

        p_isPurchasable = modelItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId || softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM;
        p_isPurchased = (softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM) ? GameManager.Instance.IsSoftCurrencyItemPurchasable(softCurrencyItemID, modelItemID) == false : modelItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId ? !Framework.GameManager.IsIAPItemBought(modelItemID) : true;
    }
}
