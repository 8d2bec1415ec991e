// Stand-in for the Fingerprint SDK's FingerprintAPI: logs the calls; no one signs in, so no callback comes.
using UnityEngine;

public static class FingerprintAPI
{
    public static void setDelegate(string listenerObjectName) => Debug.Log("FingerprintAPI.setDelegate: " + listenerObjectName);
    public static void login() => Debug.Log("FingerprintAPI.login: not signed in");
}
