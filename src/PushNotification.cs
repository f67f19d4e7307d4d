using UnityEngine;
using System.Runtime.InteropServices;

public class PushNotification : MonoBehaviour
{
    [DllImport("__Internal")]
    public static extern void getHexToken();

    Singleton gameManager = Singleton.GetInstance();

	/// <summary>
	/// Both token lookups run on every platform; the iOS one is limited to IPhonePlayer, while the
	/// Android Java call is not guarded by platform.
	/// </summary>
	void Awake()
    {
		hextokenCall ();
        getAndroidDeviceId();
	}

    public void hextokenCall ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			getHexToken();
		}
	}
	
	/// <summary>
	/// Invoked by name from native code, for example through UnitySendMessage, which is why it has
	/// no visible callers.
	/// </summary>
	void ReceiveDeviceHexToken (string _hexToken)
	{
        gameManager.deviceToken = _hexToken;
	}
	
	void getAndroidDeviceId()
	{
		using (AndroidJavaClass jframeclass = new AndroidJavaClass("com.lorsafen.ronniecop.UnityPlayerNativeActivity"))
		{
	        string _haxToken = jframeclass.CallStatic<string> ("CallGetDeviceId");
	        
	        Debug.Log ("_haxToken <<<<<<<<------------>>>>>>>> received");
	        gameManager.deviceToken = _haxToken;
		}
	}
}
