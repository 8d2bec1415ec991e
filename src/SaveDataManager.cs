using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveDataObjectInfo
{
    public SaveData Object;
}

public class SaveDataManager : MonoBehaviour, ISaveDataManager
{

    #region Constants

    protected const string saveDataFormatVersionKey = "SaveDataFormatVersion";
    /// <summary>
    /// Keys take the form prefix + ".txt?tag=" + name, i.e. a tag inside a per-object Easy Save 2
    /// file.
    /// </summary>
    protected static string keyMiddle = ".txt?tag=";

    #endregion

    #region Singleton

    // Singleton instance
    internal static SaveDataManager Instance;

    #endregion

    // Save files and their states
    protected int newestSaveDataFormatVersion = 0;// Start as zero since the first format version doesn't have any saved value
    Type[] saveDataTypes;
    Type[] frameworkSaveDataTypes;
    protected bool dataNeedsUpgrading = false;

    private GlobalSaveData globalSaveData;
    protected ProfileSaveData currentProfile;
    /// <summary>
    /// Snapshot kept while saving is locked; UnlockProfileSaving(false) restores it.
    /// </summary>
    private ProfileSaveData lockedProfile; // When profile saving is locked, keeps track of the last save so data can be rolled back if parent gate is not successfully overcome

    private bool profileSavingLocked;

    private Dictionary<string, SaveDataObjectInfo> registeredObjects = new Dictionary<string, SaveDataObjectInfo>();

    //////////////////////////////////////////////////////////////////////

    public GlobalSaveData GlobalData { get { return globalSaveData; } }

    public ProfileSaveData CurrentProfile { get { return currentProfile; } }

    //////////////////////////////////////////////////////////////////////

    public virtual void Initialise()
    {
        // The newest version must be known before anything loads, since LoadInternal compares
        // against it.
        newestSaveDataFormatVersion = GetNewestSaveDataFormatVersion();

        // Load the global cache
        globalSaveData = new GlobalSaveData();
        // Global data is registered, so SaveAll writes it back on pause and quit.
        LoadRegistered(globalSaveData);

        // Update launch count
        GlobalData.LaunchCount++;
    }

    public void OnApplicationPause(bool p_pause)
    {
        if(p_pause)
        {
            this.SaveAll();
        }
    }

    public void OnApplicationQuit()
    {
        this.SaveAll();
    }

    public void LoadRegistered(SaveData p_object)
    {
        Register(p_object);
        LoadInternal(p_object);
    }

    protected void LoadAsReadOnly(SaveData p_object)
    {
        // Read or upgrade the save data, but don't register it
        LoadInternal(p_object);
    }

    public void Register(SaveData p_object)
    {
        string prefix = p_object.GetSaveDataKeyPrefix();

        if (registeredObjects.ContainsKey(prefix))
        {
            registeredObjects[prefix].Object = p_object;
        }
        else
        {
            registeredObjects.Add(prefix, new SaveDataObjectInfo() { Object = p_object });
        }
    }

    /// <summary>
    /// Data with no stored version counts as version 0, the first format.
    /// </summary>
    protected void LoadInternal(SaveData p_object)
    {
        string prefix = p_object.GetSaveDataKeyPrefix();

        int saveDataFormatVer = 0;

        // Check save format version whether a savedata file needs upgrading
        if (ES2.Exists(prefix + keyMiddle + saveDataFormatVersionKey))
        {
            ES2Helper.LoadElement(ref saveDataFormatVer, prefix + keyMiddle + saveDataFormatVersionKey);
        }

        // Upgrade or load this save data accordingly
        if (saveDataFormatVer < newestSaveDataFormatVersion)
        {
            p_object.Upgrade(saveDataFormatVer, prefix + keyMiddle);
            
            Save(p_object, prefix);
        }
        else
        {
            p_object.Load(prefix + keyMiddle);
        }
    }

    public void SaveAll()
    {
        // Each object is saved under the prefix it was registered with; registering again with the
        // same prefix replaces the object. The current profile is skipped while its saving is locked.
        foreach (var entry in registeredObjects)
        {
            if (!profileSavingLocked || entry.Value.Object != currentProfile)
            {
                Save(entry.Value.Object, entry.Key);
            }
        }
    }

    protected void Save(SaveData p_object, string p_keyPrefix)
    {
        // All files will get the newest format versions, even if it was at some version
        ES2.Save(newestSaveDataFormatVersion, p_keyPrefix + keyMiddle + saveDataFormatVersionKey);
        p_object.Save(p_keyPrefix + keyMiddle);
    }

    /// <summary>
    /// Reads the first line of the SaveDataFormatVersion text resource; returns -1 when it is
    /// missing or unreadable, so no stored version is older and nothing upgrades.
    /// </summary>
    protected int GetNewestSaveDataFormatVersion()
    {
        int ver = 0;
        TextAsset verAsset = Resources.Load(saveDataFormatVersionKey) as TextAsset;

        if (verAsset != null)
        {
            string[] lines = verAsset.text.Split('\n');
            if (Int32.TryParse(lines[0], out ver))
            {
                return ver;
            }
            else
            {
                Debug.LogError("SaveDataManager: Could not parse save data format version from SaveDataFormatVersion.txt!");
                return -1;
            }
        }
        else
        {
            Debug.LogError("SaveDataManager: Could not load SaveDataFormatVersion.txt for savedata format version check!");
            return -1;
        }
    }


    /// <summary>
    /// Saves the current profile first, then works on a freshly loaded copy, so changes after the
    /// lock can be dropped by restoring the snapshot.
    /// </summary>
    public void LockProfileSaving()
    {
        lockedProfile = currentProfile;
        Save(currentProfile, currentProfile.GetSaveDataKeyPrefix());
        currentProfile = new ProfileSaveData(currentProfile.PlayerId);
        LoadRegistered(currentProfile);
        profileSavingLocked = true;
    }

    /// <summary>
    /// Returns false when saving was not locked; true means a lock was released, by keeping or by
    /// discarding changes.
    /// </summary>
    public bool UnlockProfileSaving(bool p_saveChangesAfterLock)
    {
        if (!profileSavingLocked)
        {
            return false;
        }

        if (!p_saveChangesAfterLock)
        {
            // The restored snapshot is registered again, so SaveAll no longer writes the copy
            // loaded at lock time.
            currentProfile = lockedProfile;
            Register(currentProfile);
        }
        else
        {
            Save(currentProfile, currentProfile.GetSaveDataKeyPrefix());
        }

        profileSavingLocked = false;
        lockedProfile = null;

        return true;
    }

	public virtual ProfileSaveData[] LoadAllProfiles()
    {
		
        // Save all profile data. This prevents loss of data in the case that the app is killed or the device is powered off,
        // since OnApplicationPause will not be called. It's safer to save every time we load a profile menu and when a new
        // profile is created than it would be to save on every exit from a non-playing state. Not while
        // profile saving is locked.
        if (currentProfile != null && !profileSavingLocked)
        {            
            Save(currentProfile, currentProfile.GetSaveDataKeyPrefix());
        }

        // Profile ids are 1-based, so id i goes to slot i - 1; e.g. 3 profiles fill slots 0 to 2.
        ProfileSaveData[] profiles = new ProfileSaveData[GlobalData.NumberOfProfiles];

        for (int i = 1; i <= GlobalData.NumberOfProfiles; i++)
        {
            profiles[i - 1] = new ProfileSaveData(i);
            // Loaded read-only, so these copies never replace the registered current profile and
            // are not saved by SaveAll.
            LoadAsReadOnly(profiles[i - 1]);
        }

        return profiles;
    }

    public virtual void LoadProfile(int p_profileId)
    {
        // Save all profile data. This prevents loss of data in the case that the app is killed or the device is powered off, since OnApplicationPause will not be called.
        if (currentProfile != null)
        {
            Save(currentProfile, currentProfile.GetSaveDataKeyPrefix());
        }

        currentProfile = new ProfileSaveData(p_profileId);
        LoadRegistered(currentProfile);
    }

    public virtual void CreateProfile(int p_profileId)
    {
        // Update last used profile and save old profile
        if (currentProfile != null)
        {
            // The last used profile id is kept only in memory.
            Framework.RuntimeDataStorage.Save("LastUsedProfile", currentProfile.PlayerId);
            Save(currentProfile, currentProfile.GetSaveDataKeyPrefix());
        }

        // Create new profile
        currentProfile = new ProfileSaveData(p_profileId);
        currentProfile.BunnyColor = GameManager.Instance.DefaultBunnyColor;
        currentProfile.BunnyGenderID = GameManager.Instance.DefaultBunnyGender;
        currentProfile.BunnyName = GameManager.Instance.DefaultBunnyName;
        currentProfile.BunnySkinID = GameManager.Instance.DefaultBunnySkin;
        currentProfile.BunnyVehicleID = GameManager.Instance.DefaultBunnyVehicle;

        // A new profile is registered without loading, so its defaults are written on the next
        // save.
        Register(currentProfile);
    }
}
