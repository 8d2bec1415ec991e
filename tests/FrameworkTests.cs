/*
 * Drives the framework's menus and dialogs in scene "menu" with simulated taps, key presses and
 * typed text. It checks the active menu, the saved global data, the URLs that were opened and the
 * errors that were logged. StartAtMainMenu installs a scene loader that adds extra views after the
 * player's own loading, then pages past the first-launch comic. The other helpers resolve paths
 * under the interactive GUI root, hold the parental gate for a given time and fill in input
 * fields. The constructor resets static rate-app and advert state, and Dispose restores the promo
 * URL environment variable. A loopback HTTP server collects rate-app reports, and promo files
 * written under the data path are fed to the cross-promo fetch through a file URI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The framework's menus and dialogs, reached from the main menu of scene "menu" as the player builds it.
public class FrameworkTests : GameTest
{
    const string Gui = "2D GUI/Interactive/";
    /// <summary>
    /// The gate dialog is created at runtime, which is why its object name ends in "(Clone)".
    /// </summary>
    const string Gate = Gui + "ParentalGateDialog(Clone)";
    /// <summary>
    /// The value from before the test. Dispose writes it back because some tests point the variable
    /// at local promo files.
    /// </summary>
    readonly string promoUrl = Environment.GetEnvironmentVariable("GAME_CROSS_PROMO_URL");

    public FrameworkTests()
    {
        // These static fields live on from one test to the next. Resetting them makes rate-app
        // counting and advert selection start fresh.
        GameManager.rateAppShowCount = 0;
        GameManager.userHasSeenRateAppDialogInThisExecution = false;
        AdvertMenu.gameSelected = -1;
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_CROSS_PROMO_URL", promoUrl);
        base.Dispose();
    }

    // Starts scene "menu" (the player's loading, plus extra views where a test needs a menu of another scene) and
    // pages through the first-launch comic to the main menu.
    void StartAtMainMenu(params string[] extraViews)
    {
        // Replaces the plain scene load for this test: the player's own loading runs first, then
        // the extra views are added.
        EngineHost.SceneLoader = scene =>
        {
            Program.LoadScene(scene);
            foreach (string view in extraViews)   // menus start inactive, so adding them after the start is alike
                NGUITools.AddChild(GameObject.Find("2D GUI/Interactive"), Resources.Load("Views/" + view) as GameObject).name = view;
        };
        EngineHost.LoadLevelNow("menu");
        // Four seconds of game time let the start-up finish before the first menu is checked.
        EngineHost.RunSeconds(4);
        while (Framework.MenuManager.ActiveMenu == "TutorialStoryMenu")
            Click("TutorialStoryMenu/NextButton");
        // At most one advert menu is left with Back, and then the main menu must be active.
        if (Framework.MenuManager.ActiveMenu == "AdvertMenu") Back();   // later launches online open the advert first
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
    }

    static void Click(string path) => Assert.True(UICamera.Click(GameObject.Find(Gui + path)), path);
    static string Label(string path) => GameObject.Find(Gui + path).GetComponent<UILabel>().text;
    static GlobalSaveData Global => Framework.SaveDataManager.GlobalData;

    /// <summary>
    /// Two frames let the Escape press be handled and the menu change settle before the caller
    /// checks anything.
    /// </summary>
    static void Back() { EngineHost.PressKey(KeyCode.Escape); EngineHost.RunFrames(2); }

    /// <summary>
    /// Presses the hold button, lets the given game time pass and releases it, then runs a frame so
    /// the release is handled. The tests show that 2 seconds does not pass the gate and 3.1 seconds
    /// does.
    /// </summary>
    static void HoldGate(float seconds)
    {
        Assert.True(UICamera.Press(GameObject.Find(Gate + "/HoldButton")));
        EngineHost.RunSeconds(seconds);
        UICamera.Release();
        EngineHost.Frame();
    }

    /// <summary>
    /// Sets the input's value and runs one frame so the menu can react before the next tap.
    /// </summary>
    static void Type(string path, string text) { GameObject.Find(Gui + path).GetComponent<UIInput>().value = text; EngineHost.Frame(); }

    /// <summary>
    /// Searches all objects for a playing source whose clip is named MenuMusic. A missing clip
    /// counts as not playing.
    /// </summary>
    static bool MenuMusicPlaying() => EngineHost.AllObjects.SelectMany(g => g.GetComponents<AudioSource>())
        .Any(a => a.isPlaying && a.clip != null && a.clip.name == "MenuMusic");

    [Fact]
    public void MusicToggleInOptionsIsSavedAndHoldsAfterRestart()
    {
        StartAtMainMenu();
        Assert.True(MenuMusicPlaying());
        Framework.SoundManager.Play("MenuMusic");   // a second source loops it too: muting stops both
        Click("MainMenu/OptionsButton");
        Click("OptionsMenu/MusicButton");
        Assert.True(Global.HasMutedMusic);
        Assert.False(MenuMusicPlaying());
        Assert.Equal("iconMusicOff", GameObject.Find(Gui + "OptionsMenu/MusicButton").GetComponent<UISprite>().spriteName);
        EngineHost.Quit();

        EngineHost.Reset();
        // The next launch reads the saved mute flag. PauseMenu is added as an extra view because
        // this scene does not have one.
        StartAtMainMenu("PauseMenu");   // the pause menu (of the race) toggles it alike
        Assert.True(Framework.ThemeManager.IsMusicMuted());
        Assert.False(MenuMusicPlaying());
        Framework.MenuManager.ActivateMenu("PauseMenu");
        // The pause menu's music icon starts in its muted state, taken from the saved flag.
        Assert.Equal("KN_RoundButton_SoundsOff", GameObject.Find(Gui + "PauseMenu/MusicButton").GetComponent<UISprite>().spriteName);
        Click("PauseMenu/MusicButton");
        Assert.False(Global.HasMutedMusic);
        Assert.True(MenuMusicPlaying());
        Assert.Empty(Errors);
    }

    [Fact]
    public void ParentsMenuOpensOnlyAfterAThreeSecondHoldAndPaysTheFacebookRewardOnce()
    {
        StartAtMainMenu();
        Click("MainMenu/ParentsButton");
        // A 2-second hold is too short: the main menu stays, and the gate stays open until its
        // close button is pressed.
        HoldGate(2f);
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Click("ParentalGateDialog(Clone)/CloseButton");
        Assert.Null(GameObject.Find(Gate));
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);

        Click("MainMenu/ParentsButton");
        HoldGate(3.1f);
        Assert.Equal("ParentsMenu", Framework.MenuManager.ActiveMenu);
        Assert.Null(GameObject.Find(Gate));
        Assert.Equal("For parents", Label("ParentsMenu/TitleLabel"));

        int coins = Global.CoinsCount;
        Click("ParentsMenu/FacebookButton");
        Click("ParentsMenu/FacebookButton");
        Click("ParentsMenu/TwitterButton");
        // Three taps open three URLs, but only one reward of 100 coins is paid: a second tap on
        // the same button adds nothing, and the other button pays nothing.
        Assert.Equal(coins + 100, Global.CoinsCount);
        Assert.True(Global.HasLikedFacebook && Global.HasFollowedTwitter);
        Assert.Equal(3, EngineHost.OpenedUrls.Count);
        Back();
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Assert.Empty(Errors);

        // A gated menu asked for while a dialog is open waits for its gate, queued behind that dialog.
        Framework.MenuManager.ShowDialog(Framework.MenuManager.CreateDialog(DialogType.NotEnoughCurrency));
        Framework.MenuManager.ActivateMenuWithParentalGate("ParentsMenu");
        EngineHost.RunFrames(2);
        Back();
        HoldGate(3.1f);
        Assert.Equal("ParentsMenu", Framework.MenuManager.ActiveMenu);
    }

    [Fact]
    public void DialogsOfEveryTypeQueueAndBackClosesTheOpenOneFirst()
    {
        StartAtMainMenu();
        IMenuManager menus = Framework.MenuManager;
        Assert.IsType<NotEnoughCurrencyDialog>(menus.CreateDialog(DialogType.NotEnoughCurrency));
        Assert.IsType<NotMonetizedDialog>(menus.CreateDialog(DialogType.NotMonetizedPopup));
        // Some dialog types take a prefix string as a second argument; the tests pass one for
        // these two.
        Assert.IsType<EnteringFullScreenDialog>(menus.CreateDialog(DialogType.EnteringFullScreen, "RACE_"));
        Assert.IsType<ItemUnlockedDialog>(menus.CreateDialog(DialogType.ItemUnlockedMenuDialog, "BMR2_"));
        Assert.IsType<ParentalGateDialog>(menus.CreateDialog(DialogType.ParentalGate));

        var first = (NotEnoughCurrencyDialog)menus.CreateDialog(DialogType.NotEnoughCurrency);
        first.Title = "First";
        var second = (ItemUnlockedDialog)menus.CreateDialog(DialogType.ItemUnlockedMenuDialog, "BMR2_");
        second.unlockedVehicle = CharacterModels.RocketBunny;
        menus.ShowDialog(first);
        menus.ShowDialog(second);
        // The first dialog shown is active, and the second waits inactive behind it.
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);

        Back();
        // A destroyed Unity object compares as false, so this checks that Back destroyed the first
        // dialog.
        Assert.False(first);
        Assert.True(second.gameObject.activeSelf);
        // The unlocked dialog fills in the vehicle's name and sprite once it becomes active.
        Assert.Equal("Rocket", second.gameObject.FindChildRecursive("ItemName").GetComponent<UILabel>().text);
        Assert.Equal("rocketBunny", second.gameObject.FindChildRecursive("Sprite").GetComponent<UISprite>().spriteName);
        Back();
        Assert.False(second);
        Assert.Equal("MainMenu", menus.ActiveMenu);
        Back();
        // Back on the main menu with no dialog open quits the application.
        Assert.True(EngineHost.HasQuit);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CreditsShowKeysAndQuotedLiterals()
    {
        StartAtMainMenu();
        Click("MainMenu/OptionsButton");
        Click("OptionsMenu/CreditsButton");
        Assert.Equal("Credits", Label("CreditsMenu/TitleLabel"));
        Assert.Equal("Made by\nThe game team\n\nMusic\nThe studio band\n\nThanks to all the children who played", Label("CreditsMenu/ScrollView/CreditsLabel"));
        Back();
        Assert.Equal("OptionsMenu", Framework.MenuManager.ActiveMenu);
        Back();
        Framework.MenuManager.ActivateLastMenu(false);   // nothing left to go back to: the main menu stays
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
    }

    [Fact]
    public void WonderBookShowsUnlockedBadgesAndPages()
    {
        StartAtMainMenu();
        ((GameManager)Framework.GameManager).UnlockBadge((Badge)13);
        Click("MainMenu/WonderBookButton");
        UISprite Icon(int i) => GameObject.Find(Gui + "WonderBookMenu/Badges/Badge" + i + "/Icon")?.GetComponent<UISprite>();
        Assert.Equal("Badge 2", Label("WonderBookMenu/Badges/Badge2/Name"));
        Assert.NotEqual(Color.white, Icon(2).color);

        Click("WonderBookMenu/RightButton");
        Assert.Equal("Badge 14", Label("WonderBookMenu/Badges/Badge2/Name"));
        Assert.Equal(Color.white, Icon(2).color);
        // The second page has no slot Badge12, so Icon returns null there through the ?. operator.
        Assert.Null(Icon(12));   // badge 24 does not exist

        // Tapping a badge opens a pop-up with how to earn that badge; its close button removes the
        // pop-up.
        Click("WonderBookMenu/Badges/Badge2");
        Assert.Equal("How to earn badge 14", Label("WonderBookMenu/BadgePopUp/DescriptionLabel"));
        Click("WonderBookMenu/BadgePopUp/CloseButton");
        Assert.Null(GameObject.Find(Gui + "WonderBookMenu/BadgePopUp"));
        Back();
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Assert.Empty(Errors);
    }

    // Nothing in this edition opens the story, tutorial and info pages; they page on through their own buttons.
    [Fact]
    public void StoryTutorialAndInfoPagesLeadOn()
    {
        StartAtMainMenu();
        Framework.MenuManager.ActivateMenu("TutorialBossesMenu");
        Assert.Equal("Every 15th race is against a boss.", Label("TutorialBossesMenu/ContentLabel"));
        // The bosses page's backward button leads to the instruction page, whose forward button
        // leads to the story comic menu.
        Click("TutorialBossesMenu/BackwardButton");
        Assert.Equal("How to play", Label("TutorialInstructionMenu/TitleLabel"));
        Click("TutorialInstructionMenu/ForwardButton");
        Assert.Equal("TutorialStoryMenu", Framework.MenuManager.ActiveMenu);

        Framework.MenuManager.ActivateMenu("InfoMenu");
        Assert.EndsWith("\n\nTap the fence with the right answer.", Label("InfoMenu/ContentLabel"));
        Click("InfoMenu/CreditsButton");
        Assert.Equal("CreditsMenu", Framework.MenuManager.ActiveMenu);

        Framework.MenuManager.ActivateMenu("StoryMenu");
        // The title is compared with the localized text of TITLE_STORY, so the test does not
        // depend on the wording.
        Assert.Equal(Framework.Localizer.Localize("TITLE_STORY"), Label("StoryMenu/TitleLabel"));
        Click("StoryMenu/ContinueButton");
        Assert.Equal("BunnyCreateGenderMenu", Framework.MenuManager.ActiveMenu);
        Assert.Empty(Errors);
    }

    [Fact]
    public void NewsletterRejectsABadAddressAndPaysTheFirstSubscriptionOnce()
    {
        StartAtMainMenu();
        Click("MainMenu/ParentsButton");
        HoldGate(3.1f);
        Click("ParentsMenu/NewsletterButton");
        int coins = Global.CoinsCount;

        // An address with two @ signs shows the invalid pop-up. After it closes the form stays
        // open, and no entry is saved under the Newsletter tag.
        Type("NewsletterEmailCollectMenu/EmailInput", "parent@@example");
        Click("NewsletterEmailCollectMenu/NextButton");
        Assert.Equal("Invalid e-mail", Label("NewsletterEmailCollectMenu/PopUpDialog/TitleLabel"));
        Click("NewsletterEmailCollectMenu/PopUpDialog/CloseButton");
        Assert.Equal("NewsletterEmailCollectMenu", Framework.MenuManager.ActiveMenu);
        Assert.False(ES2.Exists("CollectedEmails.txt?tag=Newsletter"));

        // A valid address shows the thank-you pop-up, and closing it returns to ParentsMenu.
        Type("NewsletterEmailCollectMenu/EmailInput", "parent@example.com");
        Click("NewsletterEmailCollectMenu/NextButton");
        Assert.Equal("Thank you!", Label("NewsletterEmailCollectMenu/PopUpDialog/TitleLabel"));
        Click("NewsletterEmailCollectMenu/PopUpDialog/CloseButton");
        Assert.Equal("ParentsMenu", Framework.MenuManager.ActiveMenu);

        Click("ParentsMenu/NewsletterButton");
        Type("NewsletterEmailCollectMenu/EmailInput", "other@example.com");
        Click("NewsletterEmailCollectMenu/NextButton");
        // The second subscription adds its address to the saved list but pays no second reward.
        Assert.Equal(coins + 100, Global.CoinsCount);
        Assert.True(Global.HasSubscribed);
        Assert.Equal(new[] { "parent@example.com", "other@example.com" }, ES2.LoadList<string>("CollectedEmails.txt?tag=Newsletter"));
        Click("NewsletterEmailCollectMenu/PopUpDialog/CloseButton");
        Back();   // the form is not stacked behind ParentsMenu
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Assert.Empty(Errors);
    }

    // The try-out, kids-count and phase menus: nothing in this edition opens them.
    [Fact]
    public void TryOutKidsCountAndPhaseMenusTakeTheirInput()
    {
        StartAtMainMenu();
        Framework.MenuManager.ActivateMenu("TryOutMenu");
        // Text without an @ keeps the try-out flag set. A valid address clears it and is saved
        // under the TryOut tag.
        Type("TryOutMenu/EmailInput", "no-at-sign");
        Click("TryOutMenu/PlayButton");
        Assert.True(((GameManager)Framework.GameManager).ShowTryOutMenuAtStart);
        Type("TryOutMenu/EmailInput", "kid.parent@example.org");
        Click("TryOutMenu/PlayButton");
        Assert.False(((GameManager)Framework.GameManager).ShowTryOutMenuAtStart);
        Assert.Equal(new[] { "kid.parent@example.org" }, ES2.LoadList<string>("CollectedEmails.txt?tag=TryOut"));

        Framework.MenuManager.ActivateMenu("NewsletterKidsCountMenu");
        // A boys count of 100 keeps the menu open. Changing only the boys count to 1 lets the
        // submit return to the main menu.
        Type("NewsletterKidsCountMenu/BoysInput", "100");
        Type("NewsletterKidsCountMenu/GirlsInput", "2");
        Click("NewsletterKidsCountMenu/SubmitButton");
        Assert.Equal("NewsletterKidsCountMenu", Framework.MenuManager.ActiveMenu);
        Type("NewsletterKidsCountMenu/BoysInput", "1");
        Click("NewsletterKidsCountMenu/SubmitButton");
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);

        // The three phase menus lead on in order. The address typed in phase three is added to the
        // Newsletter list, and its back button leads to ParentsMenu.
        Framework.MenuManager.ActivateMenu("NewsletterPhaseOneMenu");
        Type("NewsletterPhaseOneMenu/BoysInput", "1");
        Type("NewsletterPhaseOneMenu/GirlsInput", "2");
        Click("NewsletterPhaseOneMenu/SubmitButton");
        Assert.Equal("NewsletterPhaseTwoMenu", Framework.MenuManager.ActiveMenu);
        Type("NewsletterPhaseTwoMenu/YoungestInput", "4");
        Type("NewsletterPhaseTwoMenu/OldestInput", "9");
        Click("NewsletterPhaseTwoMenu/NextButton");
        Assert.Equal("NewsletterPhaseThreeMenu", Framework.MenuManager.ActiveMenu);
        Type("NewsletterPhaseThreeMenu/EmailInput", "phase@example.com");
        Click("NewsletterPhaseThreeMenu/NextButton");
        Assert.Contains("phase@example.com", ES2.LoadList<string>("CollectedEmails.txt?tag=Newsletter"));
        Click("NewsletterPhaseThreeMenu/BackButton");
        Assert.Equal("ParentsMenu", Framework.MenuManager.ActiveMenu);
    }

    // A loopback server standing in for the rate-app report's homeUrl; it records the query strings it gets.
    sealed class ReportServer : IDisposable
    {
        readonly HttpListener listener;
        public readonly List<string> Queries = new List<string>();
        public readonly string Url;
        public ReportServer()
        {
            // A free port, found and released, may be taken again before the listener binds it: then another one.
            for (int tries = 1; ; tries++)
            {
                // Port 0 makes the system pick a free port; the listener is stopped right away so
                // that HttpListener can bind that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/report";
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { listener.Start(); break; }
                catch (HttpListenerException) when (tries < 5) { listener.Close(); }
            }
            // Starts the loop without waiting for it; the constructor returns at Serve's first
            // await.
            Serve();
        }
        /// <summary>
        /// Takes requests one after another until the listener is closed. The exception thrown then
        /// ends the loop, and the catch keeps it from escaping this async void method.
        /// </summary>
        async void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = await listener.GetContextAsync();
                    // The lock keeps adds from the request continuations apart. The query is
                    // URL-decoded so that tests can match text with spaces, such as the comment.
                    lock (Queries) Queries.Add(WebUtility.UrlDecode(ctx.Request.Url.Query));
                    // Closing the response answers the request with an empty body.
                    ctx.Response.Close();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Closing the listener makes the pending GetContextAsync fail, which ends Serve.
        /// </summary>
        public void Dispose() => listener.Close();
    }

    RateAppMenu StartWithRateApp(string homeUrl)
    {
        // The network is reported as reachable before the start.
        EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        StartAtMainMenu("RateAppMenu");
        Global.LaunchCount = 3;
        // The menu is reached through MainMenu's parent because GameObject.Find does not find
        // inactive objects.
        var menu = GameObject.Find(Gui + "MainMenu").transform.parent.Find("RateAppMenu").GetComponent<RateAppMenu>();
        menu.homeUrl = homeUrl;
        Assert.False(EndScreenMenu.ShowRateApp());
        Assert.False(EndScreenMenu.ShowRateApp());
        Assert.True(EndScreenMenu.ShowRateApp());   // every third end screen, once per run
        Assert.Equal("RateAppMenu", Framework.MenuManager.ActiveMenu);
        return menu;
    }

    [Fact]
    public void RateAppYesBehindTheGateSetsHasRatedOpensTheStoreAndReportsHome()
    {
        using var server = new ReportServer();
        Environment.SetEnvironmentVariable("GAME_CROSS_PROMO_URL", WritePromoFiles());
        StartWithRateApp(server.Url);
        Click("RateAppMenu/StarRateWindow/YesButton");
        // Leaving the gate this way leaves HasRated false and opens no store.
        Back();   // back on the gate ends its wait as its close button does, and the dialog closes
        EngineHost.RunFrames(3);
        Assert.Null(GameObject.Find(Gate));
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Assert.False(Global.HasRated);
        EngineHost.Quit();

        EngineHost.Reset();
        // The static rate-app state is reset again so that the third ShowRateApp call in
        // StartWithRateApp opens the menu in this run as well.
        GameManager.userHasSeenRateAppDialogInThisExecution = false;
        GameManager.rateAppShowCount = 0;
        StartWithRateApp(server.Url);
        Click("RateAppMenu/StarRateWindow/YesButton");
        HoldGate(3.1f);
        EngineHost.RunSeconds(2.5f);   // the store flow waits 2 s for a cross-promo list before it opens the store
        Assert.True(Global.HasRated);
        // Exactly one URL is opened: the store address from this game's own entry in the promo
        // list.
        Assert.Equal(new[] { "market://details?id=thisgame" }, EngineHost.OpenedUrls);
        Assert.NotEqual("RateAppMenu", Framework.MenuManager.ActiveMenu);
        // The report sent to homeUrl names the game and carries stars=1 for Yes.
        Assert.Contains(server.Queries, q => q.Contains("game=BMR2_THIRDGRADE") && q.Contains("stars=1"));
        // Once the user has rated, the rate-app menu is not offered again.
        Assert.False(EndScreenMenu.ShowRateApp());
        Assert.Empty(Errors);
    }

    [Fact]
    public void RateAppNoTakesAComment()
    {
        using var server = new ReportServer();
        StartWithRateApp(server.Url);
        Click("RateAppMenu/StarRateWindow/NoButton");
        Type("RateAppMenu/CommentWindow/CommentInput", "more levels please");
        Click("RateAppMenu/CommentWindow/SubmitButton");
        EngineHost.RunFrames(3);
        // No sends stars=0 together with the typed comment.
        Assert.Contains(server.Queries, q => q.Contains("stars=0") && q.Contains("comment=more levels please"));
        Assert.False(Global.HasRated);
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
    }

    [Fact]
    public void RateAppCloseCountsACancelAndReportsNothingWhenHomeUrlIsUnset()
    {
        using var server = new ReportServer();
        // An empty homeUrl means Close sends no report at all. The cancel is still counted.
        StartWithRateApp("");
        Click("RateAppMenu/StarRateWindow/CloseButton");
        EngineHost.RunFrames(3);
        Assert.Equal(1, Global.numberOfRateCancels);
        Assert.Empty(server.Queries);
        Assert.Empty(EngineHost.OpenedUrls);
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
    }

    string WritePromoFiles()
    {
        // The pictures are written empty because the tests only need the files to exist. The
        // list's first entry is this game's own, carrying a marketing string and no icon.
        string dir = Path.Combine(DataPath, "promo");
        Directory.CreateDirectory(dir);
        foreach (string f in new[] { "clock_icon.png", "clock_image.jpg", "shapes_icon.png", "shapes_image.jpg" })
            File.WriteAllBytes(Path.Combine(dir, f), new byte[0]);
        File.WriteAllText(Path.Combine(dir, "crosspromo.json"), @"[
 {""id"": ""BMR2_THIRDGRADE"", ""marketing"": ""SummerSale50"", ""androidURL"": ""market://details?id=thisgame""},
 {""id"": ""CLOCKS"", ""icon"": ""clock_icon.png"", ""imageJpg"": ""clock_image.jpg"", ""orderID"": ""2"", ""androidURL"": ""market://details?id=clocks""},
 {""id"": ""SHAPES"", ""icon"": ""shapes_icon.png"", ""imageJpg"": ""shapes_image.jpg"", ""orderID"": ""1"", ""androidURL"": ""market://details?id=shapes""}]");
        // Returned as a file URI so it can be put into the promo URL environment variable.
        return new Uri(Path.Combine(dir, "crosspromo.json")).AbsoluteUri;
    }

    [Fact]
    public void MoreGamesListIsFetchedCachedAndItsDownloadIsBehindTheGate()
    {
        Environment.SetEnvironmentVariable("GAME_CROSS_PROMO_URL", WritePromoFiles());
        EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        StartAtMainMenu();
        // The start-up fetch saves the marketing string from the list and caches the list and its
        // pictures.
        Assert.Equal("SummerSale50", ES2.Load<string>("MarketingString"));
        Assert.True(ES2.Exists("CrossPromoData"));
        Assert.True(((GameManager)Framework.GameManager).AreCrossPromoImagesDownloaded());

        Click("MainMenu/MoreGamesButton");
        EngineHost.RunSeconds(1);
        Transform grid = GameObject.Find(Gui + "AdvertMenu/ScrollView/IconGrid").transform;
        // The icons are ordered by orderID, so SHAPES (1) comes before CLOCKS (2). This game's own
        // entry, which has no icon, is left out.
        Assert.Equal(new[] { "shapes_icon", "clock_icon" }, grid.Cast<Transform>().Select(t => t.name));
        Assert.True(GameObject.Find(Gui + "AdvertMenu/Image/shapes_image").GetComponent<UITexture>().enabled);
        // Tapping the clock icon shows its image in place of the shapes image.
        UICamera.Click(grid.Find("clock_icon").gameObject);
        Assert.NotNull(GameObject.Find(Gui + "AdvertMenu/Image/clock_image"));

        // A 1-second hold followed by close opens nothing. A full hold opens the clocks store
        // address and returns to the main menu.
        Click("AdvertMenu/Image/DownloadButton");
        HoldGate(1f);
        Click("ParentalGateDialog(Clone)/CloseButton");
        Assert.Empty(EngineHost.OpenedUrls);
        Click("AdvertMenu/Image/DownloadButton");
        HoldGate(3.1f);
        Assert.Equal(new[] { "market://details?id=clocks" }, EngineHost.OpenedUrls);
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        EngineHost.Quit();

        // Next start, offline: the splash shows the sale and the cached list still shows.
        EngineHost.Reset();
        EngineHost.LoadLevelNow("menu");
        EngineHost.RunSeconds(1);
        // On the next start the sale overlay appears on the splash screen, from the marketing
        // string saved in the first run.
        Assert.NotNull(GameObject.Find("2D GUI/NonInteractive/SplashScreen/SaleOverlay"));
        EngineHost.RunSeconds(3);
        Assert.Equal("AdvertMenu", Framework.MenuManager.ActiveMenu);
        EngineHost.RunSeconds(1);
        Assert.NotNull(GameObject.Find(Gui + "AdvertMenu/ScrollView/IconGrid/shapes_icon"));

        // A picture that fails to download says so and is cached neither here nor by the background fetch.
        File.Delete(Path.Combine(DataPath, "promo", "clock_image.jpg"));
        File.Delete(Path.Combine(DataPath, "TempCache", "clock_image"));
        Click("AdvertMenu/ScrollView/IconGrid/clock_icon");
        EngineHost.RunSeconds(1);
        Assert.Equal("No internet connection.\nPlease try again later.", Label("AdvertMenu/LoadingLabel"));
        Assert.False(ES2.Exists("TempCache/clock_image"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void MoreGamesWithoutConnectionSaysSo()
    {
        StartAtMainMenu();
        Click("MainMenu/MoreGamesButton");
        Assert.Equal("No internet connection.\nPlease try again later.", Label("AdvertMenu/LoadingLabel"));
        // Without a connection there is no hand object in the advert menu and no sale overlay on
        // the splash screen.
        Assert.Null(GameObject.Find(Gui + "AdvertMenu/Hand"));
        Assert.Null(GameObject.Find("2D GUI/NonInteractive/SplashScreen/SaleOverlay"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void FsmWithoutStatesForItsTypeDestroysItsObject()
    {
        var settings = ScriptableObject.CreateInstance<SO_FSMSettings>();
        settings.FsmType = new FSMType("NoSuch");
        var holder = new GameObject("Machine");
        // The object is created inactive so that its settings are assigned before the FSM runs its
        // start-up, which happens when the object is activated.
        holder.SetActive(false);
        holder.AddComponent<FSM>().FsmSettings = settings;
        holder.SetActive(true);
        EngineHost.Frame();
        // After one frame the object is destroyed, because no base state type exists for the FSM
        // type "NoSuch".
        Assert.False(holder);
        Assert.Contains(Errors, e => e.Contains("Base state type for NoSuch FSM not found"));
        Assert.Empty(FSMUtils.GetAllFSMStateTypes());
    }

    class Tappable : MonoBehaviour, IClickable
    {
        public int clicks;
        public void OnClick() => clicks++;
    }

    [Fact]
    public void ClickEventDispatcherSendsOneClickPerTapOnA2DObject()
    {
        // An orthographic camera tagged MainCamera, placed 10 units back, so that Camera.main
        // finds it and it looks at the plane at z = 0.
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographic = true;
        // A rayLayer of -1 has all bits set, so the dispatcher's ray is not limited to any layer.
        new GameObject("Dispatcher").AddComponent<ClickEventDispatcher>().rayLayer = -1;
        var target = new GameObject("Target");
        target.AddComponent<BoxCollider2D>();
        var tappable = target.AddComponent<Tappable>();

        // The pointer is put on the target's screen position. Press and release each get their own
        // frame, and together they make exactly one click.
        EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
        EngineHost.PressMouse(); EngineHost.Frame();
        EngineHost.ReleaseMouse(); EngineHost.Frame();
        Assert.Equal(1, tappable.clicks);

        // A tap far from the target's collider adds no click.
        EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(50, 50, 0)));
        EngineHost.PressMouse(); EngineHost.Frame();
        EngineHost.ReleaseMouse(); EngineHost.Frame();
        Assert.Equal(1, tappable.clicks);
    }
}
