using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The money game as the player starts it: scene "MoneyGame" through the player's scene loading; the test reads the
// question from the view as a child would and drags number cards into the rows.
public class MoneyGameTests : GameTest
{
    static readonly string[] Layouts = { "CalculateTotal", "CalculateTotalSimilar", "HowManyItems", "HowManyItemsHowMuchMoneyLeft", "HowMuchMoneyLeft" };

    // The menu scene is other issues' work: leaving the game stops at loading it.
    public MoneyGameTests() => EngineHost.SceneLoader = scene => { if (scene == "MoneyGame") Program.LoadScene(scene); };

    static GameObject Find(string path) => GameObject.Find(path);
    static void Click(string path) => Assert.True(UICamera.Click(Find(path)), path);
    static int Number(string text) => int.Parse(Regex.Match(text, @"\d+").Value);

    static void StartScene()
    {
        EngineHost.LoadLevelNow("MoneyGame");
        EngineHost.Frame();
    }

    static Transform Layout() => Layouts.Select(n => Find("MoneyGameMenu/" + n)).Single(g => g != null).transform;
    static int Price(Transform layout, int i) => Number(layout.Find("ItemDisplay" + i + "/priceLabel").GetComponent<UILabel>().text);
    static int Money(Transform layout) => layout.Find("QuestionDisplay").GetComponentsInChildren<UISprite>().Where(s => s.enabled).Sum(s => Number(s.spriteName));
    static UIButton CheckButton(Transform layout) => layout.Find("Button/Sprite").GetComponent<UIButton>();
    static Color AnswerColor(Transform layout) => layout.Find("AnswerDisplay/Label").GetComponent<UILabel>().color;

    // The right value for each row, worked out from what the screen shows.
    static int[] Answers(Transform layout)
    {
        switch (layout.name)
        {
            case "CalculateTotal": return new[] { Price(layout, 1) + Price(layout, 2) + Price(layout, 3) };
            case "CalculateTotalSimilar": return new[] { Price(layout, 1) * Number(layout.Find("QuestionDisplay/QuestionLabel").GetComponent<UILabel>().text) };
            case "HowManyItems": return new[] { Money(layout) / Price(layout, 1) };
            case "HowManyItemsHowMuchMoneyLeft": return new[] { Money(layout) / Price(layout, 1), Money(layout) % Price(layout, 1) };
            default: return new[] { Money(layout) - Price(layout, 1) - Price(layout, 2) - Price(layout, 3) };
        }
    }

    static DraggableNumberField[] Cards(Transform layout, string row) => layout.Find(row).GetComponentsInChildren<DraggableNumberField>();

    static void Drop(Transform layout, string row, int value)
    {
        DraggableNumberField card = Cards(layout, row).First(c => c.Value == value);
        Assert.True(UICamera.Drag(card.gameObject, layout.Find(row + "/DropArea").gameObject));
    }

    // One round answered through the cards: the check button enables only when every row holds a card; a card
    // dropped on the other row is refused and leaves that row's card in place. The answer turns green or red.
    static string PlayRound(bool right)
    {
        Transform layout = Layout();
        int[] answers = Answers(layout);
        if (!right) answers[0] = Cards(layout, "DraggableFieldsTop").Select(c => c.Value).First(v => v != answers[0]);
        Assert.False(CheckButton(layout).isEnabled);
        Assert.True(AnswerColor(layout) == Color.black);
        Drop(layout, "DraggableFieldsTop", answers[0]);
        if (answers.Length > 1)
        {
            Assert.False(CheckButton(layout).isEnabled);
            Assert.True(UICamera.Drag(Cards(layout, "DraggableFieldsBottom")[0].gameObject, layout.Find("DraggableFieldsTop/DropArea").gameObject));
            Drop(layout, "DraggableFieldsBottom", answers[1]);
        }
        Assert.True(CheckButton(layout).isEnabled);
        UICamera.Click(CheckButton(layout).gameObject);
        Assert.NotNull(Find(right ? "MoneyGameMenu/CorrectFeedback" : "MoneyGameMenu/WrongFeedback"));
        Assert.True(AnswerColor(layout) == (right ? Color.green : Color.red));
        EngineHost.RunSeconds(3.1f);
        return layout.name;
    }

    [Fact]
    public void TutorialFirstThenTenRoundsJudgedGradedAndSavedInTheProfile()
    {
        StartScene();
        Assert.Equal("MoneyGameTutorialScreen", Framework.MenuManager.ActiveMenu);
        Assert.True(BMR2_SaveDataManager.BMR2_ProfileData.HasSeenMoneyGameTutorial);
        Random.InitState(2);   // a game in which every question type comes up
        Click("MoneyGameTutorialScreen/CloseButton");
        var layouts = Enumerable.Range(0, 10).Select(round => PlayRound(round > 0)).ToArray();
        Assert.Equal(Layouts.OrderBy(n => n), layouts.Distinct().OrderBy(n => n));

        Assert.Equal("MoneyGameEndScreenMenu", Framework.MenuManager.ActiveMenu);
        Assert.Equal(90, Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetMoneyGameSkillPercentage()));
        Assert.StartsWith("skillBallSmall", Find("MoneyGameEndScreenMenu/Grade/GradeSprite").GetComponent<UISprite>().spriteName);
        Assert.Empty(EngineHost.Exceptions);

        EngineHost.Quit();
        EngineHost.Reset();
        FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, false);
        Assert.True(BMR2_SaveDataManager.BMR2_ProfileData.HasSeenMoneyGameTutorial);
        Assert.Equal(90, Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetMoneyGameSkillPercentage()));
    }

    [Fact]
    public void PauseMenuContinuesTheRoundRestartsTheSceneAndExitsToTheMap()
    {
        StartScene();
        Click("MoneyGameTutorialScreen/CloseButton");
        string price = Layout().Find("ItemDisplay1/priceLabel").GetComponent<UILabel>().text;

        Click("MoneyGameMenu/PauseButton");
        Assert.Equal("MoneyGamePauseMenu", Framework.MenuManager.ActiveMenu);
        Click("MoneyGamePauseMenu/ContinueButton");
        Assert.Equal(price, Layout().Find("ItemDisplay1/priceLabel").GetComponent<UILabel>().text);
        Assert.Equal(1f, Time.timeScale);

        MoneyGame before = MoneyGame.Instance;
        Click("MoneyGameMenu/PauseButton");
        Click("MoneyGamePauseMenu/RestartButton");
        EngineHost.Frame();
        Assert.NotEqual(before, MoneyGame.Instance);
        Assert.Equal("MoneyGameMenu", Framework.MenuManager.ActiveMenu);

        Click("MoneyGameMenu/PauseButton");
        Click("MoneyGamePauseMenu/MainMenuButton");
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal("MapMenu", Framework.MenuManager.StartWithMenu);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The tutorial opened during a round sets the time scale near 0; closing it must let the game go on.
    [Fact]
    public void TutorialOpenedDuringARoundResumesItAndTheNextRoundComes()
    {
        StartScene();
        Click("MoneyGameTutorialScreen/CloseButton");
        Transform layout = Layout();
        string price = layout.Find("ItemDisplay1/priceLabel").GetComponent<UILabel>().text;

        Click("MoneyGameMenu/TutorialButton");
        Click("MoneyGameTutorialScreen/CloseButton");
        Assert.Equal(price, layout.Find("ItemDisplay1/priceLabel").GetComponent<UILabel>().text);
        Drop(layout, "DraggableFieldsTop", Cards(layout, "DraggableFieldsTop")[0].Value);
        if (layout.Find("DraggableFieldsBottom") != null) Drop(layout, "DraggableFieldsBottom", Cards(layout, "DraggableFieldsBottom")[0].Value);
        UICamera.Click(CheckButton(layout).gameObject);
        EngineHost.RunSeconds(3.1f);

        Assert.False(CheckButton(Layout()).isEnabled);
        Assert.DoesNotContain(Cards(Layout(), "DraggableFieldsTop"), c => c.transform.localPosition.x > 100);
    }

    // Back from the end screen starts a new game in the same scene; it must not carry the last game's answers.
    [Fact]
    public void BackFromTheEndScreenStartsAFreshGame()
    {
        StartScene();
        Click("MoneyGameTutorialScreen/CloseButton");
        for (int round = 0; round < 10; round++) PlayRound(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        PlayRound(false);

        Assert.Equal("MoneyGameMenu", Framework.MenuManager.ActiveMenu);
        Assert.Equal(100f, BMR2_SaveDataManager.BMR2_ProfileData.GetMoneyGameSkillPercentage());
    }

    // New rounds as the menu starts them, until `count` rounds of the given layout have been seen (or 50 per count).
    static List<(int[] answers, int[] cards, int[] prices)> Rounds(string name, int count)
    {
        StartScene();
        Click("MoneyGameTutorialScreen/CloseButton");
        var seen = new List<(int[], int[], int[])>();
        for (int tries = 0; seen.Count < count; tries++)
        {
            Assert.True(tries < count * 50, name + " seldom drawn");
            Transform layout = Layout();
            if (layout.name == name)
                seen.Add((Answers(layout), Cards(layout, "DraggableFieldsTop").Select(c => c.Value).ToArray(),
                    Enumerable.Range(1, 3).Select(i => Price(layout, i)).ToArray()));
            MoneyGame.Instance.StartGame();
        }
        return seen;
    }

    // The change question draws its prices from the edition's range (2-50 here), as the other questions do.
    [Fact]
    public void ChangeQuestionPricesComeFromTheThirdGradeRange()
    {
        var prices = Rounds("HowMuchMoneyLeft", 5).SelectMany(r => r.prices).ToArray();
        Assert.All(prices, p => Assert.InRange(p, 2, 50));
        Assert.Contains(prices, p => p > 10);
    }

    // Wrong answers one above and one below the right one are redrawn in two rounds out of three.
    [Fact]
    public void WrongAnswersSeldomStraddleTheRightOne()
    {
        Random.InitState(7);
        var rounds = Rounds("CalculateTotal", 90);
        int straddling = rounds.Count(r => r.cards.Min() < r.answers[0] && r.cards.Max() > r.answers[0]);
        Assert.InRange(straddling, 1, 90 * 35 / 100);
    }
}
