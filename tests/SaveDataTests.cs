/*
 * Tests that profile and game data written in one run are read back in the next. NewRun stands in
 * for a relaunch, and the framework loads whatever the previous run stored. Most tests set values
 * through Saves and Stats, then pause or quit, start a new run and compare. Snapshot turns a whole
 * block into comparable text, and FillFields gives every field something other than its starting
 * value, so a field that fails to load shows up as a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Saves across launches (issue 6): a "new run" is a reset engine and a fresh InitFramework over the same data folder.
public class SaveDataTests : GameTest
{
    /// <summary>
    /// Every test calls this first, so each one loads from whatever the stored data holds rather
    /// than from objects left in memory.
    /// </summary>
    static void NewRun()
    {
        EngineHost.Reset();
        BMR2_SaveDataManager.BMR2_ProfileData = null;   // a static: a new process starts without it
        FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, false);
    }

    static ISaveDataManager Saves => Framework.SaveDataManager;
    /// <summary>
    /// Expression-bodied, so it reads the static on each use and points at the object loaded by the
    /// latest NewRun, not one from before it.
    /// </summary>
    static BMR2_ProfileData Stats => BMR2_SaveDataManager.BMR2_ProfileData;

    // Every instance field (public and private) as JSON, minus the named ones.
    static string Snapshot(object o, params string[] except)
    {
        // IncludeFields makes values whose data sits in public fields, such as Color, serialize
        // with their contents rather than as empty objects.
        var opts = new JsonSerializerOptions { IncludeFields = true };
        // Fields declared on SaveData are left out. Sorting by name keeps the text independent of
        // reflection order, so two snapshots are equal only when each remaining field serializes
        // the same, e.g. a line "LevelsWon=4".
        return string.Join("\n", o.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .Where(f => f.DeclaringType != typeof(SaveData) && !except.Contains(f.Name)).OrderBy(f => f.Name)
            .Select(f => f.Name + "=" + JsonSerializer.Serialize(f.GetValue(o), f.FieldType, opts)));
    }

    // A distinct non-default value for each public field of a save block.
    static void FillFields(object o, int seed)
    {
        // DeclaredOnly restricts this to the block's own public fields; any field type not matched
        // below keeps its value.
        foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // For example, seed 3 and a 10-letter name give 10 + 3 = 13. Different seeds keep the
            // global and profile blocks apart, though two same-length names in one block get the
            // same number.
            int v = seed + f.Name.Length;
            Type t = f.FieldType;
            // The int[] case keeps the current array length and fills it with v, v+1 and so on;
            // bools are flipped and enums set to their last declared value.
            if (t == typeof(int)) f.SetValue(o, v);
            else if (t == typeof(bool)) f.SetValue(o, !(bool)f.GetValue(o));
            else if (t == typeof(string)) f.SetValue(o, "s" + v);
            else if (t == typeof(int[])) f.SetValue(o, Enumerable.Range(v, ((int[])f.GetValue(o)).Length).ToArray());
            else if (t == typeof(List<string>)) f.SetValue(o, new List<string> { "a" + v, "b" + v });
            else if (t.IsEnum) f.SetValue(o, Enum.GetValues(t).Cast<object>().Last());
            else if (t == typeof(Color)) f.SetValue(o, new Color(0.1f, 0.25f, 0.5f, 0.75f));
        }
    }

    [Fact]
    public void EverySavedFieldReadsBackInANewRunAfterPauseAndAfterQuit()
    {
        NewRun();
        FillFields(Saves.GlobalData, 3);
        // FillFields puts seed-derived numbers into the id fields; both are set back to 1, the id
        // of the profile a first NewRun creates.
        Saves.GlobalData.LastUsedPlayerId = 1;
        FillFields(Saves.CurrentProfile, 5);
        Saves.CurrentProfile.PlayerId = 1;
        Stats.IsLocked = false; Stats.LevelsWon = 4; Stats.TotalCorrectAnswers = 9; Stats.TotalWrongAnswers = 2; Stats.TotalAnswers = 11;
        Stats.HasSeenClockGameTutorial = true; Stats.HasSeenMoneyGameTutorial = true;
        Stats.SaveAnsweredQuestion(OperationType.Divide, true);
        Stats.SaveAnsweredQuestion(OperationType.Divide, false);
        Stats.SavePlayedLevel(OperationType.Fraction, true);
        Stats.SavePlayedTime(OperationType.Equation, 75);
        Stats.SaveAnsweredClockGameQuestions(8, 6);
        Stats.SaveAnsweredMoneyGameQuestions(5, 4);
        Stats.UpdateLevelData(4, 29, 2, 3, 1);
        Stats.DiplomaCheckedForLevels[2][7] = 1;

        // Not saved by the code: the since-start diploma counters and the per-launch restore flag.
        string[] notSaved = { "DiplomaCheckedFromStart", "DiplomaCheckedCountFromStart" };
        // LaunchCount is left out because each run raises it; it is checked on its own after the
        // run.
        string global = Snapshot(Saves.GlobalData, "LaunchCount", "IsRestoreIAPCalledSinceStart");
        string profile = Snapshot(Saves.CurrentProfile), stats = Snapshot(Stats, notSaved);
        int launches = Saves.GlobalData.LaunchCount;

        // A pause with no quit before the run, so the snapshots must match from what the pause
        // alone wrote.
        EngineHost.Pause(true);
        NewRun();
        Assert.Equal(launches + 1, Saves.GlobalData.LaunchCount);
        Assert.Equal(global, Snapshot(Saves.GlobalData, "LaunchCount", "IsRestoreIAPCalledSinceStart"));
        Assert.Equal(profile, Snapshot(Saves.CurrentProfile));
        Assert.Equal(stats, Snapshot(Stats, notSaved));

        // Second leg: changes made after a reload must reach storage through a quit.
        Saves.GlobalData.CoinsCount = 321;
        Stats.UpdateLevelData(1, 0, 3, 5, 0);
        stats = Snapshot(Stats, notSaved);
        EngineHost.Quit();
        NewRun();
        Assert.Equal(321, Saves.GlobalData.CoinsCount);
        Assert.Equal(stats, Snapshot(Stats, notSaved));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CreateAndLoadProfileSwitchProfilesAndLoadAllProfilesGivesReadOnlyCopies()
    {
        NewRun();   // no save yet: profile 1 is created
        Saves.CurrentProfile.BunnyName = "Ann";
        Stats.LevelsWon = 1;
        // Creating profile 2 makes it current with fresh stats, as the next assertions check.
        Saves.CreateProfile(2);
        Saves.GlobalData.NumberOfProfiles = 2;
        Assert.Equal(2, Saves.CurrentProfile.PlayerId);
        Assert.Equal(0, Stats.LevelsWon);
        Saves.CurrentProfile.BunnyName = "Bob";
        Stats.LevelsWon = 7;

        Saves.LoadProfile(1);
        Assert.Equal("Ann", Saves.CurrentProfile.BunnyName);
        Assert.Equal(1, Stats.LevelsWon);

        ProfileSaveData[] all = Saves.LoadAllProfiles();
        Assert.Equal(new[] { "Ann", "Bob" }, all.Select(p => p.BunnyName));
        // LoadAllProfiles hands back separate objects; renaming them and calling SaveAll still
        // leaves the stored names as they were.
        Assert.NotSame(Saves.CurrentProfile, all[0]);
        foreach (ProfileSaveData copy in all) copy.BunnyName = "Changed";
        Saves.SaveAll();
        Assert.Equal(new[] { "Ann", "Bob" }, Saves.LoadAllProfiles().Select(p => p.BunnyName));

        Saves.LoadProfile(2);
        Assert.Equal("Bob", Saves.CurrentProfile.BunnyName);
        Assert.Equal(7, Stats.LevelsWon);
    }

    [Fact]
    public void ChangesDiscardedAfterLockingAreNotSavedLater()
    {
        NewRun();
        Saves.CurrentProfile.BunnyName = "Ann";
        Saves.LockProfileSaving();   // as the shop does before editing a bunny
        Saves.CurrentProfile.BunnyName = "Discarded";
        // Unlocking with false returns true and brings back the name held before the lock.
        Assert.True(Saves.UnlockProfileSaving(false));   // back out of the editor
        Assert.Equal("Ann", Saves.CurrentProfile.BunnyName);
        EngineHost.Pause(true);
        NewRun();
        Assert.Equal("Ann", Saves.CurrentProfile.BunnyName);

        // Still locked: neither the bunny slots nor a pause write the changes, and the app is closed in the background.
        Saves.GlobalData.NumberOfProfiles = 1;
        // Locked a second time and left locked through the pause.
        Saves.LockProfileSaving();
        Saves.CurrentProfile.BunnyName = "Unsaved";
        // LoadAllProfiles shows the stored name, not the unsaved edit on the current profile.
        Assert.Equal("Ann", Saves.LoadAllProfiles()[0].BunnyName);
        EngineHost.Pause(true);
        NewRun();
        Assert.Equal("Ann", Saves.CurrentProfile.BunnyName);
    }

    [Fact]
    public void UnversionedSaveIsUpgradedToTheNewKeys()
    {
        // The old format: bare keys; the game's as "globals" + name, a profile's as its id + name, written by the old
        // PlayerProfile class; three maps of 30 levels' stars in one flat list.
        ES2.Save(12, "globalslaunchCount");
        ES2.Save(true, "globalshasRated");
        ES2.Save(true, "globalshasMutedMusic");
        ES2.Save(new List<string> { "pack1" }, "globalspurchasedIAPItemIds");
        ES2.Save(new List<string> { "Badge3" }, "globalsunlockedBadges");
        ES2.Save(Enumerable.Range(0, 25).ToArray(), "globalspeakHours");
        ES2.Save("01/02/2014 10:00:00", "globalslastLaunchDate");
        var old = new PlayerProfile { PlayerId = 1, IsCreated = true, IsLocked = false, BunnyName = "Hoppy",
            BunnyGenderID = BunnyGender.GirlBunny, BunnySkinID = BunnyBodyDecals.Stripe, BunnyColor = new Color(1f, 0.5f, 0f, 1f),
            TotalPlayTime = 3600, LevelsWon = 6, TotalCorrectAnswers = 40 };
        // 90 entries: i / 30 gives 0, 1 or 2, so entries 0-29 hold 1, 30-59 hold 2 and 60-89 hold
        // 3, e.g. i = 45 gives 2.
        old.levelStarData.AddRange(Enumerable.Range(0, 90).Select(i => 1 + i / 30));
        old.SaveAllPlayerData();
        new PlayerProfile { PlayerId = 2, IsCreated = true, IsLocked = true }.SavePlayerData();   // a locked slot: not counted
        // The expected CoinsCount of 15 is 10 + 5, so the locked slot's coins are counted even
        // though its profile is not.
        ES2.Save(10, "1coins");   // the carrots were kept per profile
        ES2.Save(5, "2coins");

        for (int run = 0; run < 2; run++)   // the upgrade, then (no quit between) a normal load of what it wrote
        {
            NewRun();
            GlobalSaveData g = Saves.GlobalData;
            // Both passes expect 13, the old count of 12 plus one.
            Assert.Equal(13, g.LaunchCount);
            Assert.True(g.HasRated && g.HasMutedMusic);
            Assert.Equal((1, 1, 15), (g.NumberOfProfiles, g.LastUsedPlayerId, g.CoinsCount));
            Assert.Equal(new[] { "pack1" }, g.PurchasedIAPItemIds);
            Assert.Equal(new[] { "Badge3" }, g.UnlockedBadges);
            // The old array held 0 to 24, so index 24 holds 24.
            Assert.Equal(24, g.PeakHours[24]);
            Assert.Equal("01/02/2014 10:00:00", g.LastLaunchDate);
            ProfileSaveData p = Saves.CurrentProfile;
            Assert.Equal(("Hoppy", true, BunnyGender.GirlBunny, BunnyBodyDecals.Stripe, 3600), (p.BunnyName, p.IsCreated, p.BunnyGenderID, p.BunnySkinID, p.TotalPlayTime));
            Assert.Equal(new Color(1f, 0.5f, 0f, 1f), p.BunnyColor);
            Assert.Equal((6, 40, false), (Stats.LevelsWon, Stats.TotalCorrectAnswers, Stats.IsLocked));
            // Five maps of 30 entries, against the three the old list had.
            Assert.Equal(new[] { 30, 30, 30, 30, 30 }, Stats.StarsPerLevel.Select(m => m.Count));
            // Distinct().Single() requires each map to hold one value: 1, 2 and 3 from the old
            // list, 0 for the two maps it lacked.
            Assert.Equal(new[] { 1, 2, 3, 0, 0 }, Stats.StarsPerLevel.Select(m => m.Distinct().Single()));
        }
        // After both passes, the data sits under the new files and tags, with format version 1.
        Assert.Equal(1, ES2.Load<int>("GlobalSaveData.txt?tag=SaveDataFormatVersion"));
        Assert.Equal(15, ES2.Load<int>("GlobalSaveData.txt?tag=CoinsCount"));
        Assert.Equal("Hoppy", ES2.Load<string>("profile1.txt?tag=BunnyName"));
        Assert.Equal(6, ES2.Load<int>("bmr2profile1.txt?tag=levelsWon"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ProfileStatisticsKeepBestStarsAndCountPerOperation()
    {
        NewRun();
        // The arguments read as map, level index, stars, correct, wrong; 9 right and 1 wrong on
        // index 4 is level 5.
        Stats.UpdateLevelData(0, 4, 3, 9, 1);   // level 5 of map 0
        // 1 right of 1 + 3 answers gives 25 %.
        Stats.UpdateLevelData(0, 4, 1, 1, 3);   // a weaker replay: the stars stay, the skill is the latest (25 %)
        // 2 right of 3 gives 66.7 %.
        Stats.UpdateLevelData(0, 5, 2, 2, 1);   // level 6: 66.7 %
        Assert.Equal(3, Stats.StarsPerLevel[0][4]);
        Assert.Equal(25f, Stats.GetSkillPercentageForLevel(OperatorType.PlusAndMinus, 5));
        var skill = ScriptableObject.CreateInstance<SO_SkillDefinition>();
        skill.OperatorGroup = OperatorType.PlusAndMinus;
        skill.Levels = new List<int> { 5, 6, 7 };
        // Level 7 is unplayed, so (25 + 66.7) / 2 = 45.8, rounded up to 46.
        Assert.Equal(46f, Stats.GetSkillPercentage(skill));   // played levels only, rounded up
        Assert.True(Stats.HasPlayedSkillLevels(skill));
        Assert.False(Stats.HasPlayedAllSkillLevels(skill));

        foreach (bool right in new[] { true, true, true, false }) Stats.SaveAnsweredQuestion(OperationType.Plus, right);
        Stats.SavePlayedLevel(OperationType.Plus, true);
        Stats.SavePlayedLevel(OperationType.Plus, false);
        Stats.SavePlayedLevel(OperationType.Minus, true);
        Stats.SavePlayedTime(OperationType.Plus, 30);
        Stats.SavePlayedTime(OperationType.Minus, 45);
        // 3 right of 4 Plus answers.
        Assert.Equal(75f, Stats.GetCorrectAnswerPercentage(OperationType.Plus));
        // One of the two Plus levels won; 414 counts all three levels played, two of them won.
        Assert.Equal(50f, Stats.GetWonLevelsPercentage(OperationType.Plus));
        Assert.Equal(200f / 3f, Stats.GetTotalWonLevelsPercentage(), 3);
        // The total adds both operations, 30 + 45.
        Assert.Equal((30, 75), (Stats.GetTotalPlayTimePerOperationType(OperationType.Plus), Stats.GetTotalPlayTime()));
        Assert.True(Stats.HasPlayedLevelsWithOperator(OperationType.Minus));
        Assert.False(Stats.HasPlayedLevelsWithOperator(OperationType.Multiply));
    }

    [Fact]
    public void ARaceWithNoAnswersStoresNoNaN()
    {
        NewRun();
        // A race with no fence answered scores 100 % (LevelStatus.CalculateAnswerPercentage) and three stars.
        Stats.UpdateLevelData(1, 0, 3, 0, 0);
        Assert.Equal(100f, Stats.GetSkillPercentageForLevel(OperatorType.Multiplication, 1));
        // Saving a level with zero answers must not throw.
        Saves.SaveAll();
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LaunchCountCountsStartsAndResumes()
    {
        NewRun();
        // The first run of a fresh store counts as launch 1.
        Assert.Equal(1, Saves.GlobalData.LaunchCount);
        string firstDate = Saves.GlobalData.LastLaunchDate;
        EngineHost.Pause(true);
        EngineHost.Pause(false);   // back from the background: a new session
        Assert.Equal(2, Saves.GlobalData.LaunchCount);
        EngineHost.Quit();
        NewRun();
        Assert.Equal(3, Saves.GlobalData.LaunchCount);
        // Nothing in the code sets these after the start: the date of the first launch stays, no hour is counted.
        Assert.Equal(firstDate, Saves.GlobalData.LastLaunchDate);
        // An all-zero array of 25 hours.
        Assert.Equal(new int[25], Saves.GlobalData.PeakHours);
    }
}
