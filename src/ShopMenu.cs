using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopMenu : IMenu
{
#region Fields
    /// <summary>
    /// The total number of Bunny Slots in the Shop's Bunnies Screen.
    /// </summary>
    public int slotCount = 8;
    
    /// <summary>
    /// The label that displays the number of carrots in players sack.
    /// </summary>
    public UILabel carrotsLabel;

    /// <summary>
    /// The title label of the shop.
    /// </summary>
    public UILabel titleLabel;

    /// <summary>
    /// The text label of Vehicles category button.
    /// </summary>
    public UILabel vehiclesButtonLabel;

    /// <summary>
    /// The text label of Themes category button.
    /// </summary>
    public UILabel themesButtonLabel;

    /// <summary>
    /// The text label of Bunny Items category button.
    /// </summary>
    public UILabel bunnyButtonLabel;

    /// <summary>
    /// The text label of Your Bunny category button.
    /// </summary>
    public UILabel yourBunnyButtonLabel;
    
    /// <summary>
    /// The title label of the Themes window.
    /// </summary>
    public UILabel themesTitleLabel;

    /// <summary>
    /// The label that displays the number of carrots in players sack - Themes Window.
    /// </summary>
    public UILabel themesCarrotAmountLabel;

    /// <summary>
    /// The label that displays the number of carrots in players sack - Bunny Window.
    /// </summary>
    public UILabel bunnyWindowCarrotAmountLabel;

    /// <summary>
    /// The title label of the Bunny Items window.
    /// </summary>
    public UILabel bunnyWindowTitleLabel;

    /// <summary>
    /// The title label of the Vehicles window.
    /// </summary>
    public UILabel vehiclesWindowTitleLabel;

    /// <summary>
    /// The label that displays the number of carrots in players sack - Vehicles Window.
    /// </summary>
    public UILabel vehiclesCarrotAmountLabel;

    /// <summary>
    /// The title label of the Bunnies window.
    /// </summary>
    public UILabel bunniesWindowTitleLabel;

    /// <summary>
    /// The static label reading "Name".
    /// </summary>
    public UILabel bunnyNameLabel;

    /// <summary>
    /// The label that displays current bunnie's name.
    /// </summary>
    public UILabel bunnyNameValueLabel;

    /// <summary>
    /// The label that reads "Play".
    /// </summary>
    public UILabel bunniesPlayButtonLabel;
    
    /// <summary>
    /// Localized label reading "Buy".
    /// </summary>
    private string buyLabelString;

    /// <summary>
    /// Localized label reading "Edit".
    /// </summary>
    private string editLabelString;

    /// <summary>
    /// Localized label reading "New".
    /// </summary>
    private string createLabelString;

    /// <summary>
    /// The Category window - root element of all the category windows in the shop.
    /// </summary>
    public GameObject categoryWindow;

    /// <summary>
    /// The Themes window - root element of all the category windows will be parents of this element.
    /// </summary>
    public GameObject themesWindow;

    /// <summary>
    /// The Bunny Items window - root element of all the category windows will be parents of this element.
    /// </summary>
    public GameObject bunnyWindow;

    /// <summary>
    /// The Bunny Info window - root element of all the category windows will be parents of this element.
    /// </summary>
    public GameObject bunnyInfoWindow;

    /// <summary>
    /// The Vehicles window - root element of all the category windows will be parents of this element.
    /// </summary>
    public GameObject vehiclesWindow;

    /// <summary>
    /// The back button in Vehicles window.
    /// </summary>
    public UISprite vehiclesBackButton;

    /// <summary>
    /// The back button in category window - only one back button not under any parent.
    /// </summary>
    public UISprite categoryBackButton;

    /// <summary>
    /// The back button in Themes window.
    /// </summary>
    public UISprite themesBackButton;

    /// <summary>
    /// The back button in Bunny Items window.
    /// </summary>
    public UISprite bunnyBackButton;

    /// <summary>
    /// The back button in Bunny Info window.
    /// </summary>
    public UISprite bunnyInfoBackButton;

    /// <summary>
    /// An array of Root elements for every category window's back buttons and the main window. One back button and one category window is always active.
    /// </summary>
    private Component[] backButtons;

    /// <summary>
    /// The title label of the restore button in Themes window.
    /// </summary>
    public UILabel restoreButtonLabel;
    
    /// <summary>
    /// The item prefab for the Themes window grid.
    /// </summary>
    public GameObject themeItemPrefab;

    /// <summary>
    /// The Themes window grid. It's a child of Themes scroll view.
    /// </summary>
    public GameObject themesGrid;

    /// <summary>
    /// The item prefab for the Vehicles window grid.
    /// </summary>
    public GameObject vehiclePrefab;

    /// <summary>
    /// The Vehicles window grid. It's a child of Vehicles scroll view
    /// </summary>
    public GameObject vehiclesGrid;

    /// <summary>
    /// The item prefab for the Bunny Items window grid.
    /// </summary>
    public GameObject itemPrefab;

    /// <summary>
    /// The Bunny Items window grid. It's a child of Bunny Items scroll view.
    /// </summary>
    public GameObject itemsGrid;
    
    /// <summary>
    /// The buy item button for Vehicles and Bunny Items windows.
    /// </summary>
    public GameObject shopBuyItemButton;

    /// <summary>
    /// The alpha curtain displaied when information about the map pack in the Themes window is activated.
    /// </summary>
    public GameObject alphaCurtain;

    /// <summary>
    /// The loading indicator displayed while IAPs are restored.
    /// </summary>
    public GameObject restoreLoadingObject;

    /// <summary>
    /// The label with text reading "Restore...".
    /// </summary>
    public UILabel restoreTextLabel;

    /// <summary>
    /// Refers to the Carrots the Player currently has.
    /// </summary>
    private int coins;

    /// <summary>
    /// The carrot count as shown in the carrot labels.
    /// </summary>
    private string carrotsLabelString;

    /// <summary>
    /// A Flag indicating whether the player has changed the Bunny outlook using the Shop.
    /// </summary>
    public static bool UserHasChangedBunnyOutlook = false;

    /// <summary>
    /// Holds the Shop Category Window positions.
    /// </summary>
    private Vector3[] categoryWindowPositions;  

    /// <summary>
    /// Holds the information whether shop had internet or not.
    /// </summary>
    private bool? shopHadInternet = null;

    /// <summary>
    /// The sub window id. This register is set when one of the sub windows is activated, and it's used to navigating tbe back button.
    /// </summary>
    private string m_SubWindowId;
#endregion

#region MonoBehaviour
    void Update()
    {
    }
#endregion

#region IMenu
    /// <summary>
    /// Initialises a new instance of the <see cref="ShopMenu"/> class.
    /// This method is always called after MenuManager created MenuObject, activated it and added it to the MenusList.
    /// </summary>
    /// <param name="p_Params">Parameters to be injected into the Menu</param>
    public override void Initialise(object[] p_Params)
    {
        // Restore IAPs only if they don't receive callback from restore when game is loaded and the intial call to restore haven't been done yet.
        if (!Framework.SaveDataManager.GlobalData.IsRestoreIAPCalledSinceStart && IAPManager.IAPManagerActive)
            IAPManager.Instance.RestoreAllPurchasedItems(false);

        // Reset previous subwindow id.
        m_SubWindowId = string.Empty;
        // Set new subwindow id to navigate back button.
        if (p_Params != null && p_Params.Length > 0 && (p_Params[0] is string) && !string.IsNullOrEmpty((string)p_Params[0]))
            m_SubWindowId = (string)p_Params[0];
        
        // Start timer.
        StopWatchSingleton.Instance.StartTimer("Shop");
        
        // Localize the restore button.
        restoreButtonLabel.text = "-";
        // NGUI treats a maxLineCount of 0 as unlimited. The label may wrap only when the localized
        // text contains an escaped "\n" sequence; otherwise it is held to one line. The text is
        // first set to "-" so that the final assignment below is always a change of text.
        restoreButtonLabel.maxLineCount = Localizer.Instance.Localize("BUTTON_RESTORE").Contains("\\n") ? 0 : 1;
        // Localized strings store line breaks as the two characters backslash and n. They are
        // turned into real newlines here, after maxLineCount has been chosen from the unconverted
        // string.
        restoreButtonLabel.text = Localizer.Instance.Localize("BUTTON_RESTORE").Replace("\\n", "\n");

        shopBuyItemButton.GetComponentsInChildren<UILabel>(true)[0].text = Localizer.Instance.Localize("BUTTON_BUY");
        bunniesWindowTitleLabel.text = Localizer.Instance.Localize("TITLE_BUNNIES_MENU");
        bunnyNameLabel.text = Localizer.Instance.Localize("LABEL_NAME") + ":";
        bunnyNameValueLabel.text = Framework.SaveDataManager.CurrentProfile.BunnyName;
        buyLabelString = Localizer.Instance.Localize("BUTTON_BUY_BUNNY");
        createLabelString = Localizer.Instance.Localize("BUTTON_CREATE_BUNNY");
        editLabelString = Localizer.Instance.Localize("BUTTON_EDIT_BUNNY");
        bunniesPlayButtonLabel.text = Localizer.Instance.Localize("BUTTON_PLAY");

        UpdateCarrotSackLabels();

        titleLabel.text = Localizer.Instance.Localize("TITLE_SHOP");
        yourBunnyButtonLabel.text = Localizer.Instance.Localize("TITLE_BUNNY");
        vehiclesButtonLabel.text = Localizer.Instance.Localize("TITLE_VEHICLES");
        themesButtonLabel.text = Localizer.Instance.Localize("TITLE_THEMES");
        bunnyButtonLabel.text = Localizer.Instance.Localize("TITLE_ITEMS");

        // Set the default position for the themes, vehicles and bunny labels.
        if (categoryWindowPositions == null)
        {
            // The default button positions are captured only on the first Initialise. Later calls
            // move these buttons for premium subscribers, so capturing again would store the moved
            // positions and the non-premium layout could never be restored. Index 0 holds the Your
            // Bunny button's place and index 1 the Vehicles button's place.
            categoryWindowPositions = new Vector3[2]
            {
                yourBunnyButtonLabel.transform.parent.parent.localPosition,
                vehiclesButtonLabel.transform.parent.parent.localPosition
            };
        }

        if (Framework.SaveDataManager.GlobalData.IsPremiumSubscriber)
        {
            themesButtonLabel.transform.parent.parent.gameObject.SetActive(false);
            restoreButtonLabel.transform.parent.gameObject.SetActive(false);

            // With Themes hidden, the two remaining buttons are rearranged. Your Bunny moves to x
            // = 30 at the Vehicles button's height, and Vehicles takes the spot Your Bunny
            // normally uses. For example, if the cached spots are (-300, 100) and (300, -100),
            // Your Bunny goes to (30, -100) and Vehicles goes to (-300, 100).
            yourBunnyButtonLabel.transform.parent.parent.localPosition = new Vector3(30, categoryWindowPositions[1].y, 0);
            vehiclesButtonLabel.transform.parent.parent.localPosition = categoryWindowPositions[0];
        }
        else
        {   
            themesButtonLabel.transform.parent.parent.gameObject.SetActive(true);
            // The restore button is hidden in both branches, so OnRestoreButtonClicked cannot be
            // reached from this layout.
            restoreButtonLabel.transform.parent.gameObject.SetActive(false);
            // Both positions are reset every time, because an earlier premium pass may have
            // swapped them while this menu object stayed alive.
            yourBunnyButtonLabel.transform.parent.parent.localPosition = categoryWindowPositions[0];
            vehiclesButtonLabel.transform.parent.parent.localPosition = categoryWindowPositions[1];
        }

        vehiclesWindowTitleLabel.text = "-";
        // The language code is compared in lower case, for example "french". French is held to one
        // line; every other language may wrap without limit. The text is set to "-" first, as with
        // the restore label, so the real title is always assigned after the line limit changes.
        vehiclesWindowTitleLabel.maxLineCount = Localizer.Instance.GetCurrentLanguage() == SystemLanguage.French.ToString().ToLower() ? 1 : 0; // French vehicle name doesn't fit into the window if it has two lines.
        vehiclesWindowTitleLabel.text = Localizer.Instance.Localize("TITLE_VEHICLES");
        themesTitleLabel.text = Localizer.Instance.Localize("TITLE_THEMES");
        bunnyWindowTitleLabel.text = Localizer.Instance.Localize("TITLE_ITEMS");

        // Initialize the Back Buttons component array.
        backButtons = new Component[5] { categoryBackButton, vehiclesBackButton, themesBackButton, bunnyBackButton, bunnyInfoBackButton };

        // Activate Category Window - only one element with the back button should be active to let user use back button.
        SetParentActive(backButtons, categoryBackButton);

        // Render all Bunnies and shop items.
        RenderShopBunniesWindow();
        RenderShopVehiclesWindow();
        RenderShopItemsWindow();

        // The Themes grid is built only for players without the premium subscription, matching the
        // hidden Themes button.
        if (!Framework.SaveDataManager.GlobalData.IsPremiumSubscriber)
        {
            RenderShopGameWorldsWindow();
            // The scroll view is the grid's parent. Its position is reset after a rebuild so the
            // list starts at the top.
            themesGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        NGUITools.SetActive(shopBuyItemButton, false);
        NGUITools.SetActive(alphaCurtain, false);
        Framework.MenuManager.TogglePopup("PurchasingScreen", false);

        // Changes left unsaved by an earlier visit are committed on entry: the flag is cleared,
        // the portrait rebuilt, everything saved and the slot images refreshed. The same steps run
        // when leaving the Bunny Items or Vehicles window and on quit.
        if (UserHasChangedBunnyOutlook)
        {            
            UserHasChangedBunnyOutlook = false;

            GameManager.Instance.UpdateCharacterPortrait();

            SaveDataManager.Instance.SaveAll();

            UpdatePortraitImagesInBunniesScreen();
        }

        // Activate category window based on the subwindow id.
        if (m_SubWindowId == "ThemesWindow")
        {
            // Premium subscribers never have the Themes grid rendered, so the window is not opened
            // for them.
            if (!Framework.SaveDataManager.GlobalData.IsPremiumSubscriber)
                ActivateAndRenderShopGameWorldsWindow();
        }
        else if (m_SubWindowId == "BunniesScreenInShop")
            ActivateBunnyInfoWindow();
        else if (m_SubWindowId == "WackyRidesInShop")
            ActivateVehiclesWindow();
        else
            ActivateCategoriesWindow();
    }

    /// <summary>
    /// Updates the carrot sack value displayed throughout the Shop.
    /// </summary>
    public void UpdateCarrotSackLabels()
    {
        coins = Framework.SaveDataManager.GlobalData.CoinsCount;
        carrotsLabelString = coins.ToString();

        // Main shop window label.
        carrotsLabel.text = carrotsLabelString;

        // Vehicles window label.
        vehiclesCarrotAmountLabel.text = carrotsLabelString;

        // Themes window label.
        themesCarrotAmountLabel.text = carrotsLabelString;

        // Bunny Items window label.
        bunnyWindowCarrotAmountLabel.text = carrotsLabelString;
    }

    /// <summary>
    /// Update prices, status of purchased items etc in all Shop Windows if the users internet connection is restored.
    /// <para />
    /// Note: the shop has to be loaded again to update these settings because making IAP purchase requests when connection is restored causes problems.
    /// </summary>
    public void UpdateAllShopCategories()
    {
        RenderShopBunniesWindow();
        RenderShopItemsWindow();

        if (!Framework.SaveDataManager.GlobalData.IsPremiumSubscriber)
            RenderShopGameWorldsWindow();

        RenderShopVehiclesWindow();

        carrotsLabel.text = Framework.SaveDataManager.GlobalData.CoinsCount.ToString();
    }

    /// <summary>
    /// Event Listener for Back Button.
    /// </summary>
    public override void OnBackButtonClicked()
    {
        Debug.Log("sub window id " + m_SubWindowId);

        // The hardware back button follows m_SubWindowId. Each sub window sets it, and returning
        // to the category window clears it, so from the category window back leaves the shop.
        if (m_SubWindowId == "ThemesWindow")
            OnThemesBackButtonClicked();
        else if (m_SubWindowId == "BunniesScreenInShop")
            OnBunnyBackButtonClicked();
        else if (m_SubWindowId == "WackyRidesInShop")
            OnVehiclesBackButtonClicked();
        else if (m_SubWindowId == "BunnyInfoWindow")
            OnBunnyInfoBackButtonClicked();
        else
        {
            // The timer is reported only when it returns a positive time.
            int shoppingTime = StopWatchSingleton.Instance.StopTimer("Shop");

            if (shoppingTime > 0)
                GA.API.Design.NewEvent("ShoppingTime", shoppingTime);     

            Framework.SoundManager.Play("MenuBack");
            Framework.MenuManager.ActivateMenu("MainMenu", false);
        }
    }
#endregion

#region Shop Main
    /// <summary>
    /// Stops the shop timer and sends the shopping time event.
    /// </summary>
    private void StopShopMenuTimer()
    {
        int shoppingTime = StopWatchSingleton.Instance.StopTimer("Shop");

        if (shoppingTime > 0)
            GA.API.Design.NewEvent("ShoppingTime", shoppingTime);
    }

    /// <summary>
    /// Indicates the Category Window is being moved.
    /// </summary>
    /// <returns><c>true</c>if Category Window is being moved; otherwise, <c>false</c>.</returns>
    private bool IsCategoryWindowMoving()
    {
        // The window counts as moving only while a TweenPosition exists, is enabled and has not
        // yet reached its target. A tween that is finished but still enabled, or one that was
        // never added, does not block the category buttons.
        return categoryWindow.GetComponent<TweenPosition>() != null && categoryWindow.GetComponent<TweenPosition>().enabled && categoryWindow.GetComponent<TweenPosition>().to != categoryWindow.transform.localPosition;
    }
#endregion

#region Category Navigation
    /// <summary>
    /// Event Listener for the Vehicles category button.
    /// </summary>
    public void OnVehiclesButtonClicked()
    {
        // Clicks are ignored while the category window slides, so two sub windows cannot be
        // started at the same time and m_SubWindowId stays consistent with what is on screen.
        if (IsCategoryWindowMoving())
            return;

        Framework.SoundManager.Play("MenuClick");
        ActivateVehiclesWindow();
    }

    /// <summary>
    /// Activates the Vehicles window.
    /// </summary>
    public void ActivateVehiclesWindow()
    {
        GA.API.Design.NewEvent("MyBunny:WackyRides");
        vehiclesGrid.GetComponent<UIGrid>().repositionNow = true;

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0.5f, true);

        TweenPosition tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(vehiclesWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, vehiclesBackButton);
        m_SubWindowId = "WackyRidesInShop";
    }

    /// <summary>
    /// Event Listener for the Themes category button.
    /// </summary>
    public void OnThemesButtonClicked()
    {
        if (IsCategoryWindowMoving())
            return;

        GA.API.Design.NewEvent("MyBunny:GameWorlds");
        themesGrid.GetComponent<UIGrid>().repositionNow = true;
        Framework.SoundManager.Play("MenuClick");

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);

        TweenPosition tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(themesWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, themesBackButton);
        m_SubWindowId = "ThemesWindow";
    }

    /// <summary>
    /// Event Listener for the Bunny Items category button.
    /// </summary>
    public void OnBunnyButtonClicked()
    {
        if (IsCategoryWindowMoving())
            return;

        GA.API.Design.NewEvent("MyBunny:Items");
        itemsGrid.GetComponent<UIGrid>().Reposition();
        Framework.SoundManager.Play("MenuClick");

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0.5f, true);

        TweenPosition tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(bunnyWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, bunnyBackButton);
        m_SubWindowId = "BunniesScreenInShop";
    }

    /// <summary>
    /// Event Listener for the Your Bunny category button.
    /// </summary>
    public void OnBunnyInfoButtonClicked()
    {
        if (IsCategoryWindowMoving())
            return;

        Framework.SoundManager.Play("MenuClick");
        ActivateBunnyInfoWindow();
    }

    /// <summary>
    /// Activates the Bunny Info window.
    /// </summary>
    private void ActivateBunnyInfoWindow()
    {
        GA.API.Design.NewEvent("MyBunny:Bunnies");

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);

        TweenPosition tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(bunnyInfoWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, bunnyInfoBackButton);
        m_SubWindowId = "BunnyInfoWindow";
    }

    /// <summary>
    /// Event Listener for the back button in Themes window.
    /// </summary>
    public void OnThemesBackButtonClicked()
    {
        Framework.SoundManager.Play("MenuBack");

        // Return to the menu the shop was opened from.
        if (Framework.MenuManager.PeekLastActiveMenu.Contains("EndScreenMenu"))
            Framework.MenuManager.ActivateLastMenu(true);
        else if (Framework.MenuManager.PeekLastActiveMenu.Contains("OperatorSelectionMenu"))
            Framework.MenuManager.ActivateLastMenu(true);
        else if (Framework.MenuManager.PeekLastActiveMenu.Contains("MapMenu"))
            Framework.MenuManager.ActivateLastMenu(true);
        else
        {
            TweenPosition tween = TweenPosition.Begin(themesWindow, 0.5f, new Vector3(0f, -2000f, 0f));
            tween.method = UITweener.Method.EaseInOut;
            tween.delay = 0f;

            tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, 0f, 0f));
            tween.method = UITweener.Method.EaseInOut;
            tween.delay = 0.25f;
        }

        SetParentActive(backButtons, categoryBackButton);
        m_SubWindowId = string.Empty;
    }

    /// <summary>
    /// Event Listener for the back button in Bunny Items window.
    /// </summary>
    public void OnBunnyBackButtonClicked()
    {
        Framework.SoundManager.Play("MenuBack");
        NGUITools.SetActive(shopBuyItemButton, false);

        // Restore the bunny outlook from the current profile.
        BunnyModification.Instance.ChangeBodyDecal(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
        BunnyModification.Instance.ChangeMainColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
        BunnyModification.Instance.SetBunnyAppearence();

        if (UserHasChangedBunnyOutlook)
        {
            UserHasChangedBunnyOutlook = false;

            GameManager.Instance.UpdateCharacterPortrait();

            SaveDataManager.Instance.SaveAll();

            UpdatePortraitImagesInBunniesScreen();
        }

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);

        TweenPosition tween = TweenPosition.Begin(bunnyWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, categoryBackButton);
        m_SubWindowId = string.Empty;
    }

    /// <summary>
    /// Event Listener for the back button in Bunny Info window.
    /// </summary>
    public void OnBunnyInfoBackButtonClicked()
    {
        Framework.SoundManager.Play("MenuBack");
        NGUITools.SetActive(shopBuyItemButton, false);

        TweenPosition tween = TweenPosition.Begin(bunnyInfoWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, categoryBackButton);
        m_SubWindowId = string.Empty;
    }

    /// <summary>
    /// Event Listener for the back button in Vehicles window.
    /// </summary>
    public void OnVehiclesBackButtonClicked()
    {
        Framework.SoundManager.Play("MenuBack");

        // Restore the vehicle from the current profile.
        MenuModelChanger.Instance.LoadCharacterModel(Framework.SaveDataManager.CurrentProfile.BunnyVehicleID);

        if (UserHasChangedBunnyOutlook)
        {
            UserHasChangedBunnyOutlook = false;

            GameManager.Instance.UpdateCharacterPortrait();

            SaveDataManager.Instance.SaveAll();

            UpdatePortraitImagesInBunniesScreen();
        }

        NGUITools.SetActive(shopBuyItemButton, false);

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);

        TweenPosition tween = TweenPosition.Begin(vehiclesWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, categoryBackButton);
        m_SubWindowId = string.Empty;

        Framework.RuntimeDataStorage.Remove("VehiclesMenuCharacterModel");
    }
#endregion

#region BunnyScreenMenuHandlers
    /// <summary>
    /// Event handler for the Play button.
    /// </summary>
    private void OnPlayButtonFromBunniesClicked()
    {
        // The shop time is reported before leaving the shop for another menu.
        StopShopMenuTimer();

        // Play the menu select sound.
        Framework.SoundManager.Play("MenuClick");

        ActivateCategoryWindowFromBunnies();

        // Show the next menu.
        Framework.MenuManager.ActivateMenu("OperatorSelectionMenu", true);
    }

    /// <summary>
    /// Event Listener for Edit Button in Bunnies Window.
    /// </summary>
    /// <param name="p_ProfileId">The profile number in this Bunny Slot.</param>
    private void OnEditBunnyButtonClicked(int p_ProfileId)
    {
        StopShopMenuTimer();

        Framework.SoundManager.Play("MenuClick");

        // Setting up editing.
        GameManager.Instance.IsEditingBunny = true;
        GameManager.Instance.IsCreatingNewBunny = false;

        // Set current profile.
        if (p_ProfileId != Framework.SaveDataManager.CurrentProfile.PlayerId)
        {
            Framework.SaveDataManager.LoadProfile(p_ProfileId);
            Framework.SaveDataManager.GlobalData.LastUsedPlayerId = p_ProfileId;
        }

        // Saving is locked after the chosen profile is loaded and before the creation menu opens.
        Framework.SaveDataManager.LockProfileSaving();

        ActivateCategoryWindowFromBunnies();

        // Show the Create Bunny Information menu.
        Framework.MenuManager.ActivateMenu("BunnyCreateGenderMenu", true);
    }

    /// <summary>
    /// Event Listener for Create Button in Bunnies Window.
    /// </summary>
    /// <param name="p_ProfileId">The profile number in this Bunny Slot.</param>
    private void OnCreateBunnyButtonClicked(int p_ProfileId)
    {
        GA.API.Design.NewEvent("MyBunnies:Bunnies:StartedCreatingNewBunny");

        Framework.SoundManager.Play("MenuClick");

        StopShopMenuTimer();

        // Setting up creation.
        GameManager.Instance.IsEditingBunny = false;
        GameManager.Instance.IsCreatingNewBunny = true;

        // Inser dummy profiles if there is a gap.
        for (int i = Framework.SaveDataManager.GlobalData.NumberOfProfiles + 1; i < p_ProfileId; ++i)
        {
            Debug.Log("Adding dummy profile: " + i);
            Framework.SaveDataManager.CreateProfile(i);
        }

        // Add clicked profile.
        Framework.SaveDataManager.CreateProfile(p_ProfileId);
        // Max keeps the count from shrinking when a slot below the current count is recreated. In
        // the example above the count becomes 5.
        Framework.SaveDataManager.GlobalData.NumberOfProfiles = Mathf.Max(Framework.SaveDataManager.GlobalData.NumberOfProfiles, p_ProfileId);

        Debug.Log("Adding new profile: " + p_ProfileId + ", final count: " + Framework.SaveDataManager.GlobalData.NumberOfProfiles + ", " + Framework.SaveDataManager.CurrentProfile.BunnyName);

        // Profile saving is locked after the new profile is in place and before the creation menu
        // opens.
        Framework.SaveDataManager.LockProfileSaving();

        ActivateCategoryWindowFromBunnies();

        // Show the Create Bunny Information menu.
        Framework.MenuManager.ActivateMenu("BunnyCreateGenderMenu", true);
    }

    /// <summary>
    /// Event Listener for Buy Button in Bunnies Window.
    /// </summary>
    /// <param name="p_IAPId">The IAP Id for the Bunny Slot being purchased.</param>
    private void OnBuyBunnyButtonClicked(IAPItem p_IAPId)
    {
        GA.API.Design.NewEvent("MyBunny:Bunnies:UnlockedBunnySlot");
        Framework.SoundManager.Play("MenuClick");

        // Start the purchase process.
        IAPManager.Instance.Purchase(p_IAPId);
    }

    /// <summary>
    /// Event Listener for the Slot Button in Bunnies Window. Calls the handler of the action assigned to the slot.
    /// </summary>
    /// <param name="sender">The clicked slot button.</param>
    private void SlotButtonClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        SlotButtonAction action = sender.GetComponent<ProfileSlotID>().action;
        int profileId = sender.GetComponent<ProfileSlotID>().playerId;
        IAPItem iapId = sender.GetComponent<ProfileSlotID>().IAPId;

        switch (action)
        {
            case SlotButtonAction.Create:
                OnCreateBunnyButtonClicked(profileId);
                break;
            case SlotButtonAction.Edit:
                OnEditBunnyButtonClicked(profileId);
                break;
            case SlotButtonAction.Buy:
                OnBuyBunnyButtonClicked(iapId);
                break;
        }
    }
#endregion
    
#region MenuHandlers
    /// <summary>
    /// Event Listener for Select Bunny Button in Bunnies Window.
    /// </summary>
    /// <param name="sender">The clicked slot background.</param>
    private void OnSelectBunnyButtonClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        int profileid = sender.GetComponent<ProfileSlotID>().playerId;

        // Activate the clicked profile and deactivate the other.
        if (profileid > 0 && Framework.SaveDataManager.CurrentProfile.PlayerId != profileid)
        {
            Framework.SaveDataManager.LoadProfile(profileid);
            Framework.SaveDataManager.GlobalData.LastUsedPlayerId = profileid;

            // After a profile switch, the slots, the 3D bunny and every category are rebuilt from
            // the newly loaded profile, so the check marks and prices match it.
            RenderShopBunniesWindow();
            BunnyModification.Instance.ChangeGender(Framework.SaveDataManager.CurrentProfile.BunnyGenderID);
            BunnyModification.Instance.ChangeBodyDecal(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
            BunnyModification.Instance.ChangeMainColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
            BunnyModification.Instance.SetBunnyAppearence();
            MenuModelChanger.Instance.LoadCharacterModel(Framework.SaveDataManager.CurrentProfile.BunnyVehicleID);
            bunnyNameValueLabel.text = Framework.SaveDataManager.CurrentProfile.BunnyName;
            UpdateAllShopCategories();
            MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);
        }
    }
#endregion

#region ThemesMenuHandlers
    /// <summary>
    /// Event Listener for restore button.
    /// </summary>
    private void OnRestoreButtonClicked()
    {
        Framework.SoundManager.Play("MenuClick");
        IAPManager.Instance.RestoreAllPurchasedItems(true);
    }

    /// <summary>
    /// Event Listener for the buy button of a map pack in Themes window.
    /// </summary>
    /// <param name="sender">The clicked buy button.</param>
    private void OnBuyMapPackClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        IAPItem iapId = sender.GetComponent<ThemeID>().IAPId;
        IAPManager.Instance.Purchase(iapId);
    }

    /// <summary>
    /// Event Listener for the info button of a map pack in Themes window. Shows the map pack information.
    /// </summary>
    /// <param name="sender">The clicked info button.</param>
    private void OnThemeInfoButtonClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        // The info button is expected to be a direct child of the map pack element, which is where
        // the popup lives.
        GameObject mapPack = sender.transform.parent.gameObject;

        foreach (Transform child in mapPack.transform)
        {
            if (child.gameObject.name == "GameWorldInfoShopElement")
                NGUITools.SetActive(child.gameObject, true);
        }

        NGUITools.SetActive(alphaCurtain, true);
    }

    /// <summary>
    /// Indicates whether the All Operations map pack can be purchased.
    /// </summary>
    /// <returns><c>false</c> if the pack or all the single operation packs are bought; otherwise, <c>true</c>.</returns>
    private bool IsAllOperationsPackPurchasable()
    {
        // Owning the bundle, or owning all five single packs, makes the bundle unbuyable. Owning
        // only some of the single packs still leaves it for sale.
        if (GameManager.Instance.IsIAPItemBought((IAPItem)LevelIAPItems.alloperationlevels.IAPId))
            return false;

        if (GameManager.Instance.IsIAPItemBought((IAPItem)LevelIAPItems.plusandminuslevels.IAPId) &&
            GameManager.Instance.IsIAPItemBought((IAPItem)LevelIAPItems.multiplicationlevels.IAPId) &&
            GameManager.Instance.IsIAPItemBought((IAPItem)LevelIAPItems.divisionlevels.IAPId) &&
            GameManager.Instance.IsIAPItemBought((IAPItem)LevelIAPItems.fractionlevels.IAPId) &&
            GameManager.Instance.IsIAPItemBought((IAPItem)LevelIAPItems.equationlevels.IAPId))
            return false;

        return true;
    }

    /// <summary>
    /// Indicates whether a single map pack can be purchased.
    /// </summary>
    /// <param name="IAPItemID">The map pack IAP item.</param>
    /// <returns><c>false</c> if the pack or the All Operations pack is bought; otherwise, <c>true</c>.</returns>
    private bool IsLevelPackPurchaseable(IAPItem IAPItemID)
    {
        if (GameManager.Instance.IsIAPItemBought(IAPItemID))
            return false;

        // A single pack is covered by the all-operations pack, so it is shown as owned once the
        // bundle is bought, even though the pack itself was never purchased.
        if (GameManager.Instance.IsIAPItemBought(LevelIAPItems.alloperationlevels))
            return false;

        return true;
    }

    /// <summary>
    /// Indicates whether an IAP item can be purchased.
    /// </summary>
    /// <param name="IAPItemID">The IAP item.</param>
    /// <returns><c>true</c> if the item is not bought yet; otherwise, <c>false</c>.</returns>
    private bool IsIAPItemPurchaseable(IAPItem IAPItemID)
    {
        // The lookup goes through the item's string form and a cast back to IAPItem, rather than
        // passing the item itself as IsLevelPackPurchaseable does.
        if (GameManager.Instance.IsIAPItemBought((IAPItem)IAPItemID.ToString()))
            return false;

        return true;
    }

    /// <summary>
    /// Gets the font size of the item titles for the current language.
    /// </summary>
    /// <returns>The font size.</returns>
    private static int GetFontSizeForLanguage()
    {
        // German and Italian item titles use a font size of 90; all other languages use 100.
        if (Framework.Localizer.GetCurrentLanguage() == SystemLanguage.German.ToString().ToLower())
            return 90;

        if (Framework.Localizer.GetCurrentLanguage() == SystemLanguage.Italian.ToString().ToLower())
            return 90;

        return 100;
    }

    /// <summary>
    /// Creates a Bunny Item element in the Bunny Items window grid.
    /// </summary>
    private void InstantiateItemShopElement(IAPItem IAPItemID, bool purchasable, string sortPrefix, BunnyBodyDecals skinDecalsID, SoftCurrencyItem softCurrencyItemID, int softCurrencyItemPrice = 0)
    {
        GameObject item = NGUITools.AddChild(itemsGrid, itemPrefab);
        item.GetComponent<UIButtonMessage>().target = this.gameObject;
        item.name = sortPrefix + "Item";

        BunnyItemID itemId = item.GetComponent<BunnyItemID>();
        itemId.skinID = skinDecalsID;
        itemId.softCurrencyItemID = softCurrencyItemID;
        itemId.IAPId = IAPItemID;
        itemId.softCurrencyPrice = softCurrencyItemPrice;
        itemId.isPurchasable = purchasable;

        // Only carrot items are tagged as a skin here. Other items keep the prefab's itemType,
        // which OnItemClicked copies into the buy button for carrot purchases.
        if (softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM && IAPItemID.IAPId == IAPItem.IAP_NO_ITEM.IAPId)
            itemId.itemType = ShopItemType.Skin;

        foreach (Transform child in item.transform)
        {
            switch (child.gameObject.name)
            {
                case "ItemIcon":
                    child.gameObject.GetComponent<UISprite>().spriteName = sortPrefix + "skin";
                    break;

                case "ItemPriceLabel":
                    // Only real money items show the localized price.
                    if (IAPItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId && softCurrencyItemID == SoftCurrencyItem.INVALID_ITEM && purchasable)
                    {
                        UILabel price = child.gameObject.GetComponent<UILabel>();
                        price.text = IAPManager.Instance.GetLocalizedPrice(IAPItemID);
                    }
                    else
                        NGUITools.SetActive(child.gameObject, false);
                    break;

                case "CarrotPriceLabel":
                    // Only carrot items show the carrot price.
                    if (IAPItemID.IAPId == IAPItem.IAP_NO_ITEM.IAPId && softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM && purchasable)
                    {
                        UILabel carrotPrice = child.gameObject.GetComponent<UILabel>();
                        carrotPrice.text = softCurrencyItemPrice.ToString();
                    }
                    else
                        NGUITools.SetActive(child.gameObject, false);
                    break;

                case "ItemTitle":
                    UILabel title = child.gameObject.GetComponent<UILabel>();
                    title.fontSize = GetFontSizeForLanguage();

                    // Real money items take their title from the store. All other items, including
                    // the free blank skin, use a localized key built from the sort prefix.
                    if (IAPItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId && softCurrencyItemID == SoftCurrencyItem.INVALID_ITEM)
                        title.text = IAPManager.Instance.GetLocalizedTitle(IAPItemID);
                    else
                        title.text = Localizer.Instance.Localize("LABEL_SHOP_SKIN_TITLE_" + sortPrefix).Replace("\\n", "\n");
                    break;

                case "CheckMark":
                    if (Framework.SaveDataManager.CurrentProfile.BunnySkinID == skinDecalsID)
                        child.gameObject.GetComponent<UISprite>().alpha = 1f;
                    else
                        child.gameObject.GetComponent<UISprite>().alpha = 0f;
                    break;

                case "Background":
                    if (Framework.SaveDataManager.CurrentProfile.BunnySkinID == skinDecalsID)
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonActive";
                    else
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";
                    break;

                case "SmallCarrotSprite":
                    if (softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM && purchasable)
                        NGUITools.SetActive(child.gameObject, true);
                    else
                        NGUITools.SetActive(child.gameObject, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Creates a Vehicle element in the Vehicles window grid.
    /// </summary>
    private void InstantiateVehicleShopElement(IAPItem IAPItemID, SoftCurrencyItem softCurrencyItemID, bool purchasable, string sortPrefix, string vehicleIcon, CharacterModels characterModelID, int softCurrencyPrice)
    {
        GameObject vehicle = NGUITools.AddChild(vehiclesGrid, vehiclePrefab);
        vehicle.GetComponent<UIButtonMessage>().target = this.gameObject;
        vehicle.name = sortPrefix + "Vehicle";

        VehicleID vehicleId = vehicle.GetComponent<VehicleID>();
        vehicleId.IAPId = IAPItemID;
        vehicleId.characterModel = characterModelID;
        vehicleId.softCurrencyItemID = softCurrencyItemID;
        vehicleId.softCurrencyPrice = softCurrencyPrice;
        vehicleId.isPurchasable = purchasable;

        foreach (Transform child in vehicle.transform)
        {
            switch (child.gameObject.name)
            {
                case "VehicleIcon":
                    child.gameObject.GetComponent<UISprite>().spriteName = vehicleIcon;
                    break;

                case "VehiclePriceLabel":
                    // Only real money vehicles show the localized price.
                    if (purchasable && IAPItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId && softCurrencyItemID == SoftCurrencyItem.INVALID_ITEM)
                    {
                        UILabel price = child.gameObject.GetComponent<UILabel>();
                        price.text = IAPManager.Instance.GetLocalizedPrice(IAPItemID);
                    }
                    else
                        NGUITools.SetActive(child.gameObject, false);
                    break;

                case "CarrotPriceLabel":
                    // The carrot price text is filled in even when the label is hidden. It is
                    // visible only for a purchasable carrot vehicle.
                    NGUITools.SetActive(child.gameObject, purchasable && softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM);
                    UILabel carrotPrice = child.gameObject.GetComponent<UILabel>();
                    carrotPrice.text = softCurrencyPrice.ToString();
                    break;

                case "VehicleTitle":
                    UILabel title = child.gameObject.GetComponent<UILabel>();
                    title.fontSize = GetFontSizeForLanguage();

                    if (IAPItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId && softCurrencyItemID == SoftCurrencyItem.INVALID_ITEM)
                        title.text = IAPManager.Instance.GetLocalizedTitle(IAPItemID);
                    else
                        title.text = Localizer.Instance.Localize("LABEL_SHOP_FREE_VEHICLE_TITLE_" + sortPrefix).Replace("\\n", "\n");
                    break;

                case "CheckMark":
                    if (Framework.SaveDataManager.CurrentProfile.BunnyVehicleID == characterModelID)
                        child.gameObject.GetComponent<UISprite>().alpha = 1f;
                    else
                        child.gameObject.GetComponent<UISprite>().alpha = 0f;
                    break;

                case "Background":
                    if (Framework.SaveDataManager.CurrentProfile.BunnyVehicleID == characterModelID)
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonActive";
                    else
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";
                    break;

                case "SmallCarrotSprite":
                    NGUITools.SetActive(child.gameObject, purchasable && softCurrencyItemID != SoftCurrencyItem.INVALID_ITEM);
                    break;
            }
        }
    }

    /// <summary>
    /// Creates a map pack element in the Themes window grid.
    /// </summary>
    private void InstantiateGameWorldShopElement(IAPItem IAPItemID, bool purchasable, string sortPrefix, bool p_showBestPrice, bool p_showSale, bool p_showAdvanced, string overlaySprite)
    {
        // Packs that IAPManager cannot map are skipped entirely. The grid then has fewer children,
        // and the sort prefixes of the remaining packs keep their original indices.
        if (!IAPManager.Instance.HasItemMapping(IAPItemID))
        {
            Debug.LogError("Item " + IAPItemID.IAPId + " has no item mapping in IAPManager!");
            return;
        }

        GameObject mapPack = NGUITools.AddChild(themesGrid, themeItemPrefab);
        mapPack.name = sortPrefix + "MapPack";

        foreach (Transform child in mapPack.transform)
        {
            switch (child.gameObject.name)
            {
                case "BuyButton":
                    if (purchasable)
                    {
                        child.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
                        child.gameObject.GetComponent<ThemeID>().IAPId = IAPItemID;
                        UILabel buyLabel = child.gameObject.GetComponentInChildren<UILabel>();
                        buyLabel.text = Localizer.Instance.Localize("BUTTON_BUY_BUNNY");
                    }
                    else
                        NGUITools.SetActive(child.gameObject, false);
                    break;

                case "ThemePriceLabel":
                    if (purchasable)
                    {
                        UILabel price = child.gameObject.GetComponent<UILabel>();
                        price.text = IAPManager.Instance.GetLocalizedPrice(IAPItemID);
                    }
                    else
                        NGUITools.SetActive(child.gameObject, false);
                    break;

                case "ThemeTitle":
                    UILabel title = child.gameObject.GetComponent<UILabel>();
                    title.text = IAPManager.Instance.GetLocalizedTitle(IAPItemID);
                    break;

                case "ThemeImage":
                    UISprite image = child.gameObject.GetComponent<UISprite>();
                    image.spriteName = sortPrefix + "mappack";
                    break;

                case "OverlayImage":
                    if (string.IsNullOrEmpty(overlaySprite))
                        NGUITools.SetActive(child.gameObject, false);
                    else
                    {
                        UISprite overlay = child.gameObject.GetComponent<UISprite>();
                        overlay.spriteName = overlaySprite;
                    }
                    break;

                case "CheckMark":
                    if (purchasable)
                        child.gameObject.GetComponent<UISprite>().alpha = 0f;
                    else
                        child.gameObject.GetComponent<UISprite>().alpha = 1f;
                    break;

                case "InfoButton":
                    child.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;

                    if (child.gameObject.GetComponentInChildren<UILabel>() != null)
                        child.gameObject.GetComponentInChildren<UILabel>().text = Framework.Localizer.Localize("BUTTON_READ_MORE").Replace("\\n", "\n");
                    break;

                case "SaleBanner":
                    // The best value banner and its label must use the same condition, or one
                    // would appear without the other.
                    NGUITools.SetActive(child.gameObject, purchasable && p_showBestPrice);
                    break;

                case "SaleBanner50":
                    NGUITools.SetActive(child.gameObject, purchasable && p_showSale);
                    break;

                case "AdvancedBanner":
                    // The Advanced banner shows whether or not the pack is owned, unlike the sale
                    // banners, which need purchasable to be true.
                    NGUITools.SetActive(child.gameObject, p_showAdvanced);
                    break;

                case "AdvancedLabel":
                    NGUITools.SetActive(child.gameObject, p_showAdvanced);
                    UILabel advancedLabel = child.gameObject.GetComponentsInChildren<UILabel>(true)[0];
                    advancedLabel.text = Framework.Localizer.Localize("LABEL_ADVANCED").Replace("\\n", "\n");
                    break;

                case "SaleBannerLabel":
                    NGUITools.SetActive(child.gameObject, purchasable && p_showBestPrice);
                    UILabel saleLabel = child.gameObject.GetComponentsInChildren<UILabel>(true)[0];
                    saleLabel.text = Framework.Localizer.Localize("LABEL_BEST_VALUE").Replace("\\n", "\n");
                    break;

                // Every part of the popup is deactivated here. OnThemeInfoButtonClicked activates
                // the popup root, and with it the parts, as none of them is active.
                case "GameWorldInfoShopElement":
                    child.gameObject.GetComponent<ThemePopUp>().IAPItemID = IAPItemID;

                    // Fill the information popup and keep it hidden until the info button is clicked.
                    foreach (Transform popupChild in child)
                    {
                        switch (popupChild.gameObject.name)
                        {
                            case "BuyNowButton":
                                if (purchasable)
                                {
                                    popupChild.GetComponentsInChildren<UILabel>(true)[0].text = Localizer.Instance.Localize("BUTTON_BUY_BUNNY");
                                    // For a purchasable pack, the popup's buy button is labelled
                                    // but kept hidden like the rest of the popup. For an owned
                                    // pack it is destroyed, so it cannot be shown when the info
                                    // button opens the popup.
                                    NGUITools.SetActive(popupChild.gameObject, false);
                                }
                                else
                                    UnityEngine.Object.Destroy(popupChild.gameObject);
                                break;

                            case "ContentLabel":
                                popupChild.gameObject.GetComponent<UILabel>().text = IAPManager.Instance.GetLocalizedDescription(IAPItemID);
                                NGUITools.SetActive(popupChild.gameObject, false);
                                break;

                            case "PopUpTitle":
                                popupChild.gameObject.GetComponent<UILabel>().text = IAPManager.Instance.GetLocalizedTitle(IAPItemID);
                                NGUITools.SetActive(popupChild.gameObject, false);
                                break;

                            case "CloseButton":
                                NGUITools.SetActive(popupChild.gameObject, false);
                                break;

                            case "PopUpBackground":
                                NGUITools.SetActive(popupChild.gameObject, false);
                                break;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Renders all map packs in the Themes window.
    /// </summary>
    public void RenderShopGameWorldsWindow()
    {
        themesCarrotAmountLabel.text = Framework.SaveDataManager.GlobalData.CoinsCount.ToString();

        ClearChildren(themesGrid);

        // This array is read by the same index as mapPacks below, so both arrays must keep the
        // same length and order. A shorter overlaySprites array would throw an index error.
        string[] overlaySprites = new string[]
        {
            "BMR2_3rdGrade_ShopOverlaySymbol_AllOperators",
            "BMR2_3rdGrade_ShopOverlaySymbol_PlusAndMinus",
            "BMR2_3rdGrade_ShopOverlaySymbol_Multiplication",
            "BMR2_3rdGrade_ShopOverlaySymbol_Division",
            "BMR2_3rdGrade_ShopOverlaySymbol_Fractions",
            "BMR2_3rdGrade_ShopOverlaySymbol_Equation"
        };

        IAPItem[] mapPacks = new IAPItem[]
        {
            LevelIAPItems.alloperationlevels,
            LevelIAPItems.plusandminuslevels,
            LevelIAPItems.multiplicationlevels,
            LevelIAPItems.divisionlevels,
            LevelIAPItems.fractionlevels,
            LevelIAPItems.equationlevels
        };

        bool showBestPrice = true;
        // The 50 percent banner is shown only when the Easy Save key "MarketingString" exists and
        // its value contains "SummerSale50". When the key is missing, Load is never reached.
        bool showSale = ES2.Exists("MarketingString") && ES2.Load<string>("MarketingString").Contains("SummerSale50");
        // This returns the position of the equation pack in mapPacks, or -1 if that pack is
        // removed. With -1, no pack gets the Advanced banner.
        int advancedIndex = Array.FindIndex(mapPacks, item => item.IAPId == LevelIAPItems.equationlevels.IAPId);

        for (int i = 0; i < mapPacks.Length; i++)
        {
            IAPItem mapPack = mapPacks[i];
            // The prefix is two digits, so indices 0 to 9 become "00" to "09". For example, i = 3
            // gives "03MapPack" and the sprite "03mappack". The prefix therefore names the grid
            // child and also selects the artwork, so reordering mapPacks without reordering the
            // art changes which image a pack shows. Indices from 10 up are used as they are.
            string sortPrefix = i < 10 ? "0" + i.ToString() : i.ToString();

            // The all-operations pack alone gets the best value banner. Its purchasability also
            // depends on the single packs, while each single pack becomes unbuyable once the
            // all-operations pack is owned.
            if (mapPacks[i].IAPId == LevelIAPItems.alloperationlevels.IAPId)
                InstantiateGameWorldShopElement(mapPack, IsAllOperationsPackPurchasable(), sortPrefix, showBestPrice, showSale, false, overlaySprites[i]);
            else
                InstantiateGameWorldShopElement(mapPack, IsLevelPackPurchaseable(mapPack), sortPrefix, false, showSale, advancedIndex == i, overlaySprites[i]);
        }

        themesGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Renders all Bunny Slots in the Bunnies Window.
    /// </summary>
	/// <remarks>
    ///	Does not handle any button toggling. That is handled when the Bunny window is instantiated.
    /// </remarks>
    public void RenderShopBunniesWindow()
    {
        // Get information about saved profiles.
        ProfileSaveData[] profiles = Framework.SaveDataManager.LoadAllProfiles();

        GameObject slotsHolder = GameObject.Find("BunnySlotsHolder");

        for (int i = 0; i < slotCount; ++i)
        {
            // The slot children are looked up by the names "1" through slotCount. Raising
            // slotCount without adding matching children makes FindChild return null, and this
            // line then throws.
            GameObject slot = slotsHolder.transform.FindChild((i + 1).ToString()).gameObject;
            int profileId = i + 1;
            IAPItem IAP = SlotIAPItems.GetPlayerSlotIAPItem(profileId);

            // Make sure the player profile exists and has data.
            if (i < profiles.Length && profileId != profiles[i].PlayerId)
                Debug.LogError("ShopMenu: Profile id mismatch: " + profileId + " != " + profiles[i].PlayerId);

            // Display the Edit button if player profile exists or it's the first slot.
            bool isProfileCreated = i == 0 ? true : (i < profiles.Length ? (profiles[i].IsCreated ? true : false) : false);
            // The first two slots can never be bought. From the third slot on, a slot is for sale
            // only until its IAP item is owned.
            bool canBuySlot = i < 2 ? false : !GameManager.Instance.IsIAPItemBought(IAP);

            foreach (Transform j in slot.transform)
            {
                // Assign ProfileSlotID to respective gameobjects.
                if (j.gameObject.name == "BoxBg" && isProfileCreated)
                    j.gameObject.GetComponent<ProfileSlotID>().playerId = profileId;


                // Display the character portrait.
                if (j.gameObject.name == "RenderToTextureImage")
                    GameManager.Instance.SetPortraitImage(profiles, i, j);

                // Call the respective function for the proper button.
                if (isProfileCreated && profileId == Framework.SaveDataManager.CurrentProfile.PlayerId)
                {
                    // Deactivate the plus sign, price label and checkmark.
                    if (j.gameObject.name == "PlusSign")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "PriceLabel")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "CheckMark")
                        NGUITools.SetActive(j.gameObject, true);

                    // Activate the bunny image.
                    if (j.gameObject.name == "BlankBunnyIcon")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "BunnyIcon")
                        NGUITools.SetActive(j.gameObject, true);

                    // Toggle to the edit button.
                    if (j.gameObject.name == "SlotButton")
                    {
                        // Localize the label.
                        UILabel buttonLabel = j.gameObject.GetComponentInChildren<UILabel>();

                        if (buttonLabel != null)
                            buttonLabel.text = editLabelString;

                        // Assign profile number and method to the button.
                        j.gameObject.GetComponent<ProfileSlotID>().playerId = profileId;
                        j.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
                        j.gameObject.GetComponent<ProfileSlotID>().action = SlotButtonAction.Edit;
                    }
                }
                else if (isProfileCreated)
                {
                    // Deactivate the plus sign, price label and checkmark.
                    if (j.gameObject.name == "PlusSign")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "PriceLabel")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "CheckMark")
                        NGUITools.SetActive(j.gameObject, false);

                    // Activate the bunny image.
                    if (j.gameObject.name == "BlankBunnyIcon")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "BunnyIcon")
                        NGUITools.SetActive(j.gameObject, true);

                    // Toggle to the edit button.
                    if (j.gameObject.name == "SlotButton")
                    {
                        // Localize the label.
                        UILabel buttonLabel = j.gameObject.GetComponentInChildren<UILabel>();

                        if (buttonLabel != null)
                            buttonLabel.text = editLabelString;

                        // Assign profile number and method to the button.
                        j.gameObject.GetComponent<ProfileSlotID>().playerId = profileId;
                        j.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
                        j.gameObject.GetComponent<ProfileSlotID>().action = SlotButtonAction.Edit;
                    }
                }
                else if (canBuySlot)
                {
                    // Deactivate the checkmark.
                    if (j.gameObject.name == "CheckMark")
                        NGUITools.SetActive(j.gameObject, false);

                    // Activate the bunny image.
                    if (j.gameObject.name == "BunnyIcon")
                        NGUITools.SetActive(j.gameObject, false);

                    // Check which profile number this buy button is for and show the relevant IAPItem's PriceLabel text.
                    if (j.gameObject.name == "PriceLabel")
                    {
                        UILabel price = j.gameObject.GetComponent<UILabel>();
                        price.text = IAPManager.Instance.GetLocalizedPrice(IAP);
                    }

                    // Toggle to the buy button.
                    if (j.gameObject.name == "SlotButton")
                    {
                        // Localize the label.
                        UILabel buttonLabel = j.gameObject.GetComponentInChildren<UILabel>();
                        // Unlike the Edit branches, this branch and the Create branch assume the
                        // slot button has a label. A button without one throws here.
                        buttonLabel.text = buyLabelString;

                        // Assign profile number and method to the button.
                        ProfileSlotID t_SlotID = j.gameObject.GetComponent<ProfileSlotID>();
                        t_SlotID.playerId = profileId;
                        j.gameObject.GetComponent<ProfileSlotID>().action = SlotButtonAction.Buy;
                        t_SlotID.IAPId = IAP;
                        j.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
                    }
                }
                else
                {
                    // Deactivate the checkmark and price label.
                    if (j.gameObject.name == "CheckMark")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "PlusSign")
                        NGUITools.SetActive(j.gameObject, false);

                    if (j.gameObject.name == "PriceLabel")
                        NGUITools.SetActive(j.gameObject, false);

                    // Activate the blank bunny image.
                    if (j.gameObject.name == "BlankBunnyIcon")
                        NGUITools.SetActive(j.gameObject, true);

                    if (j.gameObject.name == "BunnyIcon")
                        NGUITools.SetActive(j.gameObject, false);

                    // Toggle to the create button.
                    if (j.gameObject.name == "SlotButton")
                    {
                        // Localize the label.
                        UILabel buttonLabel = j.gameObject.GetComponentInChildren<UILabel>();
                        buttonLabel.text = createLabelString;

                        // Assign profile number and method to the button.
                        j.gameObject.GetComponent<ProfileSlotID>().playerId = profileId;
                        j.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;
                        j.gameObject.GetComponent<ProfileSlotID>().action = SlotButtonAction.Create;
                    }
                }
            }
        }

        // A garbage collection is forced after the slot portraits are set.
        System.GC.Collect();
    }

    /// <summary>
    /// Activates the Themes window.
    /// </summary>
    private void ActivateThemesWindow()
    {
        // Unlike the click handler, this method does not set m_SubWindowId, so back-button routing
        // keeps its previous value.
        themesGrid.GetComponent<UIGrid>().repositionNow = true;

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);

        TweenPosition tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(themesWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, themesBackButton);
    }

    /// <summary>
    /// Activates the Game Worlds Window in Themes window.
    /// </summary>
    private void ActivateAndRenderShopGameWorldsWindow()
    {
        RenderShopGameWorldsWindow();
        // Unlike the click handler, this method does not set m_SubWindowId. When it is called from
        // Initialise, m_SubWindowId already holds "ThemesWindow".
        themesGrid.GetComponent<UIGrid>().repositionNow = true;

        MenuManager.Instance.ShowHide3DBunny("ShopMenu", 0f, false);

        TweenPosition tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(themesWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, themesBackButton);
    }

    
    /// <summary>
    /// Activates the category window moving from bunnies window.
    /// </summary>
    private void ActivateCategoryWindowFromBunnies()
    {
        // Only the Bunny Info window is slid away; the Play, Edit and Create buttons all live
        // there.
        TweenPosition tween = TweenPosition.Begin(bunnyInfoWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;
        
        tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, 0f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, categoryBackButton);
    }

    /// <summary>
    /// Activates the Category Window.
    /// </summary>
    private void ActivateCategoriesWindow()
    {
        // The Vehicles window is not moved here, unlike the other sub windows.
        TweenPosition tween = TweenPosition.Begin(bunnyInfoWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(themesWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(bunnyWindow, 0.5f, new Vector3(0f, -2000f, 0f));
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0f;

        tween = TweenPosition.Begin(categoryWindow, 0.5f, new Vector3(0f, 0f, 0f));  
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = 0.25f;

        SetParentActive(backButtons, categoryBackButton);
    }
#endregion

#region VehiclesMenuHandlers
    /// <summary>
    /// Renders all vehicles in the Vehicles window.
    /// </summary>
    public void RenderShopVehiclesWindow()
    {
        vehiclesCarrotAmountLabel.text = Framework.SaveDataManager.GlobalData.CoinsCount.ToString();

        ClearChildren(vehiclesGrid);

        CharacterModels[] models = new CharacterModels[]
        {
            CharacterModels.Bunny,
            CharacterModels.BunnyWings,
            CharacterModels.BunnyBook,
            CharacterModels.BunnyCarpet,
            CharacterModels.BunnyHelicopter,
            CharacterModels.BroomBunny,
            CharacterModels.BunnyHoverboard,
            CharacterModels.RocketBunny,
            CharacterModels.DragonBunny
        };

        string[] vehicleIcons = new string[] { "basicBunny", "wingsBunny", "bookBunny", "carpetBunny", "helicopterBunny", "broomBunny", "hoverBunny", "rocketBunny", "dragonBunny" };

        for (int i = 0; i < models.Length; i++)
        {
            string sortPrefix = i < 10 ? "0" + i.ToString() : i.ToString();

            // The basic bunny is always owned.
            if (models[i] == CharacterModels.Bunny)
            {
                // The basic bunny is created with purchasable set to false, so a click on it
                // always selects it and never shows the buy button.
                InstantiateVehicleShopElement(IAPItem.IAP_NO_ITEM, SoftCurrencyItem.INVALID_ITEM, false, sortPrefix, vehicleIcons[i], models[i], 0);
                continue;
            }

            IAPItem iapItem = VehicleIAPItems.GetCharacterModelIAPIItem(models[i]);
            SoftCurrencyItem softCurrencyItem = SoftCurrencyMapping.GetVehicleCurrencyItem(models[i]);
            // The price asset is loaded by the enum's name from Resources, for example
            // "GAME_SkinSoftCurrencyPrice/RocketBunny". Renaming an enum member breaks the lookup,
            // and Resources.Load then returns null.
            SO_SoftCurrencySkinPrices prices = Resources.Load("GAME_SkinSoftCurrencyPrice/" + models[i].ToString()) as SO_SoftCurrencySkinPrices;

            // When a vehicle has a carrot item but its price asset is missing, an error is logged
            // and the vehicle is sold through its IAP item instead.
            if (softCurrencyItem != SoftCurrencyItem.INVALID_ITEM && prices != null)
            {
                int price = prices.GetPriceInCarrots();
                InstantiateVehicleShopElement(IAPItem.IAP_NO_ITEM, softCurrencyItem, GameManager.Instance.IsSoftCurrencyItemPurchasable(softCurrencyItem, iapItem), sortPrefix, vehicleIcons[i], models[i], price);
            }
            else
            {
                if (softCurrencyItem != SoftCurrencyItem.INVALID_ITEM)
                    Debug.LogError("Vehicle has enum, but not scriptable object: " + models[i]);

                InstantiateVehicleShopElement(iapItem, SoftCurrencyItem.INVALID_ITEM, IsIAPItemPurchaseable(iapItem), sortPrefix, vehicleIcons[i], models[i], 0);
            }
        }

        vehiclesGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Event Listener for a vehicle in Vehicles window. Previews a purchasable vehicle or selects an owned one.
    /// </summary>
    /// <param name="sender">The clicked vehicle.</param>
    private void OnVehicleClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        VehicleID vehicleId = sender.GetComponent<VehicleID>();
        IAPItem iapItem = vehicleId.IAPId;
        SoftCurrencyItem softCurrencyItem = vehicleId.softCurrencyItemID;
        CharacterModels model = vehicleId.characterModel;
        int softCurrencyPrice = vehicleId.softCurrencyPrice;
        bool isPurchasable = vehicleId.isPurchasable;

        if (isPurchasable)
        {
            // Deselect all vehicles but the one in use.
            foreach (Transform vehicle in vehiclesGrid.transform)
            {
                // The vehicle in use keeps its look, and only the previewed one shows the preview
                // background.
                if (vehicle.gameObject.GetComponent<VehicleID>().characterModel != Framework.SaveDataManager.CurrentProfile.BunnyVehicleID)
                {
                    foreach (Transform child in vehicle)
                    {
                        if (child.gameObject.name == "Background")
                            child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";
                    }
                }
            }

            // Mark the clicked vehicle as previewed.
            foreach (Transform child in sender.transform)
            {
                if (child.gameObject.name == "Background")
                    child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonPreview";
            }

            NGUITools.SetActive(shopBuyItemButton, true);

            BuyItemButton buyButton = shopBuyItemButton.GetComponent<BuyItemButton>();
            // The buy button is filled in completely for vehicles, with the skin set to invalid,
            // so a carrot purchase changes only the vehicle.
            buyButton.softCurrency = softCurrencyItem != SoftCurrencyItem.INVALID_ITEM;
            buyButton.shopItemType = ShopItemType.Vehicle;
            buyButton.skinID = BunnyBodyDecals.INVALID_SKIN;
            buyButton.modelID = model;
            buyButton.IAPId = iapItem;
            buyButton.softCurrencyItemID = softCurrencyItem;
            buyButton.softCurrencyPrice = softCurrencyPrice;

            MenuModelChanger.Instance.LoadCharacterModel(model);
            MenuModelChanger.Instance.currentModel = model;
            BunnyModification.Instance.ChangeGender(Framework.SaveDataManager.CurrentProfile.BunnyGenderID);
            BunnyModification.Instance.ChangeBodyDecal(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
            BunnyModification.Instance.ChangeMainColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
            BunnyModification.Instance.SetBunnyAppearence();
        }
        else
        {
            Debug.Log("Item is not IAP or user has bought it already.");

            MenuModelChanger.Instance.LoadCharacterModel(model);
            // An owned vehicle is selected at once and saved below. A purchasable one is only
            // previewed, and OnVehiclesBackButtonClicked reloads the profile's vehicle.
            Framework.SaveDataManager.CurrentProfile.BunnyVehicleID = model;
            BunnyModification.Instance.ChangeMainColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
            BunnyModification.Instance.ChangeBodyDecal(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
            BunnyModification.Instance.ChangeGender(Framework.SaveDataManager.CurrentProfile.BunnyGenderID);
            BunnyModification.Instance.SetBunnyAppearence();

            // Deselect all vehicles.
            foreach (Transform vehicle in vehiclesGrid.transform)
            {
                foreach (Transform child in vehicle)
                {
                    if (child.gameObject.name == "Background")
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";

                    if (child.gameObject.name == "CheckMark")
                        child.gameObject.GetComponent<UISprite>().alpha = 0f;
                }
            }

            // Select the clicked vehicle.
            foreach (Transform child in sender.transform)
            {
                if (child.gameObject.name == "Background")
                    child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonActive";

                if (child.gameObject.name == "CheckMark")
                    child.gameObject.GetComponent<UISprite>().alpha = 1f;
            }

            SaveDataManager.Instance.SaveAll();
            NGUITools.SetActive(shopBuyItemButton, false);
        }

        // The shown model is kept in runtime storage while the Vehicles window is open. It is
        // removed when that window is left with its back button.
        Framework.RuntimeDataStorage.Save("VehiclesMenuCharacterModel", (int)model);
        UserHasChangedBunnyOutlook = true;
    }

    /// <summary>
    /// Event Listener for the buy item button in Vehicles and Bunny Items windows.
    /// </summary>
    /// <param name="sender">The buy item button.</param>
    private void OnBuyItemClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        BuyItemButton buyButton = sender.GetComponent<BuyItemButton>();
        bool softCurrency = buyButton.softCurrency;
        BunnyBodyDecals skinId = buyButton.skinID;
        CharacterModels modelId = buyButton.modelID;
        IAPItem iapItem = buyButton.IAPId;
        SoftCurrencyItem softCurrencyItem = buyButton.softCurrencyItemID;
        int softCurrencyPrice = buyButton.softCurrencyPrice;

        if (softCurrency)
        {
            // A price equal to the balance is allowed, leaving 0 carrots, and a price of 0 always
            // passes. Carrots are taken before the item is unlocked and saved, all in one call.
            if (Framework.SaveDataManager.GlobalData.CoinsCount >= softCurrencyPrice)
            {
                Framework.SaveDataManager.GlobalData.CoinsCount -= softCurrencyPrice;

                // Skin purchases carry a valid skin and the basic model; vehicle purchases carry
                // an invalid skin and a real model. Only the matching profile field changes.
                if (skinId != BunnyBodyDecals.INVALID_SKIN)
                    Framework.SaveDataManager.CurrentProfile.BunnySkinID = skinId;

                if (modelId != CharacterModels.Bunny)
                    Framework.SaveDataManager.CurrentProfile.BunnyVehicleID = modelId;

                GameManager.Instance.UnlockSoftCurrencyItem(softCurrencyItem);
                NGUITools.SetActive(shopBuyItemButton, false);
                UpdateCarrotSackLabels();
                SaveDataManager.Instance.SaveAll();

                // Refresh the Bunny Items window.
                foreach (Transform item in itemsGrid.transform)
                {
                    BunnyBodyDecals itemSkin = item.gameObject.GetComponent<BunnyItemID>().skinID;
                    SoftCurrencyItem itemSoftCurrency = item.gameObject.GetComponent<BunnyItemID>().softCurrencyItemID;

                    foreach (Transform child in item)
                    {
                        if (child.gameObject.name == "Background" && itemSkin == Framework.SaveDataManager.CurrentProfile.BunnySkinID)
                            child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonActive";
                        else if (child.gameObject.name == "Background")
                            child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";

                        if (child.gameObject.name == "CheckMark" && itemSkin == Framework.SaveDataManager.CurrentProfile.BunnySkinID)
                            child.gameObject.GetComponent<UISprite>().alpha = 1f;
                        else if (child.gameObject.name == "CheckMark")
                            child.gameObject.GetComponent<UISprite>().alpha = 0f;

                        // Price labels are hidden for every item the player now owns, not only the
                        // one just bought. The Bunny Items grid is patched in place, while the
                        // vehicles grid is rebuilt instead.
                        if (child.gameObject.name == "SmallCarrotSprite" && Framework.SaveDataManager.GlobalData.PurchasedSoftCurrencyItems.Contains(itemSoftCurrency.ToString()))
                            NGUITools.SetActive(child.gameObject, false);

                        if (child.gameObject.name == "CarrotPriceLabel" && Framework.SaveDataManager.GlobalData.PurchasedSoftCurrencyItems.Contains(itemSoftCurrency.ToString()))
                            NGUITools.SetActive(child.gameObject, false);
                    }
                }

                if (modelId != CharacterModels.Bunny)
                    RenderShopVehiclesWindow();

                Framework.SoundManager.Play("MenuPurchase");
            }
            else
            {
                NotEnoughCurrencyDialog dialog = Framework.MenuManager.CreateDialog(DialogType.NotEnoughCurrency, string.Empty) as NotEnoughCurrencyDialog;
                dialog.Title = Framework.Localizer.Localize("DIALOG_NOT_ENOUGH_CURRENCY_TITLE");
                dialog.Message = Framework.Localizer.Localize("DIALOG_NOT_ENOUGH_CURRENCY_MESSAGE");
                dialog.GetMoreCurrencyButtonText = Framework.Localizer.Localize("DIALOG_NOT_ENOUGH_CURRENCY_BUTTON");
                // The get more currency action is an empty method, so that button in the dialog
                // does nothing beyond what the dialog itself does.
                dialog.GetMoreCurrencyClickAction = GetMoreCurrencyButtonAction;
                Framework.MenuManager.ShowDialog(dialog);
            }
        }
        else
            IAPManager.Instance.Purchase(iapItem);
    }

    /// <summary>
    /// Action of the get more currency button in the not enough currency dialog.
    /// </summary>
    private void GetMoreCurrencyButtonAction()
    {
    }
#endregion

#region BunnyItemsMenuHandlers
    /// <summary>
    /// Renders all items in the Bunny Items window.
    /// </summary>
    public void RenderShopItemsWindow()
    {
        bunnyWindowCarrotAmountLabel.text = Framework.SaveDataManager.GlobalData.CoinsCount.ToString();

        ClearChildren(itemsGrid);

        // The order that defines the sort prefix of each skin.
        BunnyBodyDecals[] skins = new BunnyBodyDecals[]
        {
            BunnyBodyDecals.Blank,
            BunnyBodyDecals.Giraffe,
            BunnyBodyDecals.Square,
            BunnyBodyDecals.Stripe,
            BunnyBodyDecals.Spots,
            BunnyBodyDecals.WindSuit,
            BunnyBodyDecals.Star,
            BunnyBodyDecals.Flames,
            BunnyBodyDecals.Heart,
            BunnyBodyDecals.Flower,
            BunnyBodyDecals.Pirate,
            BunnyBodyDecals.VillainMask
        };

        // The order the skins are displayed in.
        BunnyBodyDecals[] finalSortedSkinsItems = new BunnyBodyDecals[]
        {
            BunnyBodyDecals.Blank,
            BunnyBodyDecals.Star,
            BunnyBodyDecals.Flower,
            BunnyBodyDecals.Square,
            BunnyBodyDecals.Giraffe,
            BunnyBodyDecals.Stripe,
            BunnyBodyDecals.Spots,
            BunnyBodyDecals.WindSuit,
            BunnyBodyDecals.Flames,
            BunnyBodyDecals.Heart,
            BunnyBodyDecals.Pirate,
            BunnyBodyDecals.VillainMask
        };

        for (int j = 0; j < finalSortedSkinsItems.Length; j++)
        {
            // The display order comes from finalSortedSkinsItems, but the sort prefix comes from
            // each skin's position in skins. For example, Star is created second, yet its index in
            // skins is 6, so it becomes "06Item" with sprite "06skin" and title key
            // "LABEL_SHOP_SKIN_TITLE_06". Changing the order of skins therefore changes the
            // artwork and text of each item. A skin missing from skins gives an index of -1, and
            // skins[-1] throws.
            int index = Array.FindIndex(skins, item => item == finalSortedSkinsItems[j]);
            string sortPrefix = index < 10 ? "0" + index.ToString() : index.ToString();

            // The IAP item, carrot item and price asset are all looked up from the skins entry;
            // they are not taken from the display list.
            IAPItem iapItem = SkinIAPItems.GetCharacterSkinIAPIItem(skins[index]);
            SoftCurrencyItem softCurrencyItem = SoftCurrencyMapping.GetDecalCurrencyItem(skins[index]);
            SO_SoftCurrencySkinPrices prices = Resources.Load("GAME_SkinSoftCurrencyPrice/" + skins[index].ToString()) as SO_SoftCurrencySkinPrices;

            // The blank skin is always owned.
            if (skins[index] == BunnyBodyDecals.Blank)
            {
                // The blank skin is created with no IAP item, no carrot item and purchasable set
                // to false, so clicking it always falls through to the select branch.
                InstantiateItemShopElement(IAPItem.IAP_NO_ITEM, false, sortPrefix, skins[index], SoftCurrencyItem.INVALID_ITEM, 0);
                continue;
            }

            // A skin is sold for carrots only when it has both a carrot item and a price asset.
            // Without the asset it falls back to real money pricing through its IAP item.
            if (softCurrencyItem != SoftCurrencyItem.INVALID_ITEM && prices != null)
            {
                int price = prices.GetPriceInCarrots();
                InstantiateItemShopElement(IAPItem.IAP_NO_ITEM, GameManager.Instance.IsSoftCurrencyItemPurchasable(softCurrencyItem, iapItem), sortPrefix, skins[index], softCurrencyItem, price);
            }
            else
                InstantiateItemShopElement(iapItem, IsIAPItemPurchaseable(iapItem), sortPrefix, skins[index], SoftCurrencyItem.INVALID_ITEM, 0);
        }

        itemsGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Event Listener for an item in Bunny Items window. Previews a purchasable item or selects an owned one.
    /// </summary>
    /// <param name="sender">The clicked item.</param>
    private void OnItemClicked(GameObject sender)
    {
        Framework.SoundManager.Play("MenuClick");

        BunnyItemID itemId = sender.GetComponent<BunnyItemID>();
        IAPItem iapItem = itemId.IAPId;
        SoftCurrencyItem softCurrencyItem = itemId.softCurrencyItemID;
        BunnyBodyDecals skinId = itemId.skinID;
        BunnyColor colorId = itemId.colorID;
        ShopItemType itemType = itemId.itemType;
        int softCurrencyPrice = itemId.softCurrencyPrice;
        bool isPurchasable = itemId.isPurchasable;

        // The preview path applies only to an unowned real money item. The buy button is set up
        // for IAP only, so its other fields keep whatever a previous preview left in them;
        // OnBuyItemClicked reads only IAPId when softCurrency is false.
        if (isPurchasable && softCurrencyItem == SoftCurrencyItem.INVALID_ITEM && iapItem.IAPId != IAPItem.IAP_NO_ITEM.IAPId && !GameManager.Instance.IsIAPItemBought((IAPItem)iapItem.ToString()))
        {
            // Deselect all items but the one in use.
            foreach (Transform item in itemsGrid.transform)
            {
                // The item in use keeps its look, so the player can see both the current skin and
                // the one being previewed.
                if (item.gameObject.GetComponent<BunnyItemID>().skinID != Framework.SaveDataManager.CurrentProfile.BunnySkinID)
                {
                    foreach (Transform child in item)
                    {
                        if (child.gameObject.name == "Background")
                            child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";
                    }
                }
            }

            // Mark the clicked item as previewed.
            foreach (Transform child in sender.transform)
            {
                if (child.gameObject.name == "Background")
                    child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonPreview";
            }

            NGUITools.SetActive(shopBuyItemButton, true);
            shopBuyItemButton.GetComponent<BuyItemButton>().softCurrency = false;
            shopBuyItemButton.GetComponent<BuyItemButton>().IAPId = iapItem;

            BunnyModification.Instance.ChangeBodyDecal(skinId);
            MenuModelChanger.Instance.currentSkin = skinId;
            BunnyModification.Instance.SetBunnyAppearence();
        }
        else if (isPurchasable && softCurrencyItem != SoftCurrencyItem.INVALID_ITEM && !Framework.SaveDataManager.GlobalData.PurchasedSoftCurrencyItems.Contains(softCurrencyItem.ToString()))
        {
            NGUITools.SetActive(shopBuyItemButton, true);

            BuyItemButton buyButton = shopBuyItemButton.GetComponent<BuyItemButton>();
            buyButton.softCurrency = true;
            buyButton.shopItemType = itemType;
            buyButton.skinID = skinId;
            // modelID is set to Bunny so that a carrot purchase from this window never changes the
            // vehicle; OnBuyItemClicked changes the vehicle only for other models.
            buyButton.modelID = CharacterModels.Bunny;
            buyButton.IAPId = IAPItem.IAP_NO_ITEM;
            buyButton.softCurrencyItemID = softCurrencyItem;
            buyButton.softCurrencyPrice = softCurrencyPrice;

            BunnyModification.Instance.ChangeBodyDecal(skinId);
            BunnyModification.Instance.SetBunnyAppearence();

            // Show the item in use as selected.
            foreach (Transform item in itemsGrid.transform)
            {
                BunnyBodyDecals itemSkin = item.gameObject.GetComponent<BunnyItemID>().skinID;

                foreach (Transform child in item)
                {
                    if (child.gameObject.name == "Background" && itemSkin == Framework.SaveDataManager.CurrentProfile.BunnySkinID)
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonActive";
                    else if (child.gameObject.name == "Background")
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";

                    if (child.gameObject.name == "CheckMark" && itemSkin == Framework.SaveDataManager.CurrentProfile.BunnySkinID)
                        child.gameObject.GetComponent<UISprite>().alpha = 1f;
                    else if (child.gameObject.name == "CheckMark")
                        child.gameObject.GetComponent<UISprite>().alpha = 0f;
                }
            }

            // Mark the clicked item as previewed.
            foreach (Transform child in sender.transform)
            {
                if (child.gameObject.name == "Background")
                    child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonPreview";
            }
        }
        else
        {
            // A click sets either the skin or the colour, never both. An item with both ids valid,
            // or both invalid, changes neither, but it is still saved and shown as selected.
            if (skinId != BunnyBodyDecals.INVALID_SKIN && colorId == BunnyColor.INVALID_COLOR)
            {
                Framework.SaveDataManager.CurrentProfile.BunnySkinID = skinId;
                BunnyModification.Instance.ChangeBodyDecal(skinId);
            }

            if (skinId == BunnyBodyDecals.INVALID_SKIN && colorId != BunnyColor.INVALID_COLOR)
            {
                switch (colorId)
                {
                    case BunnyColor.White:
                        Framework.SaveDataManager.CurrentProfile.BunnyColor = Color.white;
                        BunnyModification.Instance.ChangeMainColor(Color.white);
                        break;
                    case BunnyColor.Yellow:
                        Framework.SaveDataManager.CurrentProfile.BunnyColor = new Color(1f, 0.8f, 0f);
                        BunnyModification.Instance.ChangeMainColor(new Color(1f, 0.8f, 0f));
                        break;
                    case BunnyColor.Blue:
                        Framework.SaveDataManager.CurrentProfile.BunnyColor = new Color(0.33f, 0.866f, 0.996f);
                        BunnyModification.Instance.ChangeMainColor(new Color(0.33f, 0.866f, 0.996f));
                        break;
                    case BunnyColor.Pink:
                        Framework.SaveDataManager.CurrentProfile.BunnyColor = new Color(1f, 0.4f, 0.6f);
                        BunnyModification.Instance.ChangeMainColor(new Color(1f, 0.4f, 0.6f));
                        break;
                    case BunnyColor.Green:
                        Framework.SaveDataManager.CurrentProfile.BunnyColor = new Color(0.521f, 0.854f, 0.00117f);
                        BunnyModification.Instance.ChangeMainColor(new Color(0.521f, 0.854f, 0.00117f));
                        break;
                    case BunnyColor.Black:
                        Framework.SaveDataManager.CurrentProfile.BunnyColor = new Color(0.2f, 0.2f, 0.2f);
                        BunnyModification.Instance.ChangeMainColor(new Color(0.2f, 0.2f, 0.2f));
                        break;
                }
            }

            BunnyModification.Instance.SetBunnyAppearence();
            SaveDataManager.Instance.SaveAll();

            // Deselect all items.
            foreach (Transform item in itemsGrid.transform)
            {
                foreach (Transform child in item)
                {
                    if (child.gameObject.name == "Background")
                        child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonInactive";

                    if (child.gameObject.name == "CheckMark")
                        child.gameObject.GetComponent<UISprite>().alpha = 0f;
                }
            }

            // Select the clicked item.
            foreach (Transform child in sender.transform)
            {
                if (child.gameObject.name == "Background")
                    child.gameObject.GetComponent<UISprite>().spriteName = "shopButtonActive";

                if (child.gameObject.name == "CheckMark")
                    child.gameObject.GetComponent<UISprite>().alpha = 1f;
            }

            NGUITools.SetActive(shopBuyItemButton, false);
        }

        // The flag is set on every click, including a preview, so leaving the window rebuilds the
        // portrait and saves.
        UserHasChangedBunnyOutlook = true;
    }
#endregion

   /// <summary>
    /// Sets the Active State of the parents of componentes in the parameter.
    /// </summary>
    /// <param name="p_List">List of componentes to activate.</param>
    /// <param name="p_Activate">Only the componente(s) to be activated.</param>
    private void SetParentActive(Component[] p_List, Component p_Activate)
    {
        for (int i = 0; i < p_List.Length; i++)
        {
            // Only activate/deactivate the active/unactive elements to avoid OnEnable and OnDisable userFunctions.
            if (NGUITools.GetActive(p_List[i].transform.parent.gameObject) != (p_List[i] == p_Activate))
                NGUITools.SetActive(p_List[i].transform.parent.gameObject, p_List[i] == p_Activate);
        }
    }

    /// <summary>
    /// Clears the children UI Gameobjects of a grid. Workaround for repositioned item position bug.
    /// </summary>
    /// <param name="p_Parent">A grid of a scrollview.</param>
    private void ClearChildren(GameObject p_Parent)
    {
        // The children are first copied into a list, so destroying them does not alter the
        // transform being enumerated.
        List<Transform> childs = new List<Transform>();

        // Build the list of child game objects.
        foreach (Transform t in p_Parent.transform)
            childs.Add(t);

        // Remove all children from the release candidate list.
        foreach (Transform c in childs)
            NGUITools.Destroy(c.gameObject);
    }

    /// <summary>
    /// Updates the rendertotextureimage in bunnies window.
    /// </summary>
    private void UpdatePortraitImagesInBunniesScreen()
    {
        // Get information about saved profiles.
        ProfileSaveData[] profiles = SaveDataManager.Instance.LoadAllProfiles();

        GameObject slotsHolder = GameObject.Find("BunnySlotsHolder");

        for (int i = 0; i < slotCount; ++i)
        {
            GameObject slot = slotsHolder.transform.FindChild((i + 1).ToString()).gameObject;

            foreach (Transform j in slot.transform)
            {
                // Display the character portrait.
                if (j.gameObject.name == "RenderToTextureImage")
                    GameManager.Instance.SetPortraitImage(profiles, i, j);
            }
        }
        // A garbage collection is forced here as well, after the portraits are refreshed.
        System.GC.Collect();
    }

    /// <summary>
    /// OnApplicationPause event.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c>, application is paused.</param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Pause events are handled only while the shop is the active menu.
        if (Framework.MenuManager.ActiveMenu != "ShopMenu")
            return;

        bool hasInternet = Application.internetReachability != NetworkReachability.NotReachable;

        // Update shop only if it had no internet and have it now.
        if (shopHadInternet.HasValue && !shopHadInternet.Value && !pauseStatus && hasInternet)
            UpdateAllShopCategories();
        
        // The reachability is stored on every event, pause or resume, so the next event compares
        // against it.
        shopHadInternet = hasInternet;
    }

    /// <summary>
    /// OnApplicationQuit event.
    /// </summary>
    void OnApplicationQuit()
    {
        // Handle the Shop Menu only.
        if (Framework.MenuManager.ActiveMenu != "ShopMenu")
            return;

        // Changes to the bunny's look are committed on quit only when the shop is the active menu.
        if (UserHasChangedBunnyOutlook)
        {
            UserHasChangedBunnyOutlook = false;

            GameManager.Instance.UpdateCharacterPortrait();

            SaveDataManager.Instance.SaveAll();
        }   
    }
}
