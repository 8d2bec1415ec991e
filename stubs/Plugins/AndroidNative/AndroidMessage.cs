// Stand-in for the Android native plug-in's AndroidMessage: a native message box, logged instead of shown.
using UnityEngine;

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Debug.Log("AndroidMessage: " + title + ": " + message);
        return new AndroidMessage();
    }
}
