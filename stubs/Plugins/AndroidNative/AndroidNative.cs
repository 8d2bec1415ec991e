// Stand-in for the Android native plug-in's AndroidNative calls: logs; a post fails as no one is signed in.
using UnityEngine;

public static class AndroidNative
{
    public static void TwitterPostWithImage(string status, string base64Image)
    {
        Debug.Log("AndroidNative.TwitterPostWithImage: " + status + ": not signed in");
        AndroidTwitterManager.instance.dispatch("post_failed");
    }
}
