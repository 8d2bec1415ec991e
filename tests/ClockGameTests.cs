/*
 * Drives the clock game through its scene with simulated taps and drags, and checks how rounds are
 * judged, graded and saved. StartScene loads the level and seeds Random before the first frame
 * runs. The helpers find objects by path under the menu and tell which round layout is active.
 * AnswerRound reads the clock face or the question label, then either drags number tiles onto
 * targets or drags the hands onto numerals, presses Check, and takes a green answer label as the
 * game's verdict. Some tests call EngineHost.Reset and start again to read what the first run
 * saved.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The clock game as the player builds its scene; answers are read and given as a user does: reading the clock
// face or the question, dragging tiles and hands, pressing Check.
public class ClockGameTests : GameTest
{
    const string Menu = "ClockGame/2D GUI/Interactive/ClockGameMenu/";
    /// <summary>
    /// The five round layouts. ActiveRoot uses Single, so it throws unless exactly one of them is
    /// found in the scene at that moment.
    /// </summary>
    static readonly string[] Roots = { "ClockFaceToDigital", "DigitalToClockFace", "AnswerByClockFace", "AnswerInHoursAndMinutes", "AnswerByDigitalClock" };

    static void StartScene(int seed)
    {
        EngineHost.LoadLevelNow("ClockGame");
        // The seed is set after the load but before the first Frame, so whatever that frame draws
        // from Random follows the seed and a seed repeats its rounds.
        Random.InitState(seed);
        EngineHost.Frame();
    }

    static GameObject Find(string path) => GameObject.Find(path);
    /// <summary>
    /// Asserts that the click hit something and passes the path as the message, so a missing or
    /// covered control fails right away instead of being skipped silently.
    /// </summary>
    static void Click(string path) => Assert.True(UICamera.Click(Find(path)), path);
    static void Drag(string from, string to) => UICamera.Drag(Find(from), Find(to));
    static string ActiveRoot => Roots.Single(r => Find(Menu + r) != null);
    static UILabel Label(string path) => Find(path).GetComponent<UILabel>();

    // The clock face as a child reads it (12-hour).
    static (int h, int m) ReadClock()
    {
        // eulerAngles.z turns counter-clockwise, so 360 minus it gives the clockwise angle from
        // 12; the % 360 maps an unrotated hand (360) back to 0. Example: z = 270 gives 90 degrees,
        // which is minute 15.
        float minute = (360 - Clock.Instance.MinuteHand.transform.localRotation.eulerAngles.z) % 360;
        float hour = (360 - Clock.Instance.HourHand.transform.localRotation.eulerAngles.z) % 360;
        // Each hour is 30 degrees. The 0.01 keeps a float just below a numeral on that numeral:
        // 89.999 alone gives 2, but with the 0.01 it gives 3. An hour of 0 is read as 12.
        int h = (int)((hour + 0.01f) / 30) % 12;
        // Each minute is 6 degrees, rounded to the nearest minute; % 60 turns a full turn of 360
        // degrees (60) back into 0.
        return (h == 0 ? 12 : h, Mathf.RoundToInt(minute / 6) % 60);
    }

    // The tile of a layout that shows this number (or, if `other`, the first that does not).
    static string Tile(string root, string group, int n, bool other = false) => Menu + root + "/" + group + "/" +
        Find(Menu + root + "/" + group).GetComponentsInChildren<DraggableTimeField>().First(f => (f.Label.text == n.ToString("D2")) != other).name;

    // From 12:00: the hour hand to its numeral, then the minute hand round the face in steps of at most 120 degrees.
    static void SetHands(int h, int m)
    {
        // Hours 0 and 12 both go to the numeral 12.
        Drag(Menu + "Clock/HourHand", Menu + "Clock/Face/" + (h % 12 == 0 ? 12 : h % 12));
        // k is the numeral the minute hand ends on, at 5 minutes per numeral, so minutes are
        // rounded down to a multiple of 5. Example: m = 50 gives k = 10, so the hand is dragged
        // via 4 and 8 and then to 10. m = 20 gives k = 4, which needs no stop on the way. m = 0
        // ends on 12.
        int k = m / 5;
        foreach (int via in new[] { 4, 8 }.Where(v => k > v)) Drag(Menu + "Clock/MinuteHand", Menu + "Clock/Face/" + via);
        Drag(Menu + "Clock/MinuteHand", Menu + "Clock/Face/" + (k == 0 ? 12 : k));
    }

    // Answers the round on screen, rightly or not, and says whether the game judged it right.
    static bool AnswerRound(bool right)
    {
        string root = ActiveRoot;
        // For the layouts answered with hands, a wrong answer is made by setting the hour one too
        // high. SetHands takes the hour modulo 12, so 12 + 1 becomes 1.
        int d = right ? 0 : 1;
        if (root == "ClockFaceToDigital")
        {
            var (h, m) = ReadClock();
            // Only the hour tile is chosen wrong when right is false, because other = !right picks
            // the first tile that does not show the hour. The minute tile is always the correct
            // one.
            Drag(Tile(root, "HourFields", h, !right), Menu + root + "/HourTarget");
            Drag(Tile(root, "MinuteFields", m), Menu + root + "/MinuteTarget");
            // Check is enabled only after both targets hold a tile. This is asserted before the
            // click.
            Assert.True(Find(Menu + root + "/Button/Sprite").GetComponent<UIButton>().isEnabled);
        }
        else
        {
            // Expects the question label to be two integers separated by a colon, hour first.
            var t = Label(Menu + root + "/QuestionDisplay/Label").text.Split(':').Select(int.Parse).ToArray();
            SetHands(t[0] + d, t[1]);
        }
        Click(Menu + root + "/Button/Sprite");
        // The only verdict read from the screen is the answer label's colour: green means right.
        return Label(Menu + root + "/AnswerDisplay/Label").color == Color.green;
    }

    [Fact]
    public void FirstTutorialThenRoundsAreJudgedEndScreenGradesAndTheResultIsSaved()
    {
        StartScene(7);
        Assert.NotNull(Find("ClockGameTutorialScreen/DigitalToClockFaceTutorial"));
        // The tutorial flag is already saved while the first tutorial screen is showing, before it
        // is closed.
        Assert.True(BMR2_SaveDataManager.BMR2_ProfileData.HasSeenClockGameTutorial);
        Click("ClockGameTutorialScreen/ForwardButton");
        Assert.Equal("How to play (2/2)", Label("ClockGameTutorialScreen/Title").text);
        Click("ClockGameTutorialScreen/CloseButton");

        var types = new System.Collections.Generic.List<string>();
        // Round 0 is answered wrongly and the other four rightly. That is 4 of 5, which gives the
        // 80 percent and the grade B asserted below.
        for (int round = 0; round < 5; round++)
        {
            types.Add(ActiveRoot);
            // Only a repeated ClockFaceToDigital round is used, because a tile from the earlier
            // round may still sit on a target there.
            if (ActiveRoot == "ClockFaceToDigital" && types.Count(t => t == "ClockFaceToDigital") > 1)
            {   // a tile left on a target in an earlier round does not count: one tile is not an answer
                Drag(Tile("ClockFaceToDigital", "HourFields", ReadClock().h), Menu + "ClockFaceToDigital/HourTarget");
                Assert.False(Find(Menu + "ClockFaceToDigital/Button/Sprite").GetComponent<UIButton>().isEnabled);
            }
            Assert.Equal(round != 0, AnswerRound(round != 0));
            // Waits 2.5 seconds of game time so the verdict shows and the next round (or the end
            // screen) is set up before the next answer.
            EngineHost.RunSeconds(2.5f);
        }
        Assert.True(types.Count(t => t == "ClockFaceToDigital") > 1);
        Assert.Contains("DigitalToClockFace", types);
        Assert.Equal("B", Label("ClockGameEndScreenMenu/Grade/GradeLetter").text);
        Assert.Equal(80f, BMR2_SaveDataManager.BMR2_ProfileData.GetClockGameSkillPercentage());
        EngineHost.Quit();
        Assert.Empty(EngineHost.Exceptions);

        // The next launch reads the saved profile: tutorial seen, the answers counted.
        EngineHost.Reset();
        // Same seed again. The saved tutorial flag now keeps the tutorial screen away, so a round
        // layout is active at once.
        StartScene(7);
        Assert.Null(Find("ClockGameTutorialScreen"));
        Assert.NotNull(Find(Menu + ActiveRoot));
        Assert.Equal(80f, BMR2_SaveDataManager.BMR2_ProfileData.GetClockGameSkillPercentage());
    }

    [Fact]
    public void WordProblemsSetOnTheHandsAreRightAtTwelveAndPastMidnight()
    {
        StartScene(7);
        // The settings are changed before the tutorial is closed, so the rounds played after
        // closing use them.
        ClockGame.Instance.OverrideSettings = true;
        ClockGame.Instance.QuestionType = ClockGameQuestionType.AnswerByClockFace;
        ClockGame.Instance.RoundsToPlay = 20;
        Click("ClockGameTutorialScreen/CloseButton");
        bool twelve = false, pastMidnight = false;
        for (int round = 0; round < 20; round++)
        {
            string q = Label(Menu + "AnswerByClockFace/QuestionDisplay/Label").text;
            // The first "hh:mm" is the start time. Every "N minute" in the question is added up
            // and subtracted if the question says "early". Example: "10:50" and "20 minutes" (not
            // early) give 650 + 20 = 670 minutes, set as 11:10.
            var t = Regex.Match(q, @"(\d\d):(\d\d)");
            int minutes = int.Parse(t.Groups[1].Value) * 60 + int.Parse(t.Groups[2].Value);
            int shift = Regex.Matches(q, @"(\d+) minute").Sum(n => int.Parse(n.Groups[1].Value));
            minutes += q.Contains("early") ? -shift : shift;
            // Past midnight means 24 * 60 minutes or more. "Twelve" means within the first hour
            // after 12:00 or 0:00 (minutes modulo 720 below 60). Both cases must come up during
            // the 20 rounds.
            pastMidnight |= minutes >= 24 * 60;
            twelve |= minutes % (12 * 60) < 60;
            // Turns the count of minutes into a 12-hour setting. Hour 0 from the modulo is drawn
            // on the numeral 12 by SetHands.
            SetHands(minutes / 60 % 12, minutes % 60);
            Click(Menu + "AnswerByClockFace/Button/Sprite");
            Assert.True(Label(Menu + "AnswerByClockFace/AnswerDisplay/Label").color == Color.green, q);
            EngineHost.RunSeconds(2.5f);
        }
        Assert.True(twelve && pastMidnight);
    }

    [Fact]
    public void WordProblemsAnsweredWithTilesAskEveryQuestion()
    {
        StartScene(2);
        ClockGame game = ClockGame.Instance;
        game.OverrideSettings = true;
        game.QuestionType = ClockGameQuestionType.AnswerByDigitalClock;
        game.RoundsToPlay = 16;
        Click("ClockGameTutorialScreen/CloseButton");
        var asked = new System.Collections.Generic.List<string>();
        for (int round = 0; round < 16; round++)
        {
            string root = ActiveRoot;
            asked.Add(Label(Menu + root + "/QuestionDisplay/Label").text);
            // the answer the game reveals on Check: "hh:mm" or "hh" h "mm" min
            var a = Regex.Matches(Label(Menu + root + "/AnswerDisplay/Label").text, @"\d+").Select(n => int.Parse(n.Value)).ToArray();
            Drag(Tile(root, "HourFields", a[0]), Menu + root + "/HourTarget");
            Drag(Tile(root, "MinuteFields", a[1]), Menu + root + "/MinuteTarget");
            Click(Menu + root + "/Button/Sprite");
            Assert.True(Label(Menu + root + "/AnswerDisplay/Label").color == Color.green, asked.Last());
            // This sets the type for the next round: after even rounds hours and minutes, after
            // odd rounds the digital clock, so both tile layouts get played.
            game.QuestionType = round % 2 == 0 ? ClockGameQuestionType.AnswerInHoursAndMinutes : ClockGameQuestionType.AnswerByDigitalClock;
            EngineHost.RunSeconds(2.5f);
        }
        Assert.Contains(asked, q => q.EndsWith("What time is it?"));
        // The end screen shows after all 16 rounds.
        Assert.NotNull(Find("ClockGameEndScreenMenu"));
    }

    [Fact]
    public void AGamePlayedAgainFromTheEndScreenCountsOnlyItsOwnAnswers()
    {
        StartScene(3);
        // With one round per game, a single answer ends each game.
        ClockGame.Instance.RoundsToPlay = 1;
        Click("ClockGameTutorialScreen/CloseButton");
        Assert.True(AnswerRound(true));
        EngineHost.RunSeconds(2.5f);
        Assert.NotNull(Find("ClockGameEndScreenMenu"));
        // Escape on the end screen starts a new game; two frames let the new round appear.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.False(AnswerRound(false));
        EngineHost.RunSeconds(2.5f);
        // One right answer and one wrong answer over both games give 50 percent.
        Assert.Equal(50f, BMR2_SaveDataManager.BMR2_ProfileData.GetClockGameSkillPercentage());
    }

    [Fact]
    public void TutorialAndPauseMenuLeaveTheGameRunningRestartAndExit()
    {
        StartScene(5);
        Click("ClockGameTutorialScreen/CloseButton");
        Click(Menu + "TutorialButton");
        Click("ClockGameTutorialScreen/CloseButton");
        // Opening and closing the tutorial during play leaves time running at normal speed.
        Assert.Equal(1f, Time.timeScale);
        Click(Menu + "PauseButton");
        Assert.Equal("Paused", Label("ClockGamePauseMenu/Title").text);
        Click("ClockGamePauseMenu/ContinueButton");
        Assert.True(AnswerRound(true));
        EngineHost.RunSeconds(2.5f);
        // The answer label is disabled again once the next round has started.
        Assert.False(Label(Menu + ActiveRoot + "/AnswerDisplay/Label").enabled);   // the next round is on

        Click(Menu + "PauseButton");
        ClockGame before = ClockGame.Instance;
        Click("ClockGamePauseMenu/RestartButton");
        // One frame lets the reload take place, so that ClockGame.Instance is the new scene's
        // instance.
        EngineHost.Frame();
        Assert.NotSame(before, ClockGame.Instance);
        Assert.Equal("ClockGame", Application.loadedLevelName);
        Assert.NotNull(Find(Menu + ActiveRoot));

        Click(Menu + "PauseButton");
        Click("ClockGamePauseMenu/MainMenuButton");
        Assert.Equal("menu", Application.loadedLevelName);
        // Leaving through the pause menu sets time back to normal speed.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }
}
