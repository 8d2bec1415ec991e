/*
 * Implements the FingerprintAPI delegate callbacks, mostly by logging their arguments. Music is
 * muted when the UI opens and set back to the player's saved mute preference when it completes.
 */
using UnityEngine;
using SimpleJSON;

public class FpDelegate : FingerprintAPIDelegate
{
    public override void onLoginComplete()
    {
        Debug.Log("FpDelete: onLoginComplete!");
    }

    public override void onUIOpen()
    {
        if (Framework.ThemeManager != null)
        {
            // Mutes whatever the saved setting is; onUIComplete restores that setting.
            Framework.ThemeManager.MuteMusic(true);
        }
    }

    public override void onUIComplete(string mode)
    {
        Debug.Log("FpDelete: onUIComplete!");

        // The music update only happens when a ThemeManager has been assigned.
        if (Framework.ThemeManager != null)
        {
            Framework.ThemeManager.MuteMusic(Framework.SaveDataManager.GlobalData.HasMutedMusic);
        }
    }

    public override void onUploadComplete(int uploadID, bool success, string url)
    {
        Debug.Log("onUploadComplete delegate called: " + uploadID + ", " + success + ", " + url);
    }

    public override string onResolve(string dataID, JSONNode server, JSONNode client)
	{
        Debug.Log("onResolve delegate called: " + dataID + ", " + server.ToString() + ", " + client.ToString());
		// Returns the same fixed string whatever dataID, server and client hold.
		return "resolvedstring";
	}

    public override void onSendMessageResponse(JSONNode data)
	{
        Debug.Log("onSendMessageResponse delegate called: " + data.ToString());
	}

    public override void onGameUpdate(JSONNode game)
    {
        Debug.Log("onGameUpdate delegate called: " + game.ToString());
    }

    public override void onLoading(bool loading)
    {
        Debug.Log("onLoading delegate called: " + loading);
    }

    public override void onParentGate(bool isParent, JSONNode details)
	{
        Debug.Log("onParentGate delegate called: " + isParent + ", " + details.ToString() + ", " +MenuManager.Instance);
	}
}
