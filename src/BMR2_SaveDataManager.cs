/// <summary>
/// This class can be used to handle the player profile data
/// </summary>
public class BMR2_SaveDataManager : SaveDataManager
{
    /// <summary>
    /// The player profile.
    /// </summary>
    public static BMR2_ProfileData BMR2_ProfileData = null;

    /// <summary>
    /// Initialise this instance.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        LoadProfileData();
    }

    public void LoadProfile()
    {
        // A LastUsedPlayerId of 0 means no profile has been used yet. Unlike LoadProfileData, this
        // branch creates profile 1 without recording 1 as the last used id.
        if (Framework.SaveDataManager.GlobalData.LastUsedPlayerId != 0)
        {
            LoadProfile(Framework.SaveDataManager.GlobalData.LastUsedPlayerId);
        }
        else
        {
            CreateProfile(1);
        }
    }

    public override void CreateProfile(int p_profileId)
    {
        base.CreateProfile(p_profileId);

        // The outgoing profile is saved under its own key prefix before the static field is
        // replaced, so switching profiles keeps its data. On the first call the field is null and
        // nothing is saved.
        if (BMR2_ProfileData != null)
        {
            Save(BMR2_ProfileData, BMR2_ProfileData.GetSaveDataKeyPrefix());
        }

        BMR2_ProfileData = new BMR2_ProfileData(p_profileId);
        Register(BMR2_ProfileData);
    }

    public override void LoadProfile(int p_profileId)
    {
        base.LoadProfile(p_profileId);

        if (BMR2_ProfileData != null)
        {
            Save(BMR2_ProfileData, BMR2_ProfileData.GetSaveDataKeyPrefix());
        }

        BMR2_ProfileData = new BMR2_ProfileData(p_profileId);
        // LoadRegistered fills the fresh profile object from stored data, whereas CreateProfile
        // only registers a new one.
        LoadRegistered(BMR2_ProfileData);
    }

    private void LoadProfileData()
    {
        int profileId = GlobalData.LastUsedPlayerId;

        if (profileId != 0)
        {
            LoadProfile(profileId);
        }
        else
        {
            CreateProfile(1);
            // Recording profile 1 makes the next start take the load branch instead of creating
            // the profile again.
            GlobalData.LastUsedPlayerId = 1;
        }
    }

    public static bool HasCharacterPortrait(int p_profileId)
    {
        // The portrait path depends only on p_profileId. Exists, LoadImage and SaveImage therefore
        // all address the same file for a given profile.
        return ES2.Exists(BMR2_ProfileData.CharacterPortraitPath(p_profileId));
    }

    public static UnityEngine.Texture2D LoadCharacterPortrait(int p_profileId)
    {
        return ES2.LoadImage(BMR2_ProfileData.CharacterPortraitPath(p_profileId));
    }

    public static void SaveCharacterPortrait(int p_profileId, UnityEngine.Texture2D p_image)
    {
		UnityEngine.Debug.Log("Saving character portrait to " + BMR2_ProfileData.CharacterPortraitPath(p_profileId));
        ES2.SaveImage(p_image, BMR2_ProfileData.CharacterPortraitPath(p_profileId));
    }
}
