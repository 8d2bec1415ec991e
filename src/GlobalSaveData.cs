/*
 * Holds app-wide persisted state, such as launch counters, social and audio flags, purchase
 * records, currencies and map layout, and moves it to and from storage through ES2Helper under
 * keys built as a prefix plus the field name. Load and Save walk the same fields with identical
 * key suffixes, so the two lists must stay in step. Upgrade runs the legacy import only for a
 * stored version below 1. That import reads older lower-camel keys under the fixed prefix
 * "globals", and older per-slot keys for slots 1 to 8. The import only sets fields in memory; Save
 * is the only code here that writes them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalSaveData : SaveData
{
    public int LaunchCount = 0;
    /// <summary>
    /// Defaults to the local time at construction, stored as text in the current culture's format.
    /// </summary>
    public string LastLaunchDate = DateTime.Now.ToString();
    public string LaunchHour = string.Empty;
    public int[] PeakHours = new int[25];
    public bool HasRated = false;
    public int NumberOfProfiles = 0;
    public int LastUsedPlayerId = 0;
    public List<string> LastLaunchTimes = new List<string>();
    public bool HasSubscribed = false;
    public bool HasLikedFacebook = false;
    public bool HasFollowedTwitter = false;
    public bool HasGooglePlussed = false;
    public bool HasMutedSounds = false;
    public bool HasMutedMusic = false;
    //IAP
    public List<string> PurchasedIAPItemIds = new List<string>();
    public List<string> PurchasedSoftCurrencyItems = new List<string>();
    public bool IsFirstIAPPurchase = true;
    public bool IsRestoreIAPCalled = false;
    /// <summary>
    /// Neither Load nor Save touches this field, so it lives only as long as this object and starts
    /// false each time one is created.
    /// </summary>
    public bool IsRestoreIAPCalledSinceStart = false;
    public List<string> UnlockedBadges = new List<string>();
    public int LastActiveTheme = 0;
    public int CoinsCount = 0;
    public int hardCurrencyCount = 0;
    public int numberOfRateCancels = 0;
    /// <summary>
    /// These have no initializer, so they stay 0 until Load or the legacy import assigns them.
    /// </summary>
    public int NumberOfLevelsPerMap;
    public int NumberOfMaps;
    public int PleaseBuyShowCount = 0;
    public int LevelsUnlockedBySharing = 0;

    /// <summary>
    /// Always false; HasSubscribed and the other flags are not consulted.
    /// </summary>
    public bool IsPremiumSubscriber
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Reads each field from the key p_Prefix plus its name. Each field is passed by ref so
    /// ES2Helper can assign it. The suffixes and element types must match those in Save, because a
    /// renamed or retyped key would no longer find the stored value. Of this class's fields, only
    /// IsRestoreIAPCalledSinceStart is left out.
    /// </summary>
    public override void Load(string p_Prefix)
    {
        ES2Helper.LoadElement<int>(ref LaunchCount, p_Prefix + "LaunchCount");
        ES2Helper.LoadElement<bool>(ref HasRated, p_Prefix + "HasRated");
        ES2Helper.LoadElement<int>(ref NumberOfProfiles, p_Prefix + "NumberOfProfiles");
        ES2Helper.LoadElement<int>(ref LastUsedPlayerId, p_Prefix + "LastUsedPlayerId");
        ES2Helper.LoadElement<bool>(ref HasSubscribed, p_Prefix + "HasSubscribed");
        ES2Helper.LoadElement<bool>(ref HasLikedFacebook, p_Prefix + "HasLikedFacebook");
        ES2Helper.LoadElement<bool>(ref HasFollowedTwitter, p_Prefix + "HasFollowedTwitter");
        ES2Helper.LoadElement<bool>(ref HasGooglePlussed, p_Prefix + "HasGooglePlussed");
        ES2Helper.LoadElement<bool>(ref HasMutedSounds, p_Prefix + "HasMutedSounds");
        ES2Helper.LoadElement<bool>(ref HasMutedMusic, p_Prefix + "HasMutedMusic");
        ES2Helper.LoadElement<string>(ref LastLaunchDate, p_Prefix + "LastLaunchDate");
        ES2Helper.LoadElement<string>(ref LaunchHour, p_Prefix + "LaunchHour");
        // The array and lists are passed by ref, so ES2Helper may substitute the stored collection
        // for the default instance instead of filling it.
        ES2Helper.LoadElementsArray<int>(ref PeakHours, p_Prefix + "PeakHours");
        ES2Helper.LoadElementsList<string>(ref PurchasedIAPItemIds, p_Prefix + "PurchasedIAPItemIds");
        ES2Helper.LoadElementsList<string>(ref PurchasedSoftCurrencyItems, p_Prefix + "PurchasedSoftCurrencyItems");
        ES2Helper.LoadElement<bool>(ref IsFirstIAPPurchase, p_Prefix + "IsFirstIAPPurchase");
        ES2Helper.LoadElement<bool>(ref IsRestoreIAPCalled, p_Prefix + "IsRestoreIAPCalled");
        ES2Helper.LoadElementsList<string>(ref UnlockedBadges, p_Prefix + "UnlockedBadges");
        ES2Helper.LoadElement<int>(ref LastActiveTheme, p_Prefix + "LastActiveTheme");
        ES2Helper.LoadElement<int>(ref CoinsCount, p_Prefix + "CoinsCount");
        ES2Helper.LoadElement<int>(ref hardCurrencyCount, p_Prefix + "hardCurrencyCount");
        ES2Helper.LoadElement<int>(ref numberOfRateCancels, p_Prefix + "numberOfRateCancels");
        ES2Helper.LoadElement<int>(ref NumberOfLevelsPerMap, p_Prefix + "NumberOfLevelsPerMap");
        ES2Helper.LoadElement<int>(ref NumberOfMaps, p_Prefix + "NumberOfMaps");
        ES2Helper.LoadElement<int>(ref PleaseBuyShowCount, p_Prefix + "PleaseBuyShowCount");
        ES2Helper.LoadElement<int>(ref LevelsUnlockedBySharing, p_Prefix + "LevelsUnlockedBySharing");
        ES2Helper.LoadElementsList<string>(ref LastLaunchTimes, p_Prefix + "LastLaunchTimes");
    }

    /// <summary>
    /// Writes the same fields under p_keyPrefix plus each name, mirroring Load key for key. The
    /// prefix must be the one later passed to Load for the values to be found again.
    /// </summary>
    public override void Save(string p_keyPrefix)
    {
        ES2Helper.SaveElement<int>(LaunchCount, p_keyPrefix + "LaunchCount");
        ES2Helper.SaveElement<bool>(HasRated, p_keyPrefix + "HasRated");
        ES2Helper.SaveElement<int>(NumberOfProfiles, p_keyPrefix + "NumberOfProfiles");
        ES2Helper.SaveElement<int>(LastUsedPlayerId, p_keyPrefix + "LastUsedPlayerId");
        ES2Helper.SaveElement<bool>(HasSubscribed, p_keyPrefix + "HasSubscribed");
        ES2Helper.SaveElement<bool>(HasLikedFacebook, p_keyPrefix + "HasLikedFacebook");
        ES2Helper.SaveElement<bool>(HasFollowedTwitter, p_keyPrefix + "HasFollowedTwitter");
        ES2Helper.SaveElement<bool>(HasGooglePlussed, p_keyPrefix + "HasGooglePlussed");
        ES2Helper.SaveElement<bool>(HasMutedSounds, p_keyPrefix + "HasMutedSounds");
        ES2Helper.SaveElement<bool>(HasMutedMusic, p_keyPrefix + "HasMutedMusic");
        ES2Helper.SaveElement<string>(LastLaunchDate, p_keyPrefix + "LastLaunchDate");
        ES2Helper.SaveElement<string>(LaunchHour, p_keyPrefix + "LaunchHour");
        ES2Helper.SaveElementsArray<int>(PeakHours, p_keyPrefix + "PeakHours");
        ES2Helper.SaveElementsList<string>(PurchasedIAPItemIds, p_keyPrefix + "PurchasedIAPItemIds");
        ES2Helper.SaveElementsList<string>(PurchasedSoftCurrencyItems, p_keyPrefix + "PurchasedSoftCurrencyItems");
        ES2Helper.SaveElement<bool>(IsFirstIAPPurchase, p_keyPrefix + "IsFirstIAPPurchase");
        ES2Helper.SaveElement<bool>(IsRestoreIAPCalled, p_keyPrefix + "IsRestoreIAPCalled");
        ES2Helper.SaveElementsList<string>(UnlockedBadges, p_keyPrefix + "UnlockedBadges");
        ES2Helper.SaveElement<int>(LastActiveTheme, p_keyPrefix + "LastActiveTheme");
        ES2Helper.SaveElement<int>(CoinsCount, p_keyPrefix + "CoinsCount");
        ES2Helper.SaveElement<int>(hardCurrencyCount, p_keyPrefix + "hardCurrencyCount");
        ES2Helper.SaveElement<int>(numberOfRateCancels, p_keyPrefix + "numberOfRateCancels");
        ES2Helper.SaveElement<int>(NumberOfLevelsPerMap, p_keyPrefix + "NumberOfLevelsPerMap");
        ES2Helper.SaveElement<int>(NumberOfMaps, p_keyPrefix + "NumberOfMaps");
        ES2Helper.SaveElement<int>(PleaseBuyShowCount, p_keyPrefix + "PleaseBuyShowCount");
        ES2Helper.SaveElement<int>(LevelsUnlockedBySharing, p_keyPrefix + "LevelsUnlockedBySharing");
        ES2Helper.SaveElementsList<string>(LastLaunchTimes, p_keyPrefix + "LastLaunchTimes");
    }

    /// <summary>
    /// Only a p_fromVersion below 1 triggers the legacy import. For example, 0 imports, while 1 or
    /// 2 leave every field untouched.
    /// </summary>
    public override void Upgrade(int p_fromVersion, string p_keyPrefix)
    {
        if(p_fromVersion < 1)
        {
            Debug.LogWarning("----Upgrading GlobalSaveData from version below 2");
            UpgradeFromNonversioned();
        }
    }

    /// <summary>
    /// Copies values from the older key layout. Global values sit under "globals" with lower-camel
    /// suffixes, and per-profile values sit under the bare slot number 1 to 8. Keys that may be
    /// absent in older data are guarded by ES2.Exists, so when such a key is missing the field
    /// keeps the value it already had.
    /// </summary>
    private void UpgradeFromNonversioned()
    {
        string l_keyPrefix = "globals";
        ES2Helper.LoadElementsList<string>(ref PurchasedIAPItemIds, l_keyPrefix + "purchasedIAPItemIds");
        ES2Helper.LoadElementsList<string>(ref PurchasedSoftCurrencyItems, l_keyPrefix + "purchasedSoftCurrencyItems");
        ES2Helper.LoadElement<int>(ref LaunchCount, l_keyPrefix + "launchCount");
        ES2Helper.LoadElement<bool>(ref HasRated, l_keyPrefix + "hasRated");

        ES2Helper.LoadElement<int>(ref NumberOfProfiles, l_keyPrefix + "numberOfProfiles");

        if(NumberOfProfiles == 0)
        {
            //We need to check how many profiles were created by the user if the NumberOfProfiles field is 0, at least we need to be sure	
            for(int i = 1; i <= 8; i++)
            {
                // A slot counts only if its key exists, it is created and it is not locked. For
                // example, slot 1 created and unlocked plus slot 2 created but locked adds 1.
                if(ES2.Exists(i + "isCreated"))
                {
                    bool l_IsCreated = false;
                    // Starts locked, so a slot whose lock flag is not assigned by the load stays
                    // uncounted.
                    bool l_isLocked = true;
                    string l_Name = string.Empty;

                    // The name is read only for the log line and does not affect the count.
                    ES2Helper.LoadElement<string>(ref l_Name, i + "bunnyName");
                    Debug.Log("Old profile " + i + " name " + l_Name);
                    ES2Helper.LoadElement<bool>(ref l_IsCreated, i + "isCreated");
                    ES2Helper.LoadElement<bool>(ref l_isLocked, i + "isLocked");

                    if(l_IsCreated && !l_isLocked)
                    {
                        NumberOfProfiles++;
                    }
                }
            }
        }
        Debug.Log("Number of old profiles found while upgrading: " + NumberOfProfiles);
        ES2Helper.LoadElement<int>(ref LastUsedPlayerId, l_keyPrefix + "lastUsedPlayerId");

        // Points the last-used id at slot 1 when profiles were found but no id was stored, so the
        // import does not leave id 0 beside a nonzero profile count.
        if(LastUsedPlayerId == 0 && NumberOfProfiles > 0)
        {
            LastUsedPlayerId = 1;
        }
        ES2Helper.LoadElementsArray<int>(ref PeakHours, l_keyPrefix + "peakHours");
        ES2Helper.LoadElement<bool>(ref HasSubscribed, l_keyPrefix + "hasSubscribed");
        ES2Helper.LoadElement<bool>(ref HasLikedFacebook, l_keyPrefix + "hasLikedFacebook");
        ES2Helper.LoadElement<bool>(ref HasFollowedTwitter, l_keyPrefix + "hasFollowedTwitter");
        ES2Helper.LoadElement<bool>(ref HasGooglePlussed, l_keyPrefix + "hasGooglePlussed");
        ES2Helper.LoadElement<bool>(ref HasMutedMusic, l_keyPrefix + "hasMutedMusic");
        ES2Helper.LoadElement<bool>(ref HasMutedSounds, l_keyPrefix + "hasMutedSounds");
        ES2Helper.LoadElement<string>(ref LastLaunchDate, l_keyPrefix + "lastLaunchDate");
        ES2Helper.LoadElement<bool>(ref IsFirstIAPPurchase, l_keyPrefix + "isFirstIAPPurchase");
        if(ES2.Exists(l_keyPrefix + "isRestoreIAPCalled"))
        {
            ES2Helper.LoadElement<bool>(ref IsRestoreIAPCalled, l_keyPrefix + "isRestoreIAPCalled");
        }
        if(ES2.Exists(l_keyPrefix + "unlockedBadges"))
        {
            ES2Helper.LoadElementsList<string>(ref UnlockedBadges, l_keyPrefix + "unlockedBadges");
        }
        if(ES2.Exists(l_keyPrefix + "lastActiveTheme"))
        {
            ES2Helper.LoadElement<int>(ref LastActiveTheme, l_keyPrefix + "lastActiveTheme");
        }

        // Coins come from the single global key if it exists. Otherwise, when slot 1's coin key
        // marks the per-slot layout, every existing slot coin value from 1 to 8 is added onto the
        // current CoinsCount. For example, slot 1 holding 10 and slot 3 holding 5, with no other
        // slot keys, adds 15.
        if(ES2.Exists(l_keyPrefix + "CoinsCount"))
        {
            ES2Helper.LoadElement<int>(ref CoinsCount, l_keyPrefix + "CoinsCount");
        }
        else if(ES2.Exists("1coins"))//if this exists then oldprofiles saving version
        {
            for(int i = 1; i <= 8; i++)
            {
                if(ES2.Exists(i + "coins"))
                {
                    int l_coins = 0;
                    ES2Helper.LoadElement<int>(ref l_coins, i + "coins");
                    CoinsCount += l_coins;
                }
            }
        }
        if(ES2.Exists(l_keyPrefix + "numberOfRateCancels"))
        {
            ES2Helper.LoadElement<int>(ref numberOfRateCancels, l_keyPrefix + "numberOfRateCancels");
        }
        // Map layout is set outright rather than read, replacing anything Load put in these fields
        // earlier.
        NumberOfLevelsPerMap = 30;
        NumberOfMaps = 3;
    }
}
