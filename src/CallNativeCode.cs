/*
 * Passes "FingerPrint" to FingerprintAPI.setDelegate and logs in during Awake, then forwards each
 * fingerprintCallback string to one FpDelegate instance.
 */
using UnityEngine;

public class CallNativeCode : MonoBehaviour 
{
    private FingerprintAPIDelegate fpDelegate = new FpDelegate();
    
	// Use this for initialization
	void Awake() 
	{
        Debug.Log("CallNativeCode: setDelegate & login!");
        FingerprintAPI.setDelegate("FingerPrint");
        FingerprintAPI.login();
    }
	
	void Start()
	{}
	
    void fingerprintCallback(string data)
    {
        fpDelegate.processCallback(data);
    }

}
