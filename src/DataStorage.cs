using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the active profile's settings and statistics. Each stored PlayerPrefs value is an array
/// with one entry per profile, indexed by activePlayerID.
/// </summary>
public class DataStorage : MonoBehaviour
{
	private static DataStorage instance;
	
    // Unique player id determines which character is currently selected
    // and bunny color one wants choose, saved each launch.
	private int activePlayerID;

    // Saved variables for player AB Grouping, color, playtime etc.
	private ABGrouping playerABGroup;
    private Color bunnyColor;
    private Color bunnyEyeColor;
    private int totalPlayTimeInSeconds;
    private int totalNumberOfLevelsPlayed;
    private int totalNumberOfCorrectAnswersGiven;
    private int launchCount;

    // Variables for player name, bunny name and character outfit
    private string playerName;
    private string bunnyName;
    private CharacterModels characterModel = CharacterModels.Boy;
    private LevelTheme selectedTheme;

    #region Methods
    // Return current char model
    public CharacterModels GetCharacterModel()
	{
		return characterModel;
	}


	// Change profile chosen player id
    public void ChangeProfile(int p_ProfileId)
    {
        
    }

    // Create new profile from name, bunny name and outfit
    public void CreateNewProfile(string p_PlayerName, string p_BunnyName, Color p_BunnyColor)
    {
        
    }
    
    // Wake up player data storage
    public void WakeUp()
    {
       
    }


    // This function should be called once app is closed
    private void OnApplicationQuit()
    {

	}
	#endregion

    #region Getters/Setters
    // Set bunny color
    public void SetBunnyColor(Color p_BunnyColor)
    {
        bunnyColor = p_BunnyColor;
    }

    // Return bunny color
    public Color GetBunnyColor()
    {
        return bunnyColor;
    }
    

    public void SetBunnyEyeColor(Color p_BunnyEyeColor)
    {
        bunnyEyeColor = p_BunnyEyeColor;
    }

    public Color GetBunnyEyeColor()
    {
        return bunnyEyeColor;
    }

    // Adds played ingame time to its right place
    public void AddToTotalPlayTime(int p_PlayTime)
    {
        totalPlayTimeInSeconds += p_PlayTime;
    }

    // Return playtime
    public int GetTotalPlayTime()
    {
        return totalPlayTimeInSeconds;
    }

    // Add levels played
    public void AddToTotalLevelsPlayed(int p_LevelsPlayed)
    {
        totalNumberOfLevelsPlayed += p_LevelsPlayed;
    }

    // Return levels played
    public int GetTotalLevelsPlayed()
    {
        return totalNumberOfLevelsPlayed;
    }

    public void AddToTotalCorrectAnswers(int p_CorrectAnswersGiven)
    {
        totalNumberOfCorrectAnswersGiven += p_CorrectAnswersGiven;
    }

    public int GetTotalCorrectAnswers()
    {
        return totalNumberOfCorrectAnswersGiven;
    }

    public void FormatPlayTime()
    {
        
    }

    // Setup player name
    public void SetPlayerName(string p_PlayerName)
    {
        playerName = p_PlayerName;
    }

    // Return player name
    public string GetPlayerName()
    {
        return playerName;
    }

    // Setup bunny name
    public void SetBunnyName(string p_BunnyName)
    {
        bunnyName = p_BunnyName;
    }

    // Return bunny name
    public string GetBunnyName()
    {
        return bunnyName;
    }

    // Return AB group
    public ABGrouping GetABGroup()
    {
        return playerABGroup;
    }
    #endregion

    #region Private Methods

    // Load data from disk when launched
    private void LoadVariables()
    {
        // Initialize profile id to zero. First launch always uses player default profile.
        activePlayerID = 0;

        // Check for player's launchcount, use value to decide is it new player or not. Greater than one means not new player
		if (!PlayerPrefs.HasKey("LaunchCount"))
        {
			launchCount = 1;
            PlayerPrefs.SetInt("LaunchCount", launchCount);
		}
		else
		{
            launchCount = PlayerPrefs.GetInt("LaunchCount");
            launchCount++;
            PlayerPrefs.SetInt("LaunchCount", launchCount);
		}

        // New random AB grouping
		if (!PlayerPrefs.HasKey("ABGroup"))
		{
            // Random.Range(0, 2) returns 0 or 1, so both groups are equally likely; the number
            // itself is stored and mapped back to the enum later.
            int randomNum = UnityEngine.Random.Range(0, 2);
            if (randomNum == 0)
            {
                playerABGroup = ABGrouping.GroupA;
            }
            else
            {
                playerABGroup = ABGrouping.GroupB;
            }

            PlayerPrefs.SetInt("ABGroup", randomNum);
		}
		else
		{
			int abGroupNum = PlayerPrefs.GetInt("ABGroup");
			// Parsing the number as a string yields the enum member with that underlying value, so
			// 0 and 1 must stay the values of GroupA and GroupB.
			playerABGroup = (ABGrouping)System.Enum.Parse(typeof(ABGrouping), abGroupNum.ToString());
		}

        // Check whether bunny's color is saved
		if (PlayerPrefs.HasKey("BunnyColor"))
		{
			List<Color> bunnyColors = new List<Color>();

			// Add color enumerator to list
			bunnyColors.AddRange(PlayerPrefsX.GetColorArray("BunnyColor"));

			// Get color with right index
			bunnyColor = bunnyColors[activePlayerID];
		}
		else
		{
			bunnyColor = Color.white;
		}

        // Do it as above for eye color
        if (PlayerPrefs.HasKey("BunnyEyeColor"))
        {
            List<Color> eyeColors = new List<Color>();

            eyeColors.AddRange(PlayerPrefsX.GetColorArray("BunnyEyeColor"));

            bunnyEyeColor = eyeColors[activePlayerID];
        }
        else
        {
            bunnyEyeColor = Color.white;
        }

        // Set total playtime to zero when it is not saved yet or get it save index
        if (PlayerPrefs.HasKey("TotalPlayTime"))
        {
            List<int> totalPlayTimes = new List<int>();

            totalPlayTimes.AddRange(PlayerPrefsX.GetIntArray("TotalPlayTime"));

            totalPlayTimeInSeconds = totalPlayTimes[activePlayerID];
        }
        else
        {
            totalPlayTimeInSeconds = 0;
        }

        // Check whether levels played is saved, get it with right index
        if (PlayerPrefs.HasKey("TotalNumberOfLevelsPlayed"))
        {
            List<int> levelsPlayedList = new List<int>();

            levelsPlayedList.AddRange(PlayerPrefsX.GetIntArray("TotalNumberOfLevelsPlayed"));

            totalNumberOfLevelsPlayed = levelsPlayedList[activePlayerID];
        }
        else
        {
            totalNumberOfLevelsPlayed = 0;
        }

        // Check whether correct answers are saved, get them with right indexe
        if (PlayerPrefs.HasKey("TotalCorrectAnswersGiven"))
        {
            List<int> totalCorrectAnswersList = new List<int>();

            totalCorrectAnswersList.AddRange(PlayerPrefsX.GetIntArray("TotalCorrectAnswersGiven"));

            totalNumberOfCorrectAnswersGiven = totalCorrectAnswersList[activePlayerID];
        }
        else
        {
            totalNumberOfCorrectAnswersGiven = 0;
        }

        // if player name variable is saved than it will be added to list..
        if (PlayerPrefs.HasKey("PlayerName"))
        {
            List<string> playerNameList = new List<string>();
            playerNameList.AddRange(PlayerPrefsX.GetStringArray("PlayerName"));
            playerName = playerNameList[activePlayerID];
        }
        else
        {
            // An unsaved name loads as an empty string rather than null.
            playerName = string.Empty;
        }

        // if bunny name variable is saved than it will be added to list..
        if (PlayerPrefs.HasKey("BunnyName"))
        {
            List<string> bunnyNameList = new List<string>();
            bunnyNameList.AddRange(PlayerPrefsX.GetStringArray("BunnyName"));
            bunnyName = bunnyNameList[activePlayerID];
        }
        else
        {
            bunnyName = string.Empty;
        }
    }

    // Gather variables into per-profile lists and save them
    private void SaveVariables()
    {
        // Make list from player name list
        List<string> playerNameList = new List<string>();
        playerNameList.AddRange(PlayerPrefsX.GetStringArray("PlayerName"));

        // if count is not beyond usersaveindex just add new unique player to list, else add to its right save index
        if (playerNameList.Count <= activePlayerID)
        {
            playerNameList.Add(playerName);
        }
        else
        {
            playerNameList[activePlayerID] = playerName;
        }

        // Do it in same way as in above for bunny name
        List<string> bunnyNameList = new List<string>();
        bunnyNameList.AddRange(PlayerPrefsX.GetStringArray("BunnyName"));

        if (bunnyNameList.Count <= activePlayerID)
        {
            bunnyNameList.Add(bunnyName);
        }
        else
        {
            bunnyNameList[activePlayerID] = bunnyName;
        }
        
        // Also do it in same way for player play time
        List<int> playTimeList = new List<int>();
        playTimeList.AddRange(PlayerPrefsX.GetIntArray("TotalPlayTime"));

        if (playTimeList.Count <= activePlayerID)
        {
            playTimeList.Add(totalPlayTimeInSeconds);
        }
        else
        {
            playTimeList[activePlayerID] = totalPlayTimeInSeconds;
        }

        // ..and for levels played
        List<int> totalLevelsPlayedList = new List<int>();
        totalLevelsPlayedList.AddRange(PlayerPrefsX.GetIntArray("TotalNumberOfLevelsPlayed"));

        if (totalLevelsPlayedList.Count <= activePlayerID)
        {
            totalLevelsPlayedList.Add(totalNumberOfLevelsPlayed);
        }
        else
        {
            totalLevelsPlayedList[activePlayerID] = totalNumberOfLevelsPlayed;
        }

        // ..and for correct answers given
        List<int> correctAnswersList = new List<int>();
        correctAnswersList.AddRange(PlayerPrefsX.GetIntArray("TotalCorrectAnswersGiven"));

        if (correctAnswersList.Count <= activePlayerID)
        {
            correctAnswersList.Add(totalNumberOfCorrectAnswersGiven);
        }
        else
        {
            correctAnswersList[activePlayerID] = totalNumberOfCorrectAnswersGiven;
        }

        // Also this thing above for bunny color
        List<Color> bunnyColorList = new List<Color>();
        bunnyColorList.AddRange(PlayerPrefsX.GetColorArray("BunnyColor"));

        if (bunnyColorList.Count <= activePlayerID)
        {
            bunnyColorList.Add(bunnyColor);
        }
        else
        {
            bunnyColorList[activePlayerID] = bunnyColor;
        }

        List<Color> bunnyEyeColorList = new List<Color>();
        bunnyEyeColorList.AddRange(PlayerPrefsX.GetColorArray("BunnyEyeColor"));

        if (bunnyEyeColorList.Count <= activePlayerID)
        {
            bunnyEyeColorList.Add(bunnyEyeColor);
        }
        else
        {
            bunnyEyeColorList[activePlayerID] = bunnyEyeColor;
        }

        PlayerPrefsX.SetStringArray("PlayerName", playerNameList.ToArray());
        PlayerPrefsX.SetStringArray("BunnyName", bunnyNameList.ToArray());
        PlayerPrefsX.SetIntArray("TotalPlayTime", playTimeList.ToArray());
        PlayerPrefsX.SetIntArray("TotalNumberOfLevelsPlayed", totalLevelsPlayedList.ToArray());
        PlayerPrefsX.SetIntArray("TotalCorrectAnswersGiven", correctAnswersList.ToArray());
        PlayerPrefsX.SetColorArray("BunnyColor", bunnyColorList.ToArray());
        PlayerPrefsX.SetColorArray("BunnyEyeColor", bunnyEyeColorList.ToArray());
    }
    #endregion

	#region Properties
	/// <summary>
	/// Static instance of DataStorage which allows it to be accessed by any other script.
	/// </summary>
	public static DataStorage Instance
	{
		get 
		{
			// Created lazily on first access and kept across scene loads. A DataStorage placed in
			// a scene is not assigned to the instance.
			if (instance == null)
			{
				instance = new GameObject("DataStorage").AddComponent<DataStorage>();
				DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}
	#endregion

    #region Monobehaviour methods
    // Use this for initialization
    private void Start()
    {
        LoadVariables();
    }
	#endregion
}
