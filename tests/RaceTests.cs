/*
 * Runs the race scene and the menu scene end to end through the engine host, acting only as a
 * player would: screen taps on 3D objects, UI clicks and key presses, with frames or simulated
 * seconds in between. Each test then reads the level state, the framework's managers and the saved
 * profile. StartRace loads "Race" once to get a framework whose profile, map, level and theme it
 * then sets, and loads it again so the race is built from them. RunUntil and Answer pace the race
 * by polling state every frame, so a stalled race fails on a time limit instead of hanging.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The race as the player builds it: scene "Race" through the player's scene loading, taps on fences and carrots.
public class RaceTests : GameTest
{
    // Loads the race, then loads it again for the map and level asked, as the map menu leaves them.
    void StartRace(int map, int level)
    {
        EngineHost.LoadLevelNow("Race");
        // Profile 1 has to exist before the second load, since the finished race writes its stars
        // and levels played into the current profile.
        Framework.SaveDataManager.CreateProfile(1);
        Game.CurrentMapNumber = map;
        Game.CurrentLevelNumber = level;
        // The theme follows from the level number alone; SetTheme takes the enum as an int.
        Framework.ThemeManager.SetTheme((int)Game.GetLevelTheme(level));
        EngineHost.LoadLevelNow("Race");
        EngineHost.Frame();
    }

    /// <summary>
    /// The cast throws if the framework was set up with another game manager type.
    /// </summary>
    static BMR2_GameManager Game => (BMR2_GameManager)Framework.GameManager;
    /// <summary>
    /// Looked up again on each use, so it always gives the runner of the scene loaded at that
    /// moment.
    /// </summary>
    static BunnyRun Player => GameObject.FindWithTag("Player").GetComponent<BunnyRun>();

    // A screen tap over a 3D object, as the player's "tap" does it.
    static void Tap(GameObject go)
    {
        // The tap lands where the object's pivot is drawn on screen, not necessarily at the middle
        // of its collider.
        EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(go.transform.position));
        // Press and release each get their own frame, so the input code sees a down and then an
        // up.
        EngineHost.PressMouse(); EngineHost.Frame();
        EngineHost.ReleaseMouse(); EngineHost.Frame();
    }

    /// <summary>
    /// First throws if the fence has no child answer of the requested correctness.
    /// </summary>
    static GameObject FenceWith(int fence, bool right) =>
        LevelStatus.Instance.fences[fence].GetComponentsInChildren<Fence>().First(f => f.answer.isCorrect == right).gameObject;

    static void RunUntil(Func<bool> done, float seconds = 60)
    {
        // Waits at most 30 frames per requested second, 1800 frames for the default 60, and stops
        // as soon as done holds; the assert checks done once more, so running out of frames fails
        // the test.
        for (int i = 0; i < seconds * 30 && !done(); i++) EngineHost.Frame();
        Assert.True(done());
    }

    // Waits for the runner to stand at the fence's wait point with the question up, then taps the fence, if asked
    // behind a nearer collider outside the tap's layers (as the ground or a runner).
    static void Answer(int fence, bool right, bool behindACollider = false)
    {
        RunUntil(() => LevelStatus.Instance.IsQuestionShowing && Player.ShouldWaitForAction());
        EngineHost.RunSeconds(2);
        GameObject target = FenceWith(fence, right);
        if (behindACollider)
            new GameObject("Ground").AddComponent<BoxCollider>().transform.position = Vector3.Lerp(target.transform.position, Camera.main.transform.position, 0.2f);
        Tap(target);
    }

    [Fact]
    public void ARaceIsRunAnsweredAtTheFencesAndFinishedWithItsScoreSaved()
    {
        StartRace(0, 1);
        Player.turningSpeed = 20;   // the runner turns to face its waypoints, along negative z
        RunUntil(() => Framework.MenuManager.ActiveMenu == "InGameMenu");
        // Level 1 of map 0 has three fences.
        Assert.Equal(3, LevelStatus.Instance.fences.Count);

        // A wrong tap leaves the runner at the same fence, so fence 0 is answered a second time,
        // now right; this gives the 2 right and 1 wrong checked below.
        Answer(0, false);
        Answer(0, true);
        EngineHost.RunSeconds(1);
        Assert.True(LevelStatus.Instance.fences[1].GetComponentInChildren<ParticleSystem>().isPlaying);
        Answer(1, true, behindACollider: true);
        Answer(2, true);
        RunUntil(() => Framework.MenuManager.ActiveMenu == "EndScreenMenu");

        Assert.Equal(2, LevelStatus.Instance.rightAnswers);
        Assert.Equal(1, LevelStatus.Instance.wrongAnswers);
        // Two right answers out of three is 66.7 percent, stored as 67.
        Assert.Equal(67, LevelStatus.Instance.rightPercentage);
        Assert.Equal(2, LevelStatus.Instance.starRating);
        // Map 0, level 1 is kept at index [0][0].
        Assert.Equal(2, BMR2_SaveDataManager.BMR2_ProfileData.StarsPerLevel[0][0]);
        Assert.Equal(1, Framework.SaveDataManager.CurrentProfile.TotalLevelsPlayed);

        // The first race played unlocks the first reward vehicle once the carrots are counted.
        EngineHost.RunSeconds(3);
        Assert.Contains("ATV", Framework.SaveDataManager.GlobalData.PurchasedSoftCurrencyItems);
        Assert.Equal("atvBunny", GameObject.Find("BMR2_ItemUnlockedMenuDialogDialog(Clone)/Sprite").GetComponent<UISprite>().spriteName);

        int stars = 0; string text = "", message = "", skill = "";
        // The ref arguments are filled in by the call; true means the last race earned a diploma.
        Assert.True(Game.GetLastRaceDiplomaAchievement(ref stars, ref text, ref message, ref skill));
        Assert.Equal("First lesson of " + Game.GetGameTitleForDiploma() + " done!", text);

        // The rosette hands over to the menu scene's progress menu; back walks the end screen, the map, the operations.
        Assert.True(UICamera.Click(GameObject.Find("BMR2_ItemUnlockedMenuDialogDialog(Clone)/LaterButton")));
        Assert.True(UICamera.Click(GameObject.Find("EndScreenMenu/RosetteButton")));
        Assert.NotNull(Gui("ProgressMenu"));
        foreach (string menu in new[] { "EndScreenMenu", "MapMenu", "OperatorSelectionMenu" })
        {
            // Each Escape goes back one menu; two frames let the change take effect before the
            // check.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrames(2);
            Assert.NotNull(Gui(menu));
        }
        // Errors holds every error or exception log line written during the test.
        Assert.Empty(Errors);
    }

    [Fact]
    public void ACarrotTappedTwiceCountsOnceAndBoostsTheRunner()
    {
        StartRace(0, 1);
        RunUntil(() => Framework.MenuManager.ActiveMenu == "InGameMenu");
        GameObject carrot = GameObject.FindObjectOfType<CarrotCollect>().gameObject;
        Tap(carrot);
        Tap(carrot);
        // The carrot has to disappear within five seconds of the taps.
        RunUntil(() => !carrot.activeSelf, 5);
        EngineHost.RunSeconds(1);
        Assert.Equal(1, LevelStatus.Instance.carrotsCollected);
        // The boost flag is private and is read through reflection.
        Assert.True(Player.normalMaxSpeed < 90 && (bool)typeof(BunnyRun).GetField("isBoostActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Player));
        Assert.Empty(Errors);
    }

    [Fact]
    public void EveryFifteenthLevelIsRunAgainstItsBoss()
    {
        StartRace(1, 15);
        GameObject boss = GameObject.Find("World/GameCharacters/AI Boss");
        Assert.Equal("Boss3", boss.GetComponent<CharacterInitializer>().bossData.name);
        // On a boss level the boss takes the place of the first AI bunny.
        Assert.Null(GameObject.Find("World/GameCharacters/AI Bunny1"));
        RunUntil(() => Framework.MenuManager.ActiveMenu == "InGameMenu");
        Assert.Equal("Captain Carrot", GameObject.FindObjectOfType<CreateLevel>().GetLocalizedBossName(15));
        Assert.Empty(Errors);
    }

    [Fact]
    public void EveryTableAndLevelGivesQuestionsTaggedWithItsOperations()
    {
        // Made straight from resources, with no scene loaded.
        var generator = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Scenes/Race/QuestionGenerator"))).GetComponent<QuestionGenerator>();
        var expected = new[] { new[] { OperationType.Plus, OperationType.Minus, OperationType.MultiOperator }, new[] { OperationType.Multiply },
            new[] { OperationType.Divide }, new[] { OperationType.Fraction }, new[] { OperationType.Equation } };
        // Table t is checked against expected[t - 3]: for example, table 5 must give Divide.
        for (int table = 3; table <= 7; table++)
            for (int level = 1; level <= 30; level++)
            {
                MultipleChoiceQuestion question = generator.GenerateQuestion(level, table);
                Assert.Contains(question.GetAnswer1().operationType, expected[table - 3]);
                // Exactly one of the three answers may be marked correct.
                Assert.Single(new[] { question.GetAnswer1(), question.GetAnswer2(), question.GetAnswer3() }, a => a.isCorrect);
            }
        Assert.Empty(Errors);
    }
    /// <summary>
    /// GameObject.Find only returns active objects, so null here means the menu is not shown.
    /// </summary>
    static GameObject Gui(string path) => GameObject.Find("2D GUI/Interactive/" + path);

    void StartMenu()
    {
        EngineHost.LoadLevelNow("menu");
        // Four simulated seconds let the menu scene finish starting up.
        EngineHost.RunSeconds(4);
    }

    [Fact]
    public void AnOperationSetsTheMapWhoseFreeLevelStartsARaceAndWhoseLockedLevelOpensItsPopUp()
    {
        StartMenu();
        Framework.MenuManager.ActivateMenu("OperatorSelectionMenu", false);
        Assert.True(UICamera.Click(Gui("OperatorSelectionMenu/NormalButtons/DivisionButton")));
        // The division button chooses map 2.
        Assert.Equal(2, Game.CurrentMapNumber);
        Assert.Equal("MapMenu", Framework.MenuManager.ActiveMenu);
        Assert.Equal("to 50", Gui("MapMenu/Torvotor/Level3/Normal/Lower").GetComponent<UILabel>().text);
        Assert.Equal("boss5", Gui("MapMenu/Torvotor/Boss5").GetComponent<UISprite>().spriteName);

        UICamera.Click(Gui("MapMenu/Torvotor/Level5/Button5"));
        Assert.NotNull(Gui("MapMenu/LockPopUp1"));
        foreach (Transform icon in Gui("MapMenu/Torvotor").transform)   // each lock icon shown opens its pop-up
            if (icon.name.StartsWith("LockButton") && icon.gameObject.activeSelf)
            {
                UICamera.Click(icon.gameObject);
                // Each lock icon opens the pop-up with the same suffix: "LockButton1" opens
                // "LockPopUp1".
                Assert.NotNull(Gui("MapMenu/LockPopUp" + icon.name.Substring("LockButton".Length)));
            }
        // Level 2 is free, so its button starts the race at once.
        UICamera.Click(Gui("MapMenu/Torvotor/Level2/Button2"));
        Assert.Equal("Race", Application.loadedLevelName);
        Assert.Equal(2, Game.CurrentLevelNumber);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ClickToTrainStartsTheWeakestFreeLevelOrOffersTheShopForALockedOne()
    {
        StartMenu();
        // Levels 1 and 2 of map 1 are marked fully learnt, which leaves level 3 as the weakest
        // free level.
        BMR2_SaveDataManager.BMR2_ProfileData.SkillPercentagePerLevel[1][0] = 100;
        BMR2_SaveDataManager.BMR2_ProfileData.SkillPercentagePerLevel[1][1] = 100;
        Framework.MenuManager.ActivateMenu("ProgressMenu", false);
        Assert.Equal("Progress", Gui("ProgressMenu/TitleLabel").GetComponent<UILabel>().text);

        UICamera.Click(Gui("ProgressMenu/Table/Tabs/Button2"));
        // Level 4 is past the free levels, so it opens the shop offer instead of a race.
        UICamera.Click(Gui("ProgressMenu/Table/SkillsGrid/04"));
        Assert.NotNull(GameObject.Find("NotMonetizedPopupDialog(Clone)"));
        Framework.MenuManager.CloseDialog();

        UICamera.Click(Gui("ProgressMenu/Table/SkillsGrid/03"));
        EngineHost.Frame();
        Assert.Equal("Race", Application.loadedLevelName);
        Assert.Equal(1, Game.CurrentMapNumber);
        Assert.Equal(3, Game.CurrentLevelNumber);
        Assert.Empty(Errors);
    }
}
