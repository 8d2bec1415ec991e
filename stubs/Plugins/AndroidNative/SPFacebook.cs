// Stand-in for the Android native plug-in's SPFacebook: logs, and the user never signs in.
using UnityEngine;

public class SPFacebook : EventDispatcherBase
{
    static SPFacebook inst;
    public static SPFacebook instance => inst ??= new SPFacebook();

    public bool IsLoggedIn => false;

    public void Init()
    {
        Debug.Log("SPFacebook.Init");
        dispatch("facebook_inited");
    }

    public void Login()
    {
        Debug.Log("SPFacebook.Login: not signed in");
        dispatch("authentication_failed");
    }
}
