/*
 * Logs the build's bundle ID, runs the fingerprint step only if no object named FingerPrint
 * exists, then the iOS step.
 */
using UnityEngine;

public class PluginInitializer
{
    public static void InitPlugins()
    {
        Debug.Log("PluginInitializer: " + BuildInfo.BuildBundleID);

		if (GameObject.Find("FingerPrint") == null)
			AddFingerPrintObject();

        InitIOSNativeObject();
    }

    private static void AddFingerPrintObject()
    {
    }

    private static void InitIOSNativeObject()
    {
    }
}
