/*
 * Keeps one player's profile in memory and stores it through ES2. Each value is saved under a key
 * made by appending a field name to the player id, so player 3's coins live under "3coins".
 * LoadAllPlayerData binds the id, reads every key that exists and writes back most keys that are
 * missing, then applies gender, skin, colour and vehicle to the bunny in the scene. The plain
 * properties change memory only and need a Save method afterwards. The per-operation answer
 * counters write their key on every set, so the id must be set before they are used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PlayerProfile {
	
	#region private members
	/// <summary>
	/// Prefix for every ES2 key. It stays 0 until LoadAllPlayerData or the PlayerId setter assigns
	/// it, so saves made before that go under keys starting with "0".
	/// </summary>
	private int playerId;
	
	/// <summary>
	/// Written by SavePlayerData but not by SaveBunnyData, so saving the bunny alone never changes
	/// the stored balance.
	/// </summary>
	private int coins;
	private int totalPlayTime;
	/// <summary>
	/// Indexed by hour of the day. The constructor allocates 24 zeroed slots, but a load replaces
	/// the array with whatever length was saved.
	/// </summary>
	private int[] playTimePerHour;
	private int totalLevelsPlayed;
	private int levelsWon;
	private int totalCorrectAnswers;
	private int totalWrongAnswers;
	/// <summary>
	/// Kept as its own value: nothing in this class computes it from the correct and wrong totals
	/// or checks that they add up.
	/// </summary>
	private int totalAnswers;
	
	/// <summary>
	/// These enums are held as their own types in memory but saved as ints and cast back on load,
	/// so renumbering an enum changes what existing saves mean.
	/// </summary>
	private BunnyBodyDecals bunnySkinID;
	private CharacterModels bunnyVehicleID;
	private BunnyGender bunnyGenderID;
	private Color bunnyColor;
	
	/// <summary>
	/// Start as empty strings so the first save or a missing key leaves an empty string rather than
	/// null.
	/// </summary>
	private string bunnyName = string.Empty;
	private string createDate = string.Empty;
	/// <summary>
	/// Saved and loaded, but GetAge does not read it.
	/// </summary>
	private int age;
	/// <summary>
	/// These two flags can also be read on their own through LoadBunniesDrawData, without loading
	/// the rest of the profile.
	/// </summary>
	private bool isLocked;
	private bool isCreated;
	
	/// <summary>
	/// Per-operation correct-answer counters. No Save method writes them; only their property
	/// setters and the missing-key branches of LoadAllPlayerData do.
	/// </summary>
	private int plus2DigitsNumbers1to4CorrectAnswers;
	private int plus2DigitsNumbers0to6CorrectAnswers;
	private int plus2DigitsNumbers0to9CorrectAnswers;
	private int plus3DigitsNumbers0to9CorrectAnswers;
	private int minus2DigitsNumbers0to2CorrectAnswers;
	private int minus2DigitsNumbers0to6CorrectAnswers;
	private int plusAndMinus3DigitsNumbers0to9CorrectAnswers;
	
	/// <summary>
	/// Wrong-answer counterparts of the counters above, stored in the same way.
	/// </summary>
	private int plus2DigitsNumbers1to4WrongAnswers;
	private int plus2DigitsNumbers0to6WrongAnswers;
	private int plus2DigitsNumbers0to9WrongAnswers;
	private int plus3DigitsNumbers0to9WrongAnswers;
	private int minus2DigitsNumbers0to2WrongAnswers;
	private int minus2DigitsNumbers0to6WrongAnswers;
	private int plusAndMinus3DigitsNumbers0to9WrongAnswers;

	/// <summary>
	/// One entry per level, indexed by level number minus one. It starts empty and is replaced as a
	/// whole by the saved list on load, so UpdateLevelStars needs entries to exist for the levels
	/// it touches.
	/// </summary>
	public List<int> levelStarData = new List<int>();
	#endregion
	
	#region Constructors
	/**************************************
	 *	NEW PLAYER CONSTRUCTOR
	 **************************************/
	public PlayerProfile()
	{
		// Fields not set here keep their C# defaults: 0 for the counters and the enum ids, false
		// for the flags, and an all-zero Color.
		totalPlayTime = 0;
		// Twenty-four slots, one per hour of the day.
		playTimePerHour = new int[24];
		totalLevelsPlayed = 0;
		levelsWon = 0;
		totalCorrectAnswers = 0;
		totalWrongAnswers = 0;
		totalAnswers = 0;
		coins = 0;
	}
	#endregion
	
	#region Save methods
	/// <summary>
	/// Saves a single users player data (BunnyCreate)
	/// It saves all details of the player into the Profiles Data save for the particular user being passed from the loaded profile.
	/// </summary>
	public void SavePlayerData(){
		// Writes coins and the bunny's identity and flags only. Statistics, level stars and
		// per-operation counters are not written here; SaveAllPlayerData covers the statistics and
		// the stars.
		ES2.Save(coins, playerId + "coins");
		//save user character info
		ES2.Save(bunnyName, playerId + "bunnyName");
		ES2.Save(bunnyColor, playerId + "bunnyColor");
		ES2.Save(createDate, playerId + "createDate");
		ES2.Save(age, playerId + "age");

		// Enums go to disk as ints so that LoadAllPlayerData can read them back with Load<int> and
		// a cast.
		int genderInt = (int)bunnyGenderID;
		ES2.Save(genderInt, playerId + "bunnyGenderID");
		
		int bunnySkinInt = (int)bunnySkinID;
		ES2.Save(bunnySkinInt, playerId + "bunnySkinID");
		
		int vehicleInt = (int)bunnyVehicleID;
		ES2.Save(vehicleInt, playerId + "bunnyVehicleID");
		
		ES2.Save(isLocked, playerId + "isLocked");
		ES2.Save(isCreated, playerId + "isCreated");
	}
	
	/// <summary>
	/// Saves the current game playerProfile's statistics data i.e. career stats such as TotalAnswers, TotalCorrectAnswers etc.
	/// </summary>
	public void SavePlayerStatistics(){
		// Writes the career totals exactly as held; totalAnswers is not recomputed.
		ES2.Save(totalPlayTime, playerId + "totalPlayTime");
		ES2.Save(playTimePerHour, playerId + "playTimePerHour");
		ES2.Save(totalLevelsPlayed, playerId + "totalLevelsPlayed");
		ES2.Save(levelsWon, playerId + "levelsWon");
		ES2.Save(totalCorrectAnswers, playerId + "totalCorrectAnswers");
		ES2.Save(totalWrongAnswers, playerId + "totalWrongAnswers");
		ES2.Save(totalAnswers, playerId + "totalAnswers");
	}
	
	/// <summary>
	/// Save the level progress statistics for the current player profile.
	/// </summary>
	public void SaveLevelProgressData(){
		// Stores the whole list under one key, so the saved list has whatever length it has in
		// memory at this moment.
		ES2.Save(levelStarData, playerId + "levelStarData");
	}
	
	/// <summary>
	/// Save the entire set of the current BMC player profile data.
	/// </summary>
	public void SaveAllPlayerData(){
		// Each call writes its own set of keys. The per-operation counters are not included
		// because their setters save them.
		SavePlayerData();
		SavePlayerStatistics();
		SaveLevelProgressData();
	}
	
	/// <summary>
	/// Saves all bunny data.
	/// </summary>
	public void SaveBunnyData(){
		// Uses the same keys as SavePlayerData except coins and isLocked, so saving a changed
		// bunny never overwrites the stored coin balance or lock state.
		ES2.Save(bunnyName, playerId + "bunnyName");
		ES2.Save(bunnyColor, playerId + "bunnyColor");
		ES2.Save(createDate, playerId + "createDate");
		ES2.Save(age, playerId + "age");
		
		int genderInt = (int)bunnyGenderID;
		ES2.Save(genderInt, playerId + "bunnyGenderID");
		
		int bunnySkinInt = (int)bunnySkinID;
		ES2.Save(bunnySkinInt, playerId + "bunnySkinID");
		
		int vehicleInt = (int)bunnyVehicleID;
		ES2.Save(vehicleInt, playerId + "bunnyVehicleID");
		
		ES2.Save(isCreated, playerId + "isCreated");
	}
	/// <summary>
	/// Loads the bunny draw data.
	/// </summary>
	/// <param name="p_PlayerId">P_ player identifier.</param>
	public void LoadBunniesDrawData(int p_PlayerId){
		// Uses p_PlayerId only to build the keys and leaves playerId unchanged, so later saves
		// still use the id set before. A missing key gets the current in-memory value written,
		// which is false on a new profile.
		if (ES2.Exists(p_PlayerId + "isLocked"))
		{
			isLocked = ES2.Load<bool>(p_PlayerId + "isLocked");
		}
		else
		{
			ES2.Save(isLocked, p_PlayerId + "isLocked");
		}
		
		if (ES2.Exists(p_PlayerId + "isCreated"))
		{
			isCreated = ES2.Load<bool>(p_PlayerId + "isCreated");
		}
		else
		{
			ES2.Save(isCreated, p_PlayerId + "isCreated");
		}
	}
	#endregion
	
	#region Load methods
	/// <summary>
	/// Loads all the data from the savegame for the player profile data supplied the profile id.
	/// </summary>
	/// <param name="p_PlayerId">P_ player id.</param>
	public void LoadAllPlayerData(int p_PlayerId){
		// Set first so that the Save methods and counter setters called after this load write
		// under the same id.
		playerId = p_PlayerId;
        // The blocks below follow one pattern: load the value if the key exists, otherwise write
        // the value now in memory so the key exists on the next load. On a new object that value
        // is the constructor default; on an object reused from another profile, it is that
        // profile's value.
        if (ES2.Exists(p_PlayerId + "coins")){
			coins = ES2.Load<int>(p_PlayerId + "coins");
		}else{
			ES2.Save(coins, p_PlayerId + "coins");
		}

		if (ES2.Exists(p_PlayerId + "totalPlayTime"))
		{
			totalPlayTime = ES2.Load<int>(p_PlayerId + "totalPlayTime");
		}
		else
		{
			ES2.Save(totalPlayTime, p_PlayerId + "totalPlayTime");
		}

		if (ES2.Exists(p_PlayerId + "playTimePerHour"))
		{
			// Replaces the 24-slot array with the saved one, whose length is whatever was stored.
			playTimePerHour = ES2.LoadArray<int>(p_PlayerId + "playTimePerHour");
		}
		else
		{
			ES2.Save(playTimePerHour, p_PlayerId + "playTimePerHour");
		}

		if (ES2.Exists(p_PlayerId + "totalLevelsPlayed"))
		{
			totalLevelsPlayed = ES2.Load<int>(p_PlayerId + "totalLevelsPlayed");
		}
		else
		{
			ES2.Save(totalLevelsPlayed, p_PlayerId + "totalLevelsPlayed");
		}

		if (ES2.Exists(p_PlayerId + "levelsWon"))
		{
			levelsWon = ES2.Load<int>(p_PlayerId + "levelsWon");
		}
		else
		{
			ES2.Save(levelsWon, p_PlayerId + "levelsWon");
		}

		if (ES2.Exists(p_PlayerId + "totalCorrectAnswers"))
		{
			totalCorrectAnswers = ES2.Load<int>(p_PlayerId + "totalCorrectAnswers");
		}
		else
		{
			ES2.Save(totalCorrectAnswers, p_PlayerId + "totalCorrectAnswers");
		}

		if (ES2.Exists(p_PlayerId + "totalWrongAnswers"))
		{
			totalWrongAnswers = ES2.Load<int>(p_PlayerId + "totalWrongAnswers");
		}
		else
		{
			ES2.Save(totalWrongAnswers, p_PlayerId + "totalWrongAnswers");
		}

		if (ES2.Exists(p_PlayerId + "totalAnswers"))
		{
			totalAnswers = ES2.Load<int>(p_PlayerId + "totalAnswers");
		}
		else
		{
			ES2.Save(totalAnswers, p_PlayerId + "totalAnswers");
		}

		if (ES2.Exists(p_PlayerId + "levelStarData"))
		{
			// Replaces the list instance, so a reference to the old list taken before this call no
			// longer sees changes.
			levelStarData = ES2.LoadList<int>(p_PlayerId + "levelStarData");
		}
		else
		{
			ES2.Save(levelStarData, p_PlayerId + "levelStarData");
		}

		if (ES2.Exists(p_PlayerId + "bunnyName"))
		{
			bunnyName = ES2.Load<string>(p_PlayerId + "bunnyName");
		}
		else
		{
			ES2.Save(bunnyName, p_PlayerId + "bunnyName");
		}
		
		// Unlike the other keys, a missing createDate is not written back, and the field keeps its
		// current value, which is empty on a new profile. InitialiseCreateDate followed by a save
		// fills it.
		if (ES2.Exists(p_PlayerId + "createDate"))
		{
			createDate = ES2.Load<string>(p_PlayerId + "createDate");
		}
		
		// A missing age is set to 0 in memory but not saved, so the key stays absent until a Save
		// method writes it.
		if (ES2.Exists(p_PlayerId + "age"))
		{
			age = ES2.Load<int>(p_PlayerId + "age");
		}
		else
		{
			//local birthday age for future upgrades
			age = 0;
		}
		
		if (ES2.Exists(p_PlayerId + "bunnyColor"))
		{
			// The colour is stored as ES2's Color type, not converted to an int like the enum ids.
			bunnyColor = ES2.Load<Color>(p_PlayerId + "bunnyColor");
		}
		else
		{
			ES2.Save<Color>(bunnyColor, p_PlayerId + "bunnyColor");
		}
		
		if (ES2.Exists(p_PlayerId + "bunnyGenderID"))
		{

			// The stored int is cast back without any check. An int that matches no BunnyGender
			// member is kept as it is, because enum casts in C# do not validate.
			bunnyGenderID = (BunnyGender)ES2.Load<int>(p_PlayerId + "bunnyGenderID");
		}
		else
		{
			ES2.Save(((int)bunnyGenderID), p_PlayerId + "bunnyGenderID");
		}
		
		
		if (ES2.Exists(p_PlayerId + "bunnySkinID"))
		{

			bunnySkinID = (BunnyBodyDecals)ES2.Load<int>(p_PlayerId + "bunnySkinID");
		}
		else
		{
			ES2.Save(((int)bunnySkinID), p_PlayerId + "bunnySkinID");
		}
		
		
		if (ES2.Exists(p_PlayerId + "bunnyVehicleID"))
		{

			bunnyVehicleID = (CharacterModels)ES2.Load<int>(p_PlayerId + "bunnyVehicleID");
		}
		else
		{
			ES2.Save(((int)bunnyVehicleID), p_PlayerId + "bunnyVehicleID");
		}
		
		if (ES2.Exists(p_PlayerId + "isLocked"))
		{
			isLocked = ES2.Load<bool>(p_PlayerId + "isLocked");
		}
		else
		{
			ES2.Save(isLocked, p_PlayerId + "isLocked");
		}
		
		if (ES2.Exists(p_PlayerId + "isCreated"))
		{
			isCreated = ES2.Load<bool>(p_PlayerId + "isCreated");
		}
		else
		{
			ES2.Save(isCreated, p_PlayerId + "isCreated");
		}
		
		#region loading correct answers
		// Unlike the blocks above, each counter is reset to 0 before it is written when its key is
		// missing, so a value left in this object from another profile does not carry over.
		if (ES2.Exists(p_PlayerId + "plus2DigitsNumbers1to4CorrectAnswers"))
		{
			plus2DigitsNumbers1to4CorrectAnswers = ES2.Load<int>(p_PlayerId + "plus2DigitsNumbers1to4CorrectAnswers");
		}
		else
		{
			plus2DigitsNumbers1to4CorrectAnswers = 0;
			ES2.Save(plus2DigitsNumbers1to4CorrectAnswers, p_PlayerId + "plus2DigitsNumbers1to4CorrectAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plus2DigitsNumbers0to6CorrectAnswers"))
		{
			plus2DigitsNumbers0to6CorrectAnswers = ES2.Load<int>(p_PlayerId + "plus2DigitsNumbers0to6CorrectAnswers");
		}
		else
		{
			plus2DigitsNumbers0to6CorrectAnswers = 0;
			ES2.Save(plus2DigitsNumbers0to6CorrectAnswers, p_PlayerId + "plus2DigitsNumbers0to6CorrectAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plus2DigitsNumbers0to9CorrectAnswers"))
		{
			plus2DigitsNumbers0to9CorrectAnswers = ES2.Load<int>(p_PlayerId + "plus2DigitsNumbers0to9CorrectAnswers");
		}
		else
		{
			plus2DigitsNumbers0to9CorrectAnswers = 0;
			ES2.Save(plus2DigitsNumbers0to9CorrectAnswers, p_PlayerId + "plus2DigitsNumbers0to9CorrectAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plus3DigitsNumbers0to9CorrectAnswers"))
		{
			plus3DigitsNumbers0to9CorrectAnswers = ES2.Load<int>(p_PlayerId + "plus3DigitsNumbers0to9CorrectAnswers");
		}
		else
		{
			plus3DigitsNumbers0to9CorrectAnswers = 0;
			ES2.Save(plus3DigitsNumbers0to9CorrectAnswers, p_PlayerId + "plus3DigitsNumbers0to9CorrectAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "minus2DigitsNumbers0to2CorrectAnswers"))
		{
			minus2DigitsNumbers0to2CorrectAnswers = ES2.Load<int>(p_PlayerId + "minus2DigitsNumbers0to2CorrectAnswers");
		}
		else
		{
			minus2DigitsNumbers0to2CorrectAnswers = 0;
			ES2.Save(minus2DigitsNumbers0to2CorrectAnswers, p_PlayerId + "minus2DigitsNumbers0to2CorrectAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "minus2DigitsNumbers0to6CorrectAnswers"))
		{
			minus2DigitsNumbers0to6CorrectAnswers = ES2.Load<int>(p_PlayerId + "minus2DigitsNumbers0to6CorrectAnswers");
		}
		else
		{
			minus2DigitsNumbers0to6CorrectAnswers = 0;
			ES2.Save(minus2DigitsNumbers0to6CorrectAnswers, p_PlayerId + "minus2DigitsNumbers0to6CorrectAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plusAndMinus3DigitsNumbers0to9CorrectAnswers"))
		{
			plusAndMinus3DigitsNumbers0to9CorrectAnswers = ES2.Load<int>(p_PlayerId + "plusAndMinus3DigitsNumbers0to9CorrectAnswers");
		}
		else
		{
			plusAndMinus3DigitsNumbers0to9CorrectAnswers = 0;
			ES2.Save(plusAndMinus3DigitsNumbers0to9CorrectAnswers, p_PlayerId + "plusAndMinus3DigitsNumbers0to9CorrectAnswers");
		}
		#endregion
		
		#region loading wrong answers
		// Same rule as the correct-answer counters: load the value, or zero it and save it when
		// the key is missing.
		if (ES2.Exists(p_PlayerId + "plus2DigitsNumbers1to4WrongAnswers"))
		{
			plus2DigitsNumbers1to4WrongAnswers = ES2.Load<int>(p_PlayerId + "plus2DigitsNumbers1to4WrongAnswers");
		}
		else
		{
			plus2DigitsNumbers1to4WrongAnswers = 0;
			ES2.Save(plus2DigitsNumbers1to4WrongAnswers, p_PlayerId + "plus2DigitsNumbers1to4WrongAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plus2DigitsNumbers0to6WrongAnswers"))
		{
			plus2DigitsNumbers0to6WrongAnswers = ES2.Load<int>(p_PlayerId + "plus2DigitsNumbers0to6WrongAnswers");
		}
		else
		{
			plus2DigitsNumbers0to6WrongAnswers = 0;
			ES2.Save(plus2DigitsNumbers0to6WrongAnswers, p_PlayerId + "plus2DigitsNumbers0to6WrongAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plus2DigitsNumbers0to9WrongAnswers"))
		{
			plus2DigitsNumbers0to9WrongAnswers = ES2.Load<int>(p_PlayerId + "plus2DigitsNumbers0to9WrongAnswers");
		}
		else
		{
			plus2DigitsNumbers0to9WrongAnswers = 0;
			ES2.Save(plus2DigitsNumbers0to9WrongAnswers, p_PlayerId + "plus2DigitsNumbers0to9WrongAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plus3DigitsNumbers0to9WrongAnswers"))
		{
			plus3DigitsNumbers0to9WrongAnswers = ES2.Load<int>(p_PlayerId + "plus3DigitsNumbers0to9WrongAnswers");
		}
		else
		{
			plus3DigitsNumbers0to9WrongAnswers = 0;
			ES2.Save(plus3DigitsNumbers0to9WrongAnswers, p_PlayerId + "plus3DigitsNumbers0to9WrongAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "minus2DigitsNumbers0to2WrongAnswers"))
		{
			minus2DigitsNumbers0to2WrongAnswers = ES2.Load<int>(p_PlayerId + "minus2DigitsNumbers0to2WrongAnswers");
		}
		else
		{
			minus2DigitsNumbers0to2WrongAnswers = 0;
			ES2.Save(minus2DigitsNumbers0to2WrongAnswers, p_PlayerId + "minus2DigitsNumbers0to2WrongAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "minus2DigitsNumbers0to6WrongAnswers"))
		{
			minus2DigitsNumbers0to6WrongAnswers = ES2.Load<int>(p_PlayerId + "minus2DigitsNumbers0to6WrongAnswers");
		}
		else
		{
			minus2DigitsNumbers0to6WrongAnswers = 0;
			ES2.Save(minus2DigitsNumbers0to6WrongAnswers, p_PlayerId + "minus2DigitsNumbers0to6WrongAnswers");
		}
		
		if (ES2.Exists(p_PlayerId + "plusAndMinus3DigitsNumbers0to9WrongAnswers"))
		{
			plusAndMinus3DigitsNumbers0to9WrongAnswers = ES2.Load<int>(p_PlayerId + "plusAndMinus3DigitsNumbers0to9WrongAnswers");
		}
		else
		{
			plusAndMinus3DigitsNumbers0to9WrongAnswers = 0;
			ES2.Save(plusAndMinus3DigitsNumbers0to9WrongAnswers, p_PlayerId + "plusAndMinus3DigitsNumbers0to9WrongAnswers");
		}
		#endregion

		// Update the bunny
		BunnyModification.Instance.ChangeGender(bunnyGenderID);
		// This runs only after every key has been loaded, so the bunny shows the saved skin and
		// colour rather than defaults.
		BunnyModification.Instance.ChangeBodyDecal(bunnySkinID);
		BunnyModification.Instance.ChangeMainColor(bunnyColor); 

		// GameObject.Find returns null when no active object has this name, so the loaded scene
		// must contain a CharacterVehicles object with a MenuModelChanger.
		GameObject.Find("CharacterVehicles").GetComponent<MenuModelChanger>().LoadCharacterModel(bunnyVehicleID);
	}
	#endregion
	
	#region getters&setters
	/// <summary>
	/// From here down, the plain properties change memory only. Nothing is stored until
	/// SavePlayerData, SaveBunnyData or another Save method runs.
	/// </summary>
	public bool IsLocked{
		get{return isLocked;}
		set{isLocked = value;}
	}
	
	public bool IsCreated{
		get{return isCreated;}
		set{isCreated = value;}
	}
	
	/// <summary>
	/// Changing the id sends every later save and counter setter to keys under the new id. Data
	/// stored under the old id is not moved.
	/// </summary>
	public int PlayerId{
		get{return playerId;}
		set{playerId = value;}
	}
	public string BunnyName{
		get{return bunnyName;}
		set{bunnyName = value;}
	}
	
	public Color BunnyColor{
		get{return bunnyColor;}
		set{bunnyColor = value;}
	}
	
	public BunnyBodyDecals BunnySkinID{
		get{return bunnySkinID;}
		set{bunnySkinID = value;}
	}
	public BunnyGender BunnyGenderID{
		get{return bunnyGenderID;}
		set{bunnyGenderID = value;}
	}
	public CharacterModels BunnyVehicleID{
		get{return bunnyVehicleID;}
		set{bunnyVehicleID = value;}
	}
	
	public int TotalLevelsPlayed{
		get{return totalLevelsPlayed;}
		set{totalLevelsPlayed = value;}
	}
	
	public int LevelsWon{
		get{return levelsWon;}
		set{levelsWon = value;}
	}
	
	public int TotalPlayTime{
		get{return totalPlayTime;}
		set{totalPlayTime = value;}
	}
	
	/// <summary>
	/// Returns the array itself, so a caller that changes its entries changes this profile's data
	/// directly.
	/// </summary>
	public int[] PlayTimePerHour{
		get{return playTimePerHour;}
		set{playTimePerHour = value;}
	}
	
	public int TotalCorrectAnswers{
		get{return totalCorrectAnswers;}
		set{totalCorrectAnswers = value;}
	}
	
	public int TotalWrongAnswers{
		get{return totalWrongAnswers;}
		set{totalWrongAnswers = value;}
	}
	
	public int TotalAnswers{
		get{return totalAnswers;}
		set{totalAnswers = value;}
	}
	
	public string CreateDate{
		get{return createDate;}
		set{createDate = value;}
	}
	#endregion

	/// <summary>
	/// Gets the age of this wonky bunny
	/// </summary>
	/// <returns>The age.</returns>
	public int GetAge(){
		// Ignores the age field and the create date, so every caller gets 0.
		return 0;
	}

	/// <summary>
	/// Initialises the create date.
	/// </summary>
	public string InitialiseCreateDate(){
		// Uses the device's local time, formatted as two-digit day, two-digit month and four-digit
		// year joined by hyphens. The value stays in memory until SavePlayerData or SaveBunnyData
		// writes it.
		createDate = System.DateTime.Now.ToString("dd-MM-yyyy");
        return createDate;
	}

	/// <summary>
	/// Update the number of stars accordingly when the p_LevelNumber is passed in.  Minus 1 to get correct index.
	/// </summary>
	/// <param name="p_LevelNumber">P_ level number.</param>
	/// <param name="p_Stars">P_ stars.</param>
	public void UpdateLevelStars(int p_LevelNumber, int p_Stars){	
		//remove 1 off the level number so we get the correct index
		int indexNumber = (p_LevelNumber - 1);
		// For level 3 with 2 stars stored, index 2 is read. A new result of 3 replaces it, while 1
		// or 2 leaves it unchanged. A level number of 0, or one greater than the list's count,
		// makes the List indexer throw ArgumentOutOfRangeException.
		int currLevelStarNumber = levelStarData[indexNumber]; // Get the users previous star stat for this level
		
		//Only update the number of stars if the current play's amount of stars is greater than the user's previous amount
		if((p_Stars) > currLevelStarNumber){
			// Changes memory only; SaveLevelProgressData or SaveAllPlayerData must run to store
			// the new best.
			levelStarData[indexNumber] = p_Stars;
		}
	}
	
	/*
	methods for the updating to player away the users number of wins/losses on a certain number combination/method
	*/

	#region CorrectAnswerUpdates
	public int Plus2DigitsNumbers1to4CorrectAnswers{
		get{return plus2DigitsNumbers1to4CorrectAnswers;}
		set{
			plus2DigitsNumbers1to4CorrectAnswers = value;
			// Each counter setter writes its key immediately under the current playerId. Setting a
			// counter before the id is assigned stores it under the "0" prefix, and the getters
			// return the cached value without reading the save again.
			ES2.Save(plus2DigitsNumbers1to4CorrectAnswers, playerId+"plus2DigitsNumbers1to4CorrectAnswers");
		}
	}
	public int Plus2DigitsNumbers0to6CorrectAnswers{
		get{return plus2DigitsNumbers0to6CorrectAnswers;}
		set{
			plus2DigitsNumbers0to6CorrectAnswers = value;
			ES2.Save(plus2DigitsNumbers0to6CorrectAnswers, playerId+"plus2DigitsNumbers0to6CorrectAnswers");
		}
	}
	public int Plus2DigitsNumbers0to9CorrectAnswers{
		get{return plus2DigitsNumbers0to9CorrectAnswers;}
		set{
			plus2DigitsNumbers0to9CorrectAnswers = value;
			ES2.Save(plus2DigitsNumbers0to9CorrectAnswers, playerId+"plus2DigitsNumbers0to9CorrectAnswers");
		}
	}
	public int Plus3DigitsNumbers0to9CorrectAnswers{
		get{return plus3DigitsNumbers0to9CorrectAnswers;}
		set{
			plus3DigitsNumbers0to9CorrectAnswers = value;
			ES2.Save(plus3DigitsNumbers0to9CorrectAnswers, playerId+"plus3DigitsNumbers0to9CorrectAnswers");
		}
	}
	
	public int Minus2DigitsNumbers0to2CorrectAnswers{
		get{return minus2DigitsNumbers0to2CorrectAnswers;}
		set{
			minus2DigitsNumbers0to2CorrectAnswers = value;
			ES2.Save(minus2DigitsNumbers0to2CorrectAnswers, playerId+"minus2DigitsNumbers0to2CorrectAnswers");
		}
	}
	public int Minus2DigitsNumbers0to6CorrectAnswers{
		get{return minus2DigitsNumbers0to6CorrectAnswers;}
		set{
			minus2DigitsNumbers0to6CorrectAnswers = value;
			ES2.Save(minus2DigitsNumbers0to6CorrectAnswers, playerId+"minus2DigitsNumbers0to6CorrectAnswers");
		}
	}
	public int PlusAndMinus3DigitsNumbers0to9CorrectAnswers{
		get{return plusAndMinus3DigitsNumbers0to9CorrectAnswers;}
		set{
			plusAndMinus3DigitsNumbers0to9CorrectAnswers = value;
			ES2.Save(plusAndMinus3DigitsNumbers0to9CorrectAnswers, playerId+"plusAndMinus3DigitsNumbers0to9CorrectAnswers");
		}
	}
	#endregion
	
	#region WrongAnswerUpdates
	public int Plus2DigitsNumbers1to4WrongAnswers{
		get{return plus2DigitsNumbers1to4WrongAnswers;}
		set{
			plus2DigitsNumbers1to4WrongAnswers = value;
			// Same immediate save as the correct-answer setters, so each assignment costs one ES2
			// write.
			ES2.Save(plus2DigitsNumbers1to4WrongAnswers, playerId+"plus2DigitsNumbers1to4WrongAnswers");
		}
	}
	public int Plus2DigitsNumbers0to6WrongAnswers{
		get{return plus2DigitsNumbers0to6WrongAnswers;}
		set{
			plus2DigitsNumbers0to6WrongAnswers = value;
			ES2.Save(plus2DigitsNumbers0to6WrongAnswers, playerId+"plus2DigitsNumbers0to6WrongAnswers");
		}
	}
	public int Plus2DigitsNumbers0to9WrongAnswers{
		get{return plus2DigitsNumbers0to9WrongAnswers;}
		set{
			plus2DigitsNumbers0to9WrongAnswers = value;
			ES2.Save(plus2DigitsNumbers0to9WrongAnswers, playerId+"plus2DigitsNumbers0to9WrongAnswers");
		}
	}
	public int Plus3DigitsNumbers0to9WrongAnswers{
		get{return plus3DigitsNumbers0to9WrongAnswers;}
		set{
			plus3DigitsNumbers0to9WrongAnswers = value;
			ES2.Save(plus3DigitsNumbers0to9WrongAnswers, playerId+"plus3DigitsNumbers0to9WrongAnswers");
		}
	}
	public int Minus2DigitsNumbers0to2WrongAnswers{
		get{return minus2DigitsNumbers0to2WrongAnswers;}
		set{
			minus2DigitsNumbers0to2WrongAnswers = value;
			ES2.Save(minus2DigitsNumbers0to2WrongAnswers, playerId+"minus2DigitsNumbers0to2WrongAnswers");
		}
	}
	public int Minus2DigitsNumbers0to6WrongAnswers{
		get{return minus2DigitsNumbers0to6WrongAnswers;}
		set{
			minus2DigitsNumbers0to6WrongAnswers = value;
			ES2.Save(minus2DigitsNumbers0to6WrongAnswers, playerId+"minus2DigitsNumbers0to6WrongAnswers");
		}
	}
	public int PlusAndMinus3DigitsNumbers0to9WrongAnswers{
		get{return plusAndMinus3DigitsNumbers0to9WrongAnswers;}
		set{
			plusAndMinus3DigitsNumbers0to9WrongAnswers = value;
			ES2.Save(plusAndMinus3DigitsNumbers0to9WrongAnswers, playerId+"plusAndMinus3DigitsNumbers0to9WrongAnswers");
		}
	}
	#endregion
}
