// Stand-in for the Facebook SDK's FB: no one is signed in, so every Graph API call answers with an error.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null) => Answer(query, method, callback);
    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm form) => Answer(query, method, callback);

    static void Answer(string query, HttpMethod method, FacebookDelegate callback)
    {
        Debug.Log("FB.API " + method + " " + query + ": not logged in");
        if (callback != null) callback(new FBResult("", "Not logged in"));
    }
}
