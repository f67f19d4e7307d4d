/*
 * Follows the Android device id from PushNotification's start into the singleton's deviceToken and
 * then into the server login. The previous id is kept and restored in finally, along with a
 * logout, so later tests start from the usual state. Finally, on the editor platform no id is read
 * and the existing token is kept.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class DeviceTests : World
{
	[Fact]
	public void TheAndroidDeviceIdReachesTheTokenAndTheServerLogIn ()
	{
		string hostDeviceId = Host.AndroidDeviceId;
		FB.LogOut ();
		Host.AndroidDeviceId = "device-7f3a";
		StartServer ();
		Resolution layout = null;
		Host.RegisterScene ("MainMenu", () => {
			MainMenuScene.Build ();
			MainMenuScene.Add<PushNotification> ("PushNotification");
			layout = MainMenuScene.Add<Resolution> ("Resolution", go => go.GetComponent<Resolution> ().iPad.SetActive (false));
		});
		try {
			Host.LoadScene ("MainMenu");
			Assert.Equal ("device-7f3a", Singleton.GetInstance ().deviceToken);
			// The Resolution layout is applied on the first frame rather than at load, so the iPad
			// object only turns active after a Step.
			Host.Step ();
			Assert.True (layout.iPad.activeSelf);
			Assert.Same (layout.tournamentTransBG, OnlineManager.Instance.tournamentTransBG);

			OnlineManager.Instance.LoginAndLogout ();
			Assert.True (Host.RunUntil (() => Singleton.GetInstance ().isLogin, 2f));
			Assert.Equal ("device-7f3a", server.LastLoginDeviceToken);

			// in the editor no Android id is asked for, so the token stays
			Host.Platform = RuntimePlatform.WindowsEditor;
			Host.AndroidDeviceId = null;
			MainMenuScene.Add<PushNotification> ("PushNotification");
			Assert.Equal ("device-7f3a", Singleton.GetInstance ().deviceToken);
			Assert.Empty (Host.Errors);
		} finally {
			FB.LogOut ();
			Host.AndroidDeviceId = hostDeviceId;
		}
	}
}
