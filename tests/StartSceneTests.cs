/*
 * Drives the start as a player sees it. Each test sets the locale, loads the "menu" scene and
 * advances engine time, then reads the active menu and label texts. Dispose restores the captured
 * locale variables.
 */
using System;
using UnityEngine;
using Xunit;

// The start as the player does it: scene "menu" loaded through the player's scene loading, then frames.
public class StartSceneTests : GameTest
{
    /// <summary>
    /// These are the values from before the test, kept so Dispose can put the process environment
    /// back. Either may be null.
    /// </summary>
    readonly string lang = Environment.GetEnvironmentVariable("LANG"), lcAll = Environment.GetEnvironmentVariable("LC_ALL");

    void StartMenuScene(string language)
    {
        // Under POSIX locale rules LC_ALL overrides LANG, so clearing it lets the language
        // argument decide.
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", language);
        EngineHost.LoadLevelNow("menu");
        EngineHost.Frame();
    }

    static string Label(string path) => GameObject.Find("2D GUI/Interactive/" + path).GetComponent<UILabel>().text;

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("LC_ALL", lcAll);
        base.Dispose();
    }

    [Fact]
    public void FirstLaunchShowsSplashThenStoryComicThenMainMenuAndASecondStartKeepsTheProfile()
    {
        StartMenuScene("en_US.UTF-8");
        // The splash is still showing at 2.5 seconds. One second later, at 3.5 seconds, the story
        // comic is active.
        EngineHost.RunSeconds(2.5f);
        Assert.Equal("SplashScreen", Framework.MenuManager.ActiveMenu);
        EngineHost.RunSeconds(1);
        Assert.Equal("TutorialStoryMenu", Framework.MenuManager.ActiveMenu);
        Assert.Equal(1, Framework.SaveDataManager.CurrentProfile.PlayerId);

        // There is one Next click per ComicPics image. With 5 pages, the fifth click leaves the
        // comic for the main menu.
        int pages = Resources.LoadAll("ComicPics").Length;
        for (int i = 0; i < pages; i++)
            Assert.True(UICamera.Click(GameObject.Find("2D GUI/Interactive/TutorialStoryMenu/NextButton")));
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Assert.Equal("Play", Label("MainMenu/StartGameButton/Label"));

        UICamera.Click(GameObject.Find("2D GUI/Interactive/MainMenu/OptionsButton"));
        Assert.Equal("OptionsMenu", Framework.MenuManager.ActiveMenu);
        EngineHost.PressKey(KeyCode.Escape);
        // Two frames let the Escape press be handled before the menu is read.
        EngineHost.RunFrames(2);
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        EngineHost.Quit();
        Assert.Empty(Errors);

        // The engine is reset and started again. Seeing one profile with id 1 shows the first
        // launch's profile was kept rather than a new one created.
        EngineHost.Reset();
        StartMenuScene("en_US.UTF-8");
        EngineHost.RunSeconds(4);
        Assert.Equal("MainMenu", Framework.MenuManager.ActiveMenu);
        Assert.Equal(1, Framework.SaveDataManager.GlobalData.NumberOfProfiles);
        Assert.Equal(1, Framework.SaveDataManager.CurrentProfile.PlayerId);
        Assert.Empty(Errors);
    }

    [Fact]
    public void GermanSystemLanguageShowsGermanStrings()
    {
        StartMenuScene("de_DE.UTF-8");
        EngineHost.RunSeconds(4);
        // Closes the comic in one step instead of paging through it.
        UICamera.Click(GameObject.Find("2D GUI/Interactive/TutorialStoryMenu/CloseButton"));

        Assert.Equal("german", Framework.Localizer.GetCurrentLanguage());
        Assert.Equal("Spielen", Label("MainMenu/StartGameButton/Label"));
    }
}
