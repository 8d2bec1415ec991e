/// <summary>
/// Owns global and current profile save data; saves all, loads or creates profiles, locks profile
/// saving.
/// </summary>
public interface ISaveDataManager
{
	GlobalSaveData GlobalData { get; }
	ProfileSaveData CurrentProfile { get; }

	void SaveAll();
	void LockProfileSaving();
	bool UnlockProfileSaving(bool p_saveChangesAfterLock);
	ProfileSaveData[] LoadAllProfiles();
	void LoadProfile(int p_profileId);
	void CreateProfile(int p_profileId);
}
