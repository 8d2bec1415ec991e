// Stand-in for the Android native plug-in's AndroidTwitterManager: logs, and the user never signs in.
using UnityEngine;

public class AndroidTwitterManager : EventDispatcherBase
{
    static AndroidTwitterManager inst;
    public static AndroidTwitterManager instance => inst ??= new AndroidTwitterManager();

    public bool IsAuthed => false;

    public void Init()
    {
        Debug.Log("AndroidTwitterManager.Init");
        dispatch("twitter_inited");
    }

    public void AuthenticateUser()
    {
        Debug.Log("AndroidTwitterManager.AuthenticateUser: not signed in");
        dispatch("authentication_failed");
    }
}
