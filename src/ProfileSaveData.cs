/*
 * Stores one player's profile fields through ES2Helper, under keys made of a prefix plus a fixed
 * suffix. GetSaveDataKeyPrefix builds that prefix from PlayerId, which the constructor sets. Load
 * and Save use matching suffixes, so a suffix renamed on one side only stops that field from
 * loading. For version 0 data, Upgrade reads the old keys, which are built from the bare id. A
 * Save after that writes the values under the new keys.
 */
using UnityEngine;

/// <summary>
/// One player's profile, stored under "profile" plus its id.
/// </summary>
public class ProfileSaveData : SaveData
{
    public int PlayerId = 0;
    public int TotalPlayTime = 0;
    public int[] PlayTimePerHour = new int[24];
    public int TotalLevelsPlayed = 0;
    public BunnyBodyDecals BunnySkinID;
    public CharacterModels BunnyVehicleID;
    public BunnyGender BunnyGenderID;
    public Color BunnyColor;
    public bool IsCreated = false;
    /// <summary>
    /// Kept as the name when no saved name exists.
    /// </summary>
    public string BunnyName = "WonderBunny";
    public string UserName = string.Empty;

    /// <summary>
    /// Only PlayerId is set here. Every other field keeps its initialiser until Load or Upgrade
    /// runs.
    /// </summary>
    public ProfileSaveData(int p_PlayerId)
    {
        PlayerId = p_PlayerId;
    }

    /// <summary>
    /// With PlayerId 3 this returns "profile3", so used as the prefix the play-time key becomes
    /// "profile3TotalPlayTime".
    /// </summary>
    public override string GetSaveDataKeyPrefix()
    {
        return "profile" + PlayerId;
    }

    public override void Load(string p_Prefix)
    {
        ES2Helper.LoadElement<int>(ref TotalPlayTime, p_Prefix + "TotalPlayTime");
        ES2Helper.LoadElementsArray<int>(ref PlayTimePerHour, p_Prefix + "PlayTimePerHour");
        ES2Helper.LoadElement<int>(ref TotalLevelsPlayed, p_Prefix + "TotalLevelsPlayed");
        ES2Helper.LoadElementEnum<BunnyBodyDecals>(ref BunnySkinID, p_Prefix + "BunnySkinID");
        ES2Helper.LoadElementEnum<CharacterModels>(ref BunnyVehicleID, p_Prefix + "BunnyVehicleID");
        ES2Helper.LoadElementEnum<BunnyGender>(ref BunnyGenderID, p_Prefix + "BunnyGenderID");
        ES2Helper.LoadElement<Color>(ref BunnyColor, p_Prefix + "BunnyColor");
        ES2Helper.LoadElement<string>(ref BunnyName, p_Prefix + "BunnyName");
        ES2Helper.LoadElement<string>(ref UserName, p_Prefix + "UserName");
        ES2Helper.LoadElement<bool>(ref IsCreated, p_Prefix + "IsCreated");
    }

    /// <summary>
    /// Writes the same ten suffixes Load reads. PlayerId itself is not stored because it is already
    /// part of the prefix.
    /// </summary>
    public override void Save(string p_keyPrefix)
    {
        ES2Helper.SaveElement<int>(TotalPlayTime, p_keyPrefix + "TotalPlayTime");
        ES2Helper.SaveElementsArray<int>(PlayTimePerHour, p_keyPrefix + "PlayTimePerHour");
        ES2Helper.SaveElement<int>(TotalLevelsPlayed, p_keyPrefix + "TotalLevelsPlayed");
        ES2Helper.SaveElementEnum<BunnyBodyDecals>(BunnySkinID, p_keyPrefix + "BunnySkinID");
        ES2Helper.SaveElementEnum<CharacterModels>(BunnyVehicleID, p_keyPrefix + "BunnyVehicleID");
        ES2Helper.SaveElementEnum<BunnyGender>(BunnyGenderID, p_keyPrefix + "BunnyGenderID");
        ES2Helper.SaveElement<Color>(BunnyColor, p_keyPrefix + "BunnyColor");
        ES2Helper.SaveElement<string>(BunnyName, p_keyPrefix + "BunnyName");
        ES2Helper.SaveElement<string>(UserName, p_keyPrefix + "UserName");
        ES2Helper.SaveElement<bool>(IsCreated, p_keyPrefix + "IsCreated");
    }

    public override void Upgrade(int p_fromVersion, string p_keyPrefix)
    {
        // Only versions below 1 are migrated. For version 1 or more this does nothing and the
        // fields keep whatever Load gave them.
        if(p_fromVersion < 1)
        {
            Debug.Log("Upgrading ProfileSaveData from below version 2");
            // Version 0 profiles stored keys as the bare id followed by a lowercase name, e.g.
            // "3totalPlayTime".
            UpgradeFromVersion1OrNonversioned();
        }
    }

    /// <summary>
    /// Every key here is built from PlayerId alone, so the prefix passed to Upgrade has no effect
    /// on which keys are read.
    /// </summary>
    private void UpgradeFromVersion1OrNonversioned()
    {
        ES2Helper.LoadElement<int>(ref TotalPlayTime, PlayerId + "totalPlayTime");
        ES2Helper.LoadElementsArray<int>(ref PlayTimePerHour, PlayerId + "playTimePerHour");
        ES2Helper.LoadElement<int>(ref TotalLevelsPlayed, PlayerId + "totalLevelsPlayed");
        // Old saves may hold these enums as ints; a failed enum load falls back to reading an int
        // and casting it.
        try
        {
            ES2Helper.LoadElementEnum<BunnyBodyDecals>(ref BunnySkinID, PlayerId + "bunnySkinID");
        }
        catch
        {
            // The fallback reads the same key as an int. If that read also throws, the exception
            // leaves Upgrade and the later fields are not loaded.
            BunnySkinID = (BunnyBodyDecals)ES2.Load<int>(PlayerId + "bunnySkinID");
        }
        try
        {
            ES2Helper.LoadElementEnum<CharacterModels>(ref BunnyVehicleID, PlayerId + "bunnyVehicleID");
        }
        catch
        {
            BunnyVehicleID = (CharacterModels)ES2.Load<int>(PlayerId + "bunnyVehicleID");
        }
        try
        {
            ES2Helper.LoadElementEnum<BunnyGender>(ref BunnyGenderID, PlayerId + "bunnyGenderID");
        }
        catch
        {
            BunnyGenderID = (BunnyGender)ES2.Load<int>(PlayerId + "bunnyGenderID");
        }
        // Colour, name and created flag are read without a fallback. Any of these that is not
        // loaded keeps its current value, such as the default "WonderBunny" name.
        ES2Helper.LoadElement<Color>(ref BunnyColor, PlayerId + "bunnyColor");
        ES2Helper.LoadElement<string>(ref BunnyName, PlayerId + "bunnyName");
        // UserName did not exist in the old format and stays empty.
        ES2Helper.LoadElement<bool>(ref IsCreated, PlayerId + "isCreated");
    }
}
