/// <summary>
/// Game manager contract: titles and IDs, bought in-app items, and level loading.
/// </summary>
public interface IGameManager
{
	string GetGameID();
	string GetReleaseID();
	string GetGameFullTitle();
	string GetNicelyFormattedGameFullTitle();
	bool IsIAPItemBought(IAPItem IAPItemID);
	void LoadLevelAndSetSaveDataFlag(string sceneName, bool saveData);
}
