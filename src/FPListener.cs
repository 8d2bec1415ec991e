/*
 * Receives string callbacks for login, loading, the in-app UI, avatar data and a parent gate,
 * mostly by logging them. Music is muted while the UI is open and set back to the saved preference
 * when it completes. The parent gate result is kept in two flags that callers poll with
 * hasUserPassedParentGateFP and isParentGateFPClosed and clear with resetUserPassedParentGateFP.
 */
using UnityEngine;
using System.Collections;

public class FPListener : MonoBehaviour
{
    private bool passedGate = false;
    private bool gateClosed = false;

    //=================================

    public void onLoginComplete(string param)
    {
        Debug.Log("FPListener: onLoginComplete!");
        Debug.Log("Finge Print User Loged In");
    }

    //=================================

    public void onLoading(string param)
    {
        bool loaded = false;
        // TryParse leaves loaded false when param is not a boolean string.
        bool.TryParse(param, out loaded);
        Debug.Log("Finge Print Data Loaded = " + loaded);
    }

    //=================================

    public void onUIOpen(string param)
    {
        if (Framework.ThemeManager != null)
        {
            Framework.ThemeManager.MuteMusic(true);
        }
    }

    public void onUIComplete(string param)
    {
        if (Framework.ThemeManager != null)
        {
            // Restores the player's saved mute choice instead of simply unmuting.
            Framework.ThemeManager.MuteMusic(Framework.SaveDataManager.GlobalData.HasMutedMusic);
        }
    }

    public void onRecordComplete(string param)
    {
    }

    //=================================

    public void onUploadComplete(string jsonData)
    {
    }

    public void onResolve(string jsonData)
    {
    }

    public void onSendMessageResponse(string jsonData)
    {
    }

    public void onGameUpdate(string jsonData)
    {
    }

    //=================================

    public void onGetAvatarDescriptionFP(string param)
    {
        Hashtable hashData = MiniJsonExtensions.hashtableFromJson(param);

        // A missing key falls back to a placeholder, so the log line still prints all fields.
        string playerId = hashData.ContainsKey("id") == true ? hashData["id"].ToString() : "No PlayerID";
        string playerName = hashData.ContainsKey("name") == true ? hashData["name"].ToString() : "No Name";
        string playerIsGuest = hashData.ContainsKey("bGuest") == true && (bool)hashData["bGuest"] == true ? "YES" : "NO";
        string playerHair = hashData.ContainsKey("hair") == true ? hashData["hair"].ToString() : "No Hair Info";
        string playerEyes = hashData.ContainsKey("eyes") == true ? hashData["eyes"].ToString() : "No Eyes Info";

        ArrayList friends;
        string playerFriends = string.Empty;

        if (hashData.ContainsKey("friends"))
        {
            friends = (ArrayList)hashData["friends"];
            // Every friend gets a trailing comma, so two friends "a" and "b" give "a,b,".
            for (int i = 0; i < friends.Count;++i )
            	playerFriends = playerFriends + friends[i].ToString()+",";
        }
        else
            friends = new ArrayList();

        Debug.Log(" Player Unique ID : " + playerId + " Player Name : " + playerName + " Player Is a Guest : " + playerIsGuest + " Player Hair : " + playerHair + " Player Eyes : " + playerEyes + " Friends :  " + playerFriends);
    }

    //=================================

    public void onParentGateFP(string param)
    {
        // The gate counts as closed even when param fails to parse; TryParse then writes false, so
        // that outcome reads as cancelled.
        gateClosed = true;
        bool.TryParse(param, out passedGate);
        if (passedGate == true)
        {
            Debug.Log("FingerPrint parent gate passed ...");
        }
        else
        {
            Debug.Log("FingerPrint parent gate cancelled ...");
        }
    }

    public bool hasUserPassedParentGateFP()
    {
        return (passedGate);
    }

    public bool isParentGateFPClosed()
    {
        return (gateClosed);
    }

    /// <summary>
    /// Clears both flags, so later polls report no result until onParentGateFP runs again.
    /// </summary>
    public void resetUserPassedParentGateFP()
    {
        passedGate = false;
        gateClosed = false;
    }
}
