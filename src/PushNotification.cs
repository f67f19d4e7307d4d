/*
 * Gets a device token for the current platform during Awake and stores it in the shared manager's
 * deviceToken. On iOS it calls the native getHexToken function, and ReceiveDeviceHexToken stores
 * any string passed to it. On Android it calls the static CallGetDeviceId method of a Java
 * activity class and stores the result directly.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class PushNotification : MonoBehaviour
{
    [DllImport("__Internal")]
    public static extern void getHexToken();

    Singleton gameManager = Singleton.GetInstance();

	/// <summary>
	/// Both token lookups are asked for; each runs only on its own platform.
	/// </summary>
	void Awake()
    {
		hextokenCall ();
        if (Application.platform == RuntimePlatform.Android) getAndroidDeviceId();
	}

    public void hextokenCall ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			getHexToken();
		}
	}
	
	void ReceiveDeviceHexToken (string _hexToken)
	{
        gameManager.deviceToken = _hexToken;
	}
	
	void getAndroidDeviceId()
	{
		using (AndroidJavaClass playerActivity = new AndroidJavaClass("com.lorsafen.ronniecop.UnityPlayerNativeActivity"))
		{
	        string deviceId = playerActivity.CallStatic<string> ("CallGetDeviceId");
	        
	        Debug.Log ("_haxToken <<<<<<<<------------>>>>>>>> received");
	        gameManager.deviceToken = deviceId;
		}
	}
}
