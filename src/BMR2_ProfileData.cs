using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Defines the profile data associated with the progress system.
/// </summary>
public class BMR2_ProfileData : SaveData
{

    /**
		 * Serialized properties.
		 */

    /// <summary>
    /// The id for the profile this data is about.
    /// </summary>
    public int ProfileId;

    /// <summary>
    /// Gets or sets a value indicating this profile is locked.
    /// </summary>
    /// <value><c>true</c> if this profile is locked; otherwise, <c>false</c>.</value>
    public bool IsLocked = true;

    /// <summary>
    /// Won levels in total.
    /// </summary>
    public int LevelsWon;

    /// <summary>
    /// Number of correctly answered questions in total.
    /// </summary>
    public int TotalCorrectAnswers;

    /// <summary>
    /// Number of incorrectly answered questions in total.
    /// </summary>
    public int TotalWrongAnswers;

    /// <summary>
    /// Total number of answers in total.
    /// </summary>
    public int TotalAnswers;

    /// <summary>
    /// Gets or sets the amount of diplomas checked on the current map (not including the current level).
    /// </summary>
    /// <value>The amount of diplomas checked on the current map (not including the current level).</value>
    public int DiplomaCheckedCountFromStart;

    /// <summary>
    /// The flags for whether a diploma was checked correctly for the current level.
    /// </summary>
    public List<List<int>> DiplomaCheckedForLevels = new List<List<int>>();

    /// <summary>
    /// The flags for whether a diploma was checked correctly for the current level (ignoring the current level).
    /// </summary>
    public List<List<int>> DiplomaCheckedFromStart = new List<List<int>>();

    /// <summary>
    /// Gets or sets a value indicating this profile has seen the clock game tutorial before.
    /// </summary>
    /// <value><c>true</c> if this profile has seen the clock game tutorial before; otherwise, <c>false</c>.</value>
    public bool HasSeenClockGameTutorial;
    private int totalClockGameAnswers;
    private int correctClockGameAnswers;

    /// <summary>
    /// Gets or sets a value indicating this profile has seen the money game tutorial before.
    /// </summary>
    /// <value><c>true</c> if this profile has seen the money game tutorial before; otherwise, <c>false</c>.</value>
    public bool HasSeenMoneyGameTutorial;
    private int totalMoneyGameAnswers;
    private int correctMoneyGameAnswers;

    /// <summary>
    /// Dictionary to map time played in seconds to each operation type.
    /// </summary>
    private Dictionary<string, int> playedTimePerOperationType = new Dictionary<string, int>();

    /// <summary>
    /// Dictionary to map played levels to each operation type.
    /// </summary>
    private Dictionary<string, int> playedLevelsPerOperationType = new Dictionary<string, int>();

    /// <summary>
    /// Dictionary to map won levels to each operation type.
    /// </summary>
    private Dictionary<string, int> wonLevelsPerOperationType = new Dictionary<string, int>();

    /// <summary>
    /// Dictionary to map total answers to each operation type.
    /// </summary>
    private Dictionary<string, int> totalAnswersPerOperationType = new Dictionary<string, int>();

    /// <summary>
    /// Dictionary to map correct answers to each operation type.
    /// </summary>
    private Dictionary<string, int> correctAnswersPerOperationType = new Dictionary<string, int>();

    /// <summary>
    /// Earned stars per level per operator. First dimension is operator, second is level.
    /// </summary>
    public List<List<int>> StarsPerLevel = new List<List<int>>();

    /// <summary>
    /// Skill percentages per level per operator. First dimension is operator, second is level.
    /// </summary>
    public List<List<float>> SkillPercentagePerLevel = new List<List<float>>();

    /*
		 * Constructors.
		 */
    public BMR2_ProfileData(int p_ProfileId)
    {
        ProfileId = p_ProfileId;
        EnsureListLengths();
        PopulateDictionaryKeys();
    }

    /*
		 * ------------------------------- Methods ------------------------------- 
		 */
    public override string GetSaveDataKeyPrefix()
    {
        // Every save key of this profile starts with this prefix, so each profile id has its own
        // set of stored values.
        return "bmr2profile" + ProfileId;
    }

    /// <summary>
    /// Checks whether player has played levels for a specific operation.
    /// </summary>
    /// <returns><c>true</c>, if played levels with operator was hased, <c>false</c> otherwise.</returns>
    /// <param name="p_OperationType">P operation type.</param>
    public bool HasPlayedLevelsWithOperator(OperationType p_OperationType)
    {
        // Throws if the key is absent. The constructor, Load and Upgrade all add every enum name,
        // so the key exists after any of them.
        return playedLevelsPerOperationType[p_OperationType.ToString()] != 0;
    }

    /// <summary>
    /// Checks whether player has played a certain level.
    /// </summary>
    /// <returns><c>true</c>, if player has played a certain level, <c>false</c> otherwise.</returns>
    /// <param name="p_operatorType">P operator type.</param>
    /// <param name="p_levelNumber">P level number.</param>
    public bool HasPlayedLevel(OperatorType p_operatorType, int p_levelNumber)
    {
        // A level counts as played only once it has earned at least one star. Level numbers start
        // at 1, so level 1 reads index 0.
        if (StarsPerLevel[(int)p_operatorType][p_levelNumber - 1] != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks whether player has played skill level.
    /// </summary>
    /// <returns><c>true</c>, if played skill levels was hased, <c>false</c> otherwise.</returns>
    /// <param name="p_skillDefinition">P skill definition.</param>
    public bool HasPlayedSkillLevels(SO_SkillDefinition p_skillDefinition)
    {
        // True as soon as any level of the skill has stars. A skill with no levels gives false.
        foreach (int level in p_skillDefinition.Levels)
        {
            if (HasPlayedLevel(p_skillDefinition.OperatorGroup, level)) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Checks whether the player has played all levels of a skill.
    /// </summary>
    /// <returns><c>true</c>, if player has played all skill levels, <c>false</c> otherwise.</returns>
    /// <param name="p_skillDefinition">P skill definition.</param>
    public bool HasPlayedAllSkillLevels(SO_SkillDefinition p_skillDefinition)
    {
        // A skill with no levels gives true, because there is nothing to fail the check.
        foreach (int level in p_skillDefinition.Levels)
        {
            if (!HasPlayedLevel(p_skillDefinition.OperatorGroup, level)) { return false; }
        }
        return true;
    }

    /// <summary>
    /// Saves the was question correct.
    /// </summary>
    /// <param name="p_OperationType">The type of operation.</param>
    /// <param name="p_Correct">If set to <c>true</c> p_ correct.</param>
    public void SaveAnsweredQuestion(OperationType p_OperationType, bool p_Correct)
    {
        // The counters are keyed by the enum name as a string. Renaming an enum member leaves the
        // saved counts under the old name, and the renamed member starts again from zero.
        totalAnswersPerOperationType[p_OperationType.ToString()]++;
        if (p_Correct)
        {
            correctAnswersPerOperationType[p_OperationType.ToString()]++;
        }
    }

    /// <summary>
    /// Save level played.
    /// </summary>
    /// <param name="p_OperationType">P operation type.</param>
    /// <param name="p_DidWin">If set to <c>true</c> p_ did win.</param>
    public void SavePlayedLevel(OperationType p_OperationType, bool p_DidWin)
    {
        playedLevelsPerOperationType[p_OperationType.ToString()]++;
        if (p_DidWin)
        {
            wonLevelsPerOperationType[p_OperationType.ToString()]++;
        }
    }

    /// <summary>
    /// Saves the played time for an operation type.
    /// </summary>
    /// <param name="p_OperationType">The type of operation.</param>
    /// <param name="p_SecondsPlayed">The number of seconds played.</param>
    public void SavePlayedTime(OperationType p_OperationType, int p_SecondsPlayed)
    {
        // Time is added to the running total, not set. A negative value lowers the total.
        playedTimePerOperationType[p_OperationType.ToString()] += p_SecondsPlayed;
    }

    /// <summary>
    /// Gets correct answer percentage from a specific operation type.
    /// </summary>
    /// <returns>The correct answer percentage for the specific operation type.</returns>
    /// <param name="p_OperationType">P operation type.</param>
    public float GetCorrectAnswerPercentage(OperationType p_OperationType)
    {
        int correctAnswers = correctAnswersPerOperationType[p_OperationType.ToString()];
        int totalAnswers = totalAnswersPerOperationType[p_OperationType.ToString()];
        // Gives 0 when nothing has been answered, so there is no division by zero. Example: 7
        // correct of 8 gives 87.5.
        return totalAnswers > 0 ? correctAnswers / (float)totalAnswers * 100f : 0f;
    }

    /// <summary>
    /// Gets won levels percentage from a specific operation type.
    /// </summary>
    /// <returns>The won levels percentage.</returns>
    /// <param name="p_OperationType">P operation type.</param>
    public float GetWonLevelsPercentage(OperationType p_OperationType)
    {
        int wonLevels = wonLevelsPerOperationType[p_OperationType.ToString()];
        int totalLevels = playedLevelsPerOperationType[p_OperationType.ToString()];
        // Gives 0 when no level has been played. Example: 3 won of 4 played gives 75.
        return totalLevels > 0 ? wonLevels / (float)totalLevels * 100f : 0f;
    }

    /// <summary>
    /// Gets won level percentage in total.
    /// </summary>
    /// <returns>The total won levels percentage.</returns>
    public float GetTotalWonLevelsPercentage()
    {
        int wonLevelsTotal = 0;
        int playedLevelsTotal = 0;
        // Go through all operation types.
        string[] names = System.Enum.GetNames(typeof(OperationType));
        for (int i = 0; i < names.Length; ++i)
        {
            // Wins and plays are summed over all operation types first and divided once. This
            // weights each type by how often it was played, rather than averaging the per-type
            // percentages.
            wonLevelsTotal += wonLevelsPerOperationType[names[i]];
            playedLevelsTotal += playedLevelsPerOperationType[names[i]];
        }

        return playedLevelsTotal > 0 ? wonLevelsTotal / (float)playedLevelsTotal * 100f : 0f;
    }

    /// <summary>
    /// Gets total amount of time played in seconds from a specific operation type.
    /// </summary>
    /// <returns>The total play time of a specific operation type..</returns>
    /// <param name="p_OperationType">P operation type.</param>
    public int GetTotalPlayTimePerOperationType(OperationType p_OperationType)
    {
        return playedTimePerOperationType[p_OperationType.ToString()];
    }

    /// <summary>
    /// Gets the total amount of time played in seconds.
    /// </summary>
    /// <returns>The total amount of time played.</returns>
    public int GetTotalPlayTime()
    {
        int totalPlayTime = 0;
        // Sums every stored key, including any saved under a name that is no longer in the enum.
        foreach (KeyValuePair<string, int> playedTime in playedTimePerOperationType)
        {
            totalPlayTime += playedTime.Value;
        }
        return totalPlayTime;
    }

    /// <summary>
	/// Gets the skill percentage for a given skill definition.
	/// </summary>
	/// <returns>The skill percentage.</returns>
	/// <param name="p_skillDefinition">P skill definition.</param>
	public float GetSkillPercentage(SO_SkillDefinition p_skillDefinition)
    {
        // Get level count for skill.
        int playedLevelCountForSkill = 0;
        // Only levels with stars count in the average, so an unplayed level does not pull it down.
        float skillPercentageTotal = 0;
        foreach (int level in p_skillDefinition.Levels)
        {
            // Is the level played?
            if (HasPlayedLevel(p_skillDefinition.OperatorGroup, level))
            {
                playedLevelCountForSkill++;
                skillPercentageTotal += GetSkillPercentageForLevel(p_skillDefinition.OperatorGroup, level);
            }
        }

        // The average is rounded up. Example: 80 and 75 average to 77.5, which gives 78. With no
        // played levels the result is 0.
        return playedLevelCountForSkill > 0 ? Mathf.Ceil(skillPercentageTotal / playedLevelCountForSkill) : 0f;
    }

    /// <summary>
    /// Gets the skill percentage for a given level.
    /// </summary>
    /// <returns>The skill percentage for level.</returns>
    /// <param name="p_operatorType">Which operator the level belongs to.</param>
    /// <param name="p_levelNumber">P level number.</param>
    public float GetSkillPercentageForLevel(OperatorType p_operatorType, int p_levelNumber)
    {
        int index = (int)p_operatorType;
        // Return skill percentage for level from correct operator.
        return SkillPercentagePerLevel[index][p_levelNumber - 1];
    }

    /// <summary>
    /// Save the profile data using the ES2 format.
    /// </summary>
    public override void Save(string p_keyPrefix)
    {
        // The key names must match the ones Load reads. Changing a key string loses that value for
        // existing saves.
        ES2.Save<int>(LevelsWon, p_keyPrefix + "levelsWon");
        ES2.Save<int>(TotalCorrectAnswers, p_keyPrefix + "totalCorrectAnswers");
        ES2.Save<int>(TotalWrongAnswers, p_keyPrefix + "totalWrongAnswers");
        ES2.Save<int>(TotalAnswers, p_keyPrefix + "totalAnswers");
        ES2.Save<bool>(IsLocked, p_keyPrefix + "isLocked");

        // Each dictionary is stored whole, so Load also brings back keys that are no longer enum
        // names.
        ES2.Save<string, int>(playedTimePerOperationType, p_keyPrefix + "playedTimePerOperationType");
        ES2.Save<string, int>(playedLevelsPerOperationType, p_keyPrefix + "playedLevelsPerOperationType");

        ES2.Save<string, int>(wonLevelsPerOperationType, p_keyPrefix + "wonLevelsPerOperationType");
        ES2.Save<string, int>(totalAnswersPerOperationType, p_keyPrefix + "totalAnswersPerOperationType");
        ES2.Save<string, int>(correctAnswersPerOperationType, p_keyPrefix + "correctAnswersPerOperationType");

        // Clock game.
        ES2.Save<int>(totalClockGameAnswers, p_keyPrefix + "totalClockGameAnswers");
        ES2.Save<int>(correctClockGameAnswers, p_keyPrefix + "correctClockGameAnswers");
        ES2.Save<bool>(HasSeenClockGameTutorial, p_keyPrefix + "HasSeenClockGameTutorial");

        // Money game.
        ES2.Save<int>(totalMoneyGameAnswers, p_keyPrefix + "totalMoneyGameAnswers");
        ES2.Save<int>(correctMoneyGameAnswers, p_keyPrefix + "correctMoneyGameAnswers");
        ES2.Save<bool>(HasSeenMoneyGameTutorial, p_keyPrefix + "HasSeenMoneyGameTutorial");

        // Level based values for maps.
        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            // DiplomaCheckedFromStart is never written here, so it is not kept across a save and
            // load.
            ES2.Save<int>(DiplomaCheckedForLevels[i], p_keyPrefix + "diplomaCheckedForLevels" + i);
        }

        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            ES2.Save<int>(StarsPerLevel[i], p_keyPrefix + "levelStarData" + i);
        }

        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            ES2.Save<float>(SkillPercentagePerLevel[i], p_keyPrefix + "levelSkillData" + i);
        }

    }

    /// <summary>
    /// Load the profile data using the ES2 format.
    /// </summary>
    public override void Load(string p_keyPrefix)
    {
        // Each value loaded through ES2Helper goes into the field by ref, so the field's current
        // value is the starting point for a missing key.
        ES2Helper.LoadElement<int>(ref LevelsWon, p_keyPrefix + "levelsWon");
        ES2Helper.LoadElement<int>(ref TotalCorrectAnswers, p_keyPrefix + "totalCorrectAnswers");
        ES2Helper.LoadElement<int>(ref TotalWrongAnswers, p_keyPrefix + "totalWrongAnswers");
        ES2Helper.LoadElement<int>(ref TotalAnswers, p_keyPrefix + "totalAnswers");
        ES2Helper.LoadElement<bool>(ref IsLocked, p_keyPrefix + "isLocked");

        // The dictionary may be replaced by the stored one, which can lack new enum names.
        // PopulateDictionaryKeys at the end adds them back.
        ES2Helper.LoadElementsDictionary<string, int>(ref playedTimePerOperationType, p_keyPrefix + "playedTimePerOperationType");
        ES2Helper.LoadElementsDictionary<string, int>(ref playedLevelsPerOperationType, p_keyPrefix + "playedLevelsPerOperationType");

        ES2Helper.LoadElementsDictionary<string, int>(ref wonLevelsPerOperationType, p_keyPrefix + "wonLevelsPerOperationType");
        ES2Helper.LoadElementsDictionary<string, int>(ref totalAnswersPerOperationType, p_keyPrefix + "totalAnswersPerOperationType");
        ES2Helper.LoadElementsDictionary<string, int>(ref correctAnswersPerOperationType, p_keyPrefix + "correctAnswersPerOperationType");

        // Clock game.
        ES2Helper.LoadElement<int>(ref totalClockGameAnswers, p_keyPrefix + "totalClockGameAnswers");
        ES2Helper.LoadElement<int>(ref correctClockGameAnswers, p_keyPrefix + "correctClockGameAnswers");
        ES2Helper.LoadElement<bool>(ref HasSeenClockGameTutorial, p_keyPrefix + "HasSeenClockGameTutorial");

        // Money game.
        ES2Helper.LoadElement<int>(ref totalMoneyGameAnswers, p_keyPrefix + "totalMoneyGameAnswers");
        ES2Helper.LoadElement<int>(ref correctMoneyGameAnswers, p_keyPrefix + "correctMoneyGameAnswers");
        ES2Helper.LoadElement<bool>(ref HasSeenMoneyGameTutorial, p_keyPrefix + "HasSeenMoneyGameTutorial");

        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            // Existing lists are passed in and then written back, in case the helper replaces the
            // list it is given.
            List<int> diplomaCheckedForLevels = DiplomaCheckedForLevels[i];
            ES2Helper.LoadElementsList<int>(ref diplomaCheckedForLevels, p_keyPrefix + "diplomaCheckedForLevels" + i);
            DiplomaCheckedForLevels[i] = diplomaCheckedForLevels;
        }

        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            List<int> starsPerLevel = StarsPerLevel[i];
            ES2Helper.LoadElementsList<int>(ref starsPerLevel, p_keyPrefix + "levelStarData" + i);
            StarsPerLevel[i] = starsPerLevel;
        }

        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            List<float> skillPercentagePerLevel = SkillPercentagePerLevel[i];
            ES2Helper.LoadElementsList<float>(ref skillPercentagePerLevel, p_keyPrefix + "levelSkillData" + i);
            SkillPercentagePerLevel[i] = skillPercentagePerLevel;
        }

        // Must run after loading: stored lists can be shorter than the current map and level
        // counts, and the indexers elsewhere rely on full lengths.
        EnsureListLengths();
        PopulateDictionaryKeys();
    }

    /// <summary>
    /// Updates profiles level stats to match the current state. Assumes data validity.
    /// </summary>
    /// <param name="p_MapNumber">P map number.</param>
    /// <param name="p_LevelNumber">P level number.</param>
    /// <param name="p_Stars">P stars.</param>
    /// <param name="p_rightAnswers">P right answers.</param>
    /// <param name="p_wrongAnswers">P wrong answers.</param>
    public void UpdateLevelData(int p_MapNumber, int p_LevelNumber, int p_Stars, int p_rightAnswers, int p_wrongAnswers)
    {
        // Keeps the best star count ever reached, so a weaker replay never lowers it. The map and
        // level are used as indexes exactly as given, with no offset.
        StarsPerLevel[p_MapNumber][p_LevelNumber] = Mathf.Max(StarsPerLevel[p_MapNumber][p_LevelNumber], p_Stars);
        // The skill score is overwritten by the latest attempt. Example: 6 right and 2 wrong give
        // 75. With zero answers it is 100, as the race scores it.
        SkillPercentagePerLevel[p_MapNumber][p_LevelNumber] = (p_rightAnswers + p_wrongAnswers) > 0 ? p_rightAnswers / (float)(p_rightAnswers + p_wrongAnswers) * 100f : 100f;
    }

    public static string CharacterPortraitPath(int p_ProfileId)
    {
        // The portrait file name starts with the profile id, so each profile has its own image in
        // the persistent data folder.
        return Application.persistentDataPath + "/" + p_ProfileId + "characterPortrait.png";
    }

    /// <summary>
    /// Pads every per-map, per-level list with zeros up to the current NumberOfMaps and
    /// NumberOfLevels. It only grows the lists and never shortens them, so surplus stored entries
    /// stay.
    /// </summary>
    private void EnsureListLengths()
    {
        while (DiplomaCheckedFromStart.Count < BMR2_GameManager.Instance.NumberOfMaps)
        {
            DiplomaCheckedFromStart.Add(new List<int>());
        }
        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            while (DiplomaCheckedFromStart[i].Count < BMR2_GameManager.Instance.NumberOfLevels)
            {
                DiplomaCheckedFromStart[i].Add(0);
            }
        }

        while (DiplomaCheckedForLevels.Count < BMR2_GameManager.Instance.NumberOfMaps)
        {
            DiplomaCheckedForLevels.Add(new List<int>());
        }
        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            while (DiplomaCheckedForLevels[i].Count < BMR2_GameManager.Instance.NumberOfLevels)
            {
                DiplomaCheckedForLevels[i].Add(0);
            }
        }

        // Zero stars means unplayed, so padding with 0 marks new levels as not played.
        while (StarsPerLevel.Count < BMR2_GameManager.Instance.NumberOfMaps)
        {
            StarsPerLevel.Add(new List<int>());
        }
        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            while (StarsPerLevel[i].Count < BMR2_GameManager.Instance.NumberOfLevels)
            {
                StarsPerLevel[i].Add(0);
            }
        }

        while (SkillPercentagePerLevel.Count < BMR2_GameManager.Instance.NumberOfMaps)
        {
            SkillPercentagePerLevel.Add(new List<float>());
        }
        for (int i = 0; i < BMR2_GameManager.Instance.NumberOfMaps; ++i)
        {
            while (SkillPercentagePerLevel[i].Count < BMR2_GameManager.Instance.NumberOfLevels)
            {
                SkillPercentagePerLevel[i].Add(0f);
            }
        }
    }

    /**
		 * Adds a zero entry for every operation type that is missing from the dictionaries.
		 */
    private void PopulateDictionaryKeys()
    {
        // Go through all operation types.
        string[] names = System.Enum.GetNames(typeof(OperationType));
        // Adds a key only when it is missing, so loaded counts are never reset. It can be run any
        // number of times.
        for (int i = 0; i < names.Length; ++i)
        {
            if (!playedTimePerOperationType.ContainsKey(names[i]))
            {
                playedTimePerOperationType.Add(names[i], 0);
            }

            if (!playedLevelsPerOperationType.ContainsKey(names[i]))
            {
                playedLevelsPerOperationType.Add(names[i], 0);
            }

            if (!wonLevelsPerOperationType.ContainsKey(names[i]))
            {
                wonLevelsPerOperationType.Add(names[i], 0);
            }

            if (!totalAnswersPerOperationType.ContainsKey(names[i]))
            {
                totalAnswersPerOperationType.Add(names[i], 0);
            }

            if (!correctAnswersPerOperationType.ContainsKey(names[i]))
            {
                correctAnswersPerOperationType.Add(names[i], 0);
            }
        }
    }

    /**
		 * Converts data saved by an older version to the current format.
		 */

    public override void Upgrade(int p_fromVersion, string p_keyPrefix)
    {
        // Only saves from before version 1 use the old key layout that UpgradeFromVersion1OrOlder
        // reads.
        if (p_fromVersion < 1)
        {
            UpgradeFromVersion1OrOlder();
        }

        // Runs for every version, so upgraded data meets the same length and key rules as freshly
        // loaded data.
        EnsureListLengths();
        PopulateDictionaryKeys();
    }

    private void UpgradeFromVersion1OrOlder()
    {
        // Old keys used the bare profile id as their prefix, without the current key prefix.
        ES2Helper.LoadElement<int>(ref LevelsWon, ProfileId + "levelsWon");
        ES2Helper.LoadElement<int>(ref TotalCorrectAnswers, ProfileId + "totalCorrectAnswers");
        ES2Helper.LoadElement<int>(ref TotalWrongAnswers, ProfileId + "totalWrongAnswers");
        ES2Helper.LoadElement<int>(ref TotalAnswers, ProfileId + "totalAnswers");
        ES2Helper.LoadElement<bool>(ref IsLocked, ProfileId + "isLocked");

        // The old format stored all stars as one flat list. It is split across maps in steps of 30
        // entries.
        List<int> starsPerLevel = new List<int>();
        ES2Helper.LoadElementsList<int>(ref starsPerLevel, ProfileId + "levelStarData");
        // Each map gets the next 30 entries, which are then dropped from the source.
        // Example: 75 stored entries give map 0 the first 30, map 1 the next 30 and map 2 the last 15.
        // EnsureListLengths pads the lists afterwards.
        StarsPerLevel[0] = new List<int>();
        StarsPerLevel[0].AddRange(starsPerLevel.GetRange(0, Mathf.Min(starsPerLevel.Count, 30)));
        starsPerLevel.RemoveRange(0, Mathf.Min(starsPerLevel.Count, 30));
        // Stops when the old entries run out or there are no more maps. Leftover entries beyond
        // the last map are dropped.
        for (int i = 1; starsPerLevel.Count > 0 && i < StarsPerLevel.Count; ++i)
        {
            StarsPerLevel[i] = new List<int>();
            StarsPerLevel[i].AddRange(starsPerLevel.GetRange(0, Mathf.Min(starsPerLevel.Count, 30)));
            starsPerLevel.RemoveRange(0, Mathf.Min(starsPerLevel.Count, 30));
        }
    }

    // Clock game.
    public bool HasPlayedClockGame()
    {
        // Played means at least one answer has been recorded, whether right or wrong.
        return totalClockGameAnswers != 0;
    }

    public float GetClockGameSkillPercentage()
    {
        // When totalClockGameAnswers is 0, the float division gives NaN. HasPlayedClockGame tells
        // whether any answers have been recorded.
        return correctClockGameAnswers / (float)totalClockGameAnswers * 100f;
    }

    public void SaveAnsweredClockGameQuestions(int p_TotalAnswers, int p_CorrectAnswers)
    {
        // Counts from each session are added to the totals, not stored in place of them.
        totalClockGameAnswers += p_TotalAnswers;
        correctClockGameAnswers += p_CorrectAnswers;
    }

    // Money game.
    public bool HasPlayedMoneyGame()
    {
        return totalMoneyGameAnswers != 0;
    }

    public float GetMoneyGameSkillPercentage()
    {
        // When totalMoneyGameAnswers is 0, the float division gives NaN. HasPlayedMoneyGame tells
        // whether any answers have been recorded.
        return correctMoneyGameAnswers / (float)totalMoneyGameAnswers * 100f;
    }

    public void SaveAnsweredMoneyGameQuestions(int p_TotalAnswers, int p_CorrectAnswers)
    {
        totalMoneyGameAnswers += p_TotalAnswers;
        correctMoneyGameAnswers += p_CorrectAnswers;
    }

}
