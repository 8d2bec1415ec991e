/*
 * Tests bunny profiles, the shop and purchases in the menu scene. StartMenu loads the scene
 * offline or online and opens the main menu; each test then clicks through the UI and checks both
 * the framework's in-memory save data and, through OnDisk, what the profile files hold. Real-money
 * items are completed with Unibiller.CompletePurchaseForTest, the way a store reports a purchase,
 * or are started through the parental gate, which opens after its hold button has been held for
 * 3.2 simulated seconds. Because static shop and profile state is reset at the start of each test,
 * the menus always start from a first launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Bunny profiles, the shop and purchases (issue 5), reached in the menu scene as the player builds it.
public class ShopTests : GameTest
{
    const string Gui = "2D GUI/Interactive/";
    /// <summary>
    /// The slots are children named "1" to "8".
    /// </summary>
    const string Slots = Gui + "ShopMenu/BunnyInfoWindow/BunnySlotsHolder/";
    /// <summary>
    /// Put in front of an item id to make the store product id, as in Store + "rocketbunny".
    /// </summary>
    const string Store = "com.example.game.";

    static ISaveDataManager Saves => Framework.SaveDataManager;
    static MenuManager Menus => (MenuManager)Framework.MenuManager;
    static GameManager Game => (GameManager)Framework.GameManager;

    // First launch up to the main menu (the story's close button leads there).
    static void StartMenu(bool online = false)
    {
        // Static state is cleared so the menu scene loads the profile from disk and the bunny's
        // look counts as unchanged.
        BMR2_SaveDataManager.BMR2_ProfileData = null;
        ShopMenu.UserHasChangedBunnyOutlook = false;
        EngineHost.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        EngineHost.LoadLevelNow("menu");
        EngineHost.RunSeconds(4);
        Framework.MenuManager.ActivateMenu("MainMenu", false);
    }

    /// <summary>
    /// Throws with the path rather than returning null, so a missing object names itself; checks
    /// for absence call GameObject.Find directly.
    /// </summary>
    static GameObject Find(string path) => GameObject.Find(path) ?? throw new System.ArgumentException("no active " + path);
    /// <summary>
    /// UICamera.Click reports whether the click was handled; the path or name becomes the failure
    /// message.
    /// </summary>
    static void Click(string path) => Assert.True(UICamera.Click(Find(path)), path);
    static void Click(Component c) => Assert.True(UICamera.Click(c.gameObject), c.name);
    static string Text(string path) => Find(path).GetComponent<UILabel>().text;

    static void OpenShop(string category)
    {
        Click(Gui + "MainMenu/ShopButton");
        Click(Gui + "ShopMenu/CategoryWindow/" + category + "/Button");
        EngineHost.RunSeconds(1);   // the windows slide
    }

    // The profile as it is on disk, read without saving anything first.
    static ProfileSaveData OnDisk(int id)
    {
        var p = new ProfileSaveData(id);
        // Reads the file named by the profile's key prefix, so changes held only in memory do not
        // show.
        p.Load(p.GetSaveDataKeyPrefix() + ".txt?tag=");
        return p;
    }

    // Next through the bunny-create menus from `from` on, then the name typed in (not yet saved).
    static void NextToName(string name, string from = "BunnyCreateGenderMenu")
    {
        // SkipWhile drops the menus before `from`: starting at the color menu clicks Next on
        // color, skin and vehicle, three clicks.
        foreach (string menu in new[] { "BunnyCreateGenderMenu", "BunnyCreateColorMenu", "BunnyCreateSkinMenu", "BunnyCreateVehicleMenu" }.SkipWhile(m => m != from))
            Click(Gui + menu + "/NextButton");
        // Sets the text field directly; nothing is saved until Save is clicked.
        Find(Gui + "BunnyCreateNameMenu/NameInput").GetComponent<UIInput>().value = name;
    }

    /// <summary>
    /// Gives the material instance of the first renderer under the Player-tagged object.
    /// </summary>
    static Material BunnyMaterial() => GameObject.FindWithTag("Player").GetComponentInChildren<Renderer>().material;

    [Fact]
    public void CreatingABunnyFromAShopSlotWritesTheProfileOnlyWhenTheNameIsSaved()
    {
        StartMenu();
        OpenShop("YourBunny");
        Click(Slots + "2/SlotButton");
        Assert.Equal("BunnyCreateGenderMenu", Framework.MenuManager.ActiveMenu);
        Assert.NotNull(GameObject.Find("2D GUI/NonInteractive/MenuTransitionScreen"));   // the menus change behind a fade

        Click(Gui + "BunnyCreateGenderMenu/GirlButton");
        Click(Gui + "BunnyCreateGenderMenu/NextButton");
        // Picks the pink swatch by its color id.
        Click(Find(Gui + "BunnyCreateColorMenu").GetComponentsInChildren<BunnyColorData>().First(c => c.bunnyColorID == BunnyColor.Pink));
        Color pink = new Color(1f, 0.4f, 0.6f);
        Assert.Equal(pink, BunnyMaterial().color);
        Assert.Equal("GirlBunny", BunnyMaterial().GetTexture("_SecondTex").name);
        NextToName("Fluffy", "BunnyCreateColorMenu");
        // Before Save, slot 2's file is not created and still has the default boy gender; the girl
        // choice is held only in memory.
        Assert.False(OnDisk(2).IsCreated);
        Assert.Equal(BunnyGender.BoyBunny, OnDisk(2).BunnyGenderID);

        Click(Gui + "BunnyCreateNameMenu/SaveButton");

        ProfileSaveData saved = OnDisk(2);
        Assert.True(saved.IsCreated);
        Assert.Equal(("Fluffy", BunnyGender.GirlBunny, pink), (saved.BunnyName, saved.BunnyGenderID, saved.BunnyColor));
        // The saved bunny becomes the last used player, recorded in the global data.
        Assert.Equal(2, Saves.GlobalData.LastUsedPlayerId);
        Assert.Equal("OperatorSelectionMenu", Framework.MenuManager.ActiveMenu);

        Framework.MenuManager.ActivateMenu("MainMenu", false);
        Click(Gui + "MainMenu/YourBunnyButton");
        Click(Gui + "BunnyCreateGenderMenu/BackButton");   // back from editing keeps the new bunny active
        Assert.Equal(2, Saves.CurrentProfile.PlayerId);
    }

    [Fact]
    public void BackFromTheGenderMenuDiscardsTheNewBunny()
    {
        StartMenu();
        OpenShop("YourBunny");
        Click(Slots + "2/SlotButton");
        Click(Gui + "BunnyCreateGenderMenu/GirlButton");

        Click(Gui + "BunnyCreateGenderMenu/BackButton");

        // Back drops the half-made bunny and brings profile 1 back.
        Assert.Equal(1, Saves.CurrentProfile.PlayerId);
        Assert.False(OnDisk(2).IsCreated);
        Assert.Equal("ShopMenu", Framework.MenuManager.ActiveMenu);
        // A slot with no saved bunny is offered as "New".
        Assert.Equal("New", Text(Slots + "2/SlotButton/Label"));

        // A creation cancelled while a second bunny is active leaves no profile to reload on a later back.
        Click(Slots + "2/SlotButton");
        NextToName("Hoppy");
        Click(Gui + "BunnyCreateNameMenu/SaveButton");
        // Marks slot 3 as owned directly in the global data, without a store purchase.
        Saves.GlobalData.PurchasedIAPItemIds.Add("bunnyslot3");
        Framework.MenuManager.ActivateMenu("MainMenu", false);
        OpenShop("YourBunny");
        Click(Slots + "3/SlotButton");
        Click(Gui + "BunnyCreateGenderMenu/BackButton");
        // The slot-3 creation was cancelled, so the active bunny is still the one saved in slot 2.
        Assert.Equal("Hoppy", Saves.CurrentProfile.BunnyName);
        // Clicking a slot's background selects that bunny without editing it.
        Click(Slots + "1/BoxBg");
        Framework.MenuManager.ActivateMenu("MainMenu", false);
        Click(Gui + "MainMenu/YourBunnyButton");
        Click(Gui + "BunnyCreateGenderMenu/BackButton");
        // Back from editing keeps profile 1, not the profile of the cancelled slot 3.
        Assert.Equal(1, Saves.CurrentProfile.PlayerId);
    }

    [Fact]
    public void EditingABunnyWithAnEmptyNameKeepsItsName()
    {
        StartMenu();
        OpenShop("YourBunny");
        string name = Saves.CurrentProfile.BunnyName;
        Click(Slots + "1/SlotButton");
        Click(Gui + "BunnyCreateGenderMenu/GirlButton");
        NextToName("");

        Click(Gui + "BunnyCreateNameMenu/SaveButton");

        // The empty name is ignored, while the gender change and the created flag are saved.
        Assert.Equal((name, BunnyGender.GirlBunny, true), (OnDisk(1).BunnyName, OnDisk(1).BunnyGenderID, OnDisk(1).IsCreated));
    }

    [Fact]
    public void TheActiveBunnyIsSelectedAmongTheProfilesAndSlotsThreeToEightStayLocked()
    {
        StartMenu();
        OpenShop("YourBunny");
        Click(Slots + "2/SlotButton");
        NextToName("Second");
        Click(Gui + "BunnyCreateNameMenu/SaveButton");
        Framework.MenuManager.ActivateMenu("MainMenu", false);
        OpenShop("YourBunny");
        Assert.Equal("Second", Text(Gui + "ShopMenu/BunnyInfoWindow/NameValueLabel"));

        Click(Slots + "1/BoxBg");

        Assert.Equal(1, Saves.CurrentProfile.PlayerId);
        Assert.Equal(1, Saves.GlobalData.LastUsedPlayerId);
        // The two saved bunnies show Edit; slots 3 to 8 are not owned and show Buy.
        Assert.Equal(new[] { "Edit", "Edit", "Buy", "Buy", "Buy", "Buy", "Buy", "Buy" },
            Enumerable.Range(1, 8).Select(i => Text(Slots + i + "/SlotButton/Label")));
        Assert.True(Find(Slots + "1/CheckMark").activeInHierarchy);
    }

    [Fact]
    public void BuyingASkinWithCarrotsDeductsUnlocksEquipsAndSavesOrShowsTheNotEnoughDialog()
    {
        StartMenu();
        // 200 carrots is enough for the 150-carrot item but not for the 300-carrot one.
        Saves.GlobalData.CoinsCount = 200;
        OpenShop("Items");
        const string grid = Gui + "ShopMenu/ItemsWindow/ScrollView/Grid/";

        Click(grid + "11Item");   // Villain Mask, 300 carrots
        Click(Gui + "ShopMenu/BuyItemButton");
        // The failed buy opens the dialog and takes neither carrots nor the item.
        Assert.NotNull(Menus.CurrentDialog.GetComponent<NotEnoughCurrencyDialog>());
        Assert.Equal(200, Saves.GlobalData.CoinsCount);
        Assert.Empty(Saves.GlobalData.PurchasedSoftCurrencyItems);
        Framework.MenuManager.CloseDialog();

        Click(grid + "07Item");   // Flames, 150 carrots
        Click(Gui + "ShopMenu/BuyItemButton");

        // 200 minus 150 leaves 50.
        Assert.Equal(50, Saves.GlobalData.CoinsCount);
        Assert.Equal(BunnyBodyDecals.Flames, OnDisk(1).BunnySkinID);
        Assert.Equal("Flames", BunnyMaterial().GetTexture("_ThirdTex").name);
        // A fresh GlobalSaveData loaded from its file shows the purchase was written to disk, not
        // only kept in memory.
        var global = new GlobalSaveData();
        global.Load("GlobalSaveData.txt?tag=");
        Assert.Equal(50, global.CoinsCount);
        Assert.Equal(new[] { "FlamesSkin" }, global.PurchasedSoftCurrencyItems);
        // Once an item is owned, its carrot price is hidden.
        Assert.False(Find(grid + "07Item").transform.FindChild("CarrotPriceLabel").gameObject.activeSelf);
    }

    [Fact]
    public void BuyingWithRealMoneyPassesTheGateButTheStoreAnswersUnpaidAndRestoreFindsNothing()
    {
        StartMenu(online: true);
        Click(Gui + "MainMenu/ParentsButton");   // a gate left with back runs its close handling
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.False(Menus.IsParentalGateActive);
        OpenShop("Themes");

        Click(Gui + "ShopMenu/ThemesWindow/ScrollView/Grid/01MapPack/BuyButton");
        // Holding for 3.2 simulated seconds and then releasing gets past the gate.
        UICamera.Press(Find(Gui + "ParentalGateDialog(Clone)/HoldButton"));
        EngineHost.RunSeconds(3.2f);
        UICamera.Release();
        EngineHost.RunFrames(2);

        // The gate's parent result goes back to the shop that asked for it, and the restore on
        // first purchase has run.
        Assert.True(Menus.IsParentResult);
        Assert.Equal("ShopMenu", Framework.MenuManager.ActiveMenu);   // not the left gate's ParentsMenu
        Assert.True(Saves.GlobalData.IsRestoreIAPCalled);
        Assert.Null(GameObject.Find("2D GUI/NonInteractive/PurchasingScreen"));
        // The store did not report a payment, so the pack stays unbought and level 3 of map 0
        // stays locked.
        Assert.False(Framework.GameManager.IsIAPItemBought(LevelIAPItems.plusandminuslevels));
        Assert.True(Game.IsLevelLocked(0, 3));

        ((IAPManager)Framework.IAPManager).RestoreAllPurchasedItems(true);
        Assert.Empty(Saves.GlobalData.PurchasedIAPItemIds);
        Assert.Equal("Buy", Text(Gui + "ShopMenu/ThemesWindow/ScrollView/Grid/01MapPack/BuyButton/Label"));

        // An item the catalogue lacks closes the purchasing screen, on a first purchase (after its restore) as on a later one.
        foreach (bool first in new[] { true, false })
        {
            // On the first pass no restore has happened yet, so the purchase restores first; on
            // the second pass it buys straight away.
            Saves.GlobalData.IsRestoreIAPCalled = !first;
            ((IAPManager)Framework.IAPManager).Purchase(ThemeIAPItems.jungle);
            UICamera.Press(Find(Gui + "ParentalGateDialog(Clone)/HoldButton"));
            EngineHost.RunSeconds(3.2f);
            UICamera.Release();
            EngineHost.RunFrames(2);
            Assert.Null(GameObject.Find("2D GUI/NonInteractive/PurchasingScreen"));
        }
    }

    [Fact]
    public void OnlyACompletedPurchaseUnlocksItsItem()
    {
        StartMenu(online: true);
        OpenShop("Vehicles");
        // Previewing the rocket makes it the item that is equipped if its purchase completes.
        Click(Gui + "ShopMenu/VehiclesWindow/ScrollView/Grid/07Vehicle");   // the rocket, previewed

        Unibiller.CompletePurchaseForTest(Store + "rocketbunny");
        Unibiller.CompletePurchaseForTest(Store + "bunnyslot3");
        // The all-levels pack unlocks the division levels and map 4 as well.
        Unibiller.CompletePurchaseForTest(Store + "alloperationlevels");

        // Owning slot 3 turns it into a free "New" slot; slot 4 is still for sale.
        Assert.Equal("New", Text(Slots + "3/SlotButton/Label"));
        Assert.Equal("Buy", Text(Slots + "4/SlotButton/Label"));
        Assert.False(Game.IsLevelLocked(4, 29));
        Assert.True(Framework.GameManager.IsIAPItemBought(LevelIAPItems.divisionlevels));
        // The completed rocket purchase equips the previewed rocket on the current bunny.
        Assert.Equal(CharacterModels.RocketBunny, Saves.CurrentProfile.BunnyVehicleID);
        Assert.False(Framework.GameManager.IsIAPItemBought(VehicleIAPItems.dragonbunny));
    }

    [Fact]
    public void LevelsBeyondTheThirdAreLockedUntilTheMapsPackIsOwned()
    {
        StartMenu();
        // Without a maps pack, levels 1 and 2 of a map are free and level 3 is locked.
        Assert.False(Game.IsLevelLocked(1, 2));
        Assert.True(Game.IsLevelLocked(1, 3));

        Unibiller.CompletePurchaseForTest(Store + "multiplicationlevels");

        // The multiplication pack unlocks map 1 only.
        Assert.False(Game.IsLevelLocked(1, 3));
        Assert.True(Game.IsLevelLocked(2, 3));

        // The please-buy menu (shown in the race scene after a level before a locked one) leads to the shop's themes.
        var pleaseBuy = (GameObject)Object.Instantiate(Resources.Load("Views/PleaseBuyMenu"));
        // The menu manager finds menus by name under the interactive root, so the copy is renamed
        // and placed there.
        pleaseBuy.name = "PleaseBuyMenu";
        pleaseBuy.transform.parent = Find("2D GUI/Interactive").transform;
        Framework.MenuManager.ActivateMenu("PleaseBuyMenu", false);
        var messages = new System.Collections.Generic.List<string>();
        // 16 is the length of the "AndroidMessage: " prefix, which is cut off.
        EngineHost.LogWritten += (kind, text) => { if (text.StartsWith("AndroidMessage: ")) messages.Add(text.Substring(16)); };
        Click(Gui + "PleaseBuyMenu/BuyButton");
        EngineHost.RunSeconds(1);

        Assert.Equal("ShopMenu", Framework.MenuManager.ActiveMenu);
        // A local position of zero means the themes window has slid fully into view.
        Assert.Equal(Vector3.zero, Find(Gui + "ShopMenu/ThemesWindow").transform.localPosition);
        Assert.Empty(messages);   // offline, the restore on entry is silent; a Buy says so
        Click(Gui + "ShopMenu/ThemesWindow/ScrollView/Grid/03MapPack/BuyButton");
        Assert.Equal(new[] { "No internet: Connect to the internet to make purchases." }, messages);

        // "Read more" on a pack not owned shows its pop-up whole; Close hides it.
        const string pack = Gui + "ShopMenu/ThemesWindow/ScrollView/Grid/01MapPack/";
        Click(pack + "InfoButton");
        Assert.Equal("Plus and Minus Levels", Text(pack + "GameWorldInfoShopElement/PopUpTitle"));
        Assert.Equal("Buy", Text(pack + "GameWorldInfoShopElement/BuyNowButton/Label"));
        Click(pack + "GameWorldInfoShopElement/CloseButton");
        // Close hides the pop-up, so GameObject.Find no longer finds its title.
        Assert.Null(GameObject.Find(pack + "GameWorldInfoShopElement/PopUpTitle"));
    }

    [Fact]
    public void TheSkinMenuLetsAFreeSkinBeChosenAndKeepsAnUnboughtOneLocked()
    {
        StartMenu();
        // Flames is equipped and owned at the start, so there is a skin to switch away from.
        Saves.CurrentProfile.BunnySkinID = BunnyBodyDecals.Flames;
        Saves.GlobalData.PurchasedSoftCurrencyItems.Add(SoftCurrencyItem.FlamesSkin.ToString());
        Click(Gui + "MainMenu/YourBunnyButton");
        // Two Nexts lead from the gender menu to the skin menu.
        Click(Gui + "BunnyCreateGenderMenu/NextButton");
        Click(Gui + "BunnyCreateColorMenu/NextButton");
        BunnySkinID[] skins = Find(Gui + "BunnyCreateSkinMenu").GetComponentsInChildren<BunnySkinID>();
        BunnySkinID Skin(BunnyBodyDecals d) => skins.First(s => s.skinID == d);

        Click(Skin(BunnyBodyDecals.Pirate));
        // Pirate is not bought, so clicking it leaves the equipped skin as it was.
        Assert.Equal(BunnyBodyDecals.Flames, Saves.CurrentProfile.BunnySkinID);
        Click(Skin(BunnyBodyDecals.Blank));

        Assert.Equal(BunnyBodyDecals.Blank, Saves.CurrentProfile.BunnySkinID);
        // The free skin shows no lock, while the unbought Pirate skin stays locked.
        Assert.False(Skin(BunnyBodyDecals.Blank).transform.FindChild("LockIcon").gameObject.activeSelf);
        Assert.True(Skin(BunnyBodyDecals.Pirate).transform.FindChild("LockIcon").gameObject.activeSelf);
    }
}
