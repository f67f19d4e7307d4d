using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Each test starts a fresh engine world on a fresh prefs folder, with a fresh Singleton and the
/// connection check sent to a closed local port (offline) unless the test starts a server, and
/// signed out with sign-in allowed.
/// </summary>
public abstract class World : IDisposable
{
	protected readonly string prefsFolder = Directory.CreateTempSubdirectory ("runner-test").FullName;
	protected GameServer server;

	protected World ()
	{
		Singleton.Instance = null;
		Host.PersistentDataPath = prefsFolder;
		Host.Reset ();
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:9/");
		Facebook.Unity.FB.LogOut ();
		Facebook.Unity.FB.LoginAllowed = true;
		Facebook.Unity.FB.Feeds.Clear ();
	}

	/// <summary>Starts the game's server stand-in and points the game and the proxy setting at it.</summary>
	protected GameServer StartServer ()
	{
		server = new GameServer ();
		server.Start ();
		Singleton.GetInstance ().serverBaseURL = server.BaseUrl;
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + server.Port + "/");
		return server;
	}

	protected static MainMenuUIManager LoadMainMenu ()
	{
		Host.RegisterScene ("MainMenu", () => MainMenuScene.Build ());
		Host.LoadScene ("MainMenu");
		Host.Run (0.5f);
		return MainMenuUIManager.Instance;
	}

	public void Dispose ()
	{
		Host.Reset ();
		if (server != null)
			server.Stop ();
		Directory.Delete (prefsFolder, true);
	}
}
