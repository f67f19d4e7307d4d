using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the MainMenu scene holds, built as the engine would load it: the kept managers first, then
/// the home screen with the screens it opens. What only the scene file would show is blank.
/// </summary>
public static class MainMenuScene
{
	public static MainMenuUIManager Build ()
	{
		Add<DatabaseManager> ("DatabaseManager");
		Add<OnlineManager> ("OnlineManager");
		AddSoundManeger ();

		StoreUIManager store = Add<StoreUIManager> ("StoreScreen", go => {
			go.AddComponent<AppPurchase> ();
			StoreUIManager s = go.GetComponent<StoreUIManager> ();
			foreach (GameObject button in new[] { s.healthButton, s.ammoButton, s.damageButton, s.powershotDamageButton, s.fireballButton, s.bazookaButton, s.invisibilityButton, s.reloadTimeButton, s.magnetButton })
				button.AddComponent<Button> ();
		}, false);
		MainMenuUIManager menu = Add<MainMenuUIManager> ("MainMenu", go => {
			MainMenuUIManager m = go.GetComponent<MainMenuUIManager> ();
			m.storeScreen = store.gameObject;
			store.mainMenuScreen = go;
			// popups and the tournament's score and timer start hidden, as the scene file saves them
			Hide (m.tournamentPopUp, m.infoScreen, m.storeScreenPopUp, m.ScoreAndTimer, store.coinsContent);
		});
		return menu;
	}

	/// <summary>The kept music player; the sound managers are its children, each with its own source.</summary>
	public static SoundManeger AddSoundManeger ()
	{
		return Add<SoundManeger> ("SoundManeger", go => {
			go.AddComponent<AudioSource> ();
			SoundManeger sound = go.GetComponent<SoundManeger> ();
			sound.selectMusicAudioSource = go.AddComponent<AudioSource> ();
			System.Action<GameObject> withSource = manager => manager.AddComponent<AudioSource> ();
			sound.bulletSoundManager = Add<BulletSoundManager> ("BulletSoundManager", withSource, true, go.transform);
			sound.playerSoundManager = Add<PlayerSoundManager> ("PlayerSoundManager", withSource, true, go.transform);
			sound.thiefSoundManager = Add<ThiefSoundManager> ("ThiefSoundManager", withSource, true, go.transform);
			sound.bulletSoundManager.childAudioSource.transform.SetParent (sound.bulletSoundManager.transform, false);
		});
	}

	/// <summary>Objects the scene file saves hidden.</summary>
	public static void Hide (params GameObject[] objects)
	{
		foreach (GameObject o in objects)
			o.SetActive (false);
	}

	/// <summary>A scene object: created inactive, wired, then turned on as the scene loads it.</summary>
	public static T Add<T> (string name, System.Action<GameObject> setUp = null, bool active = true, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		go.transform.SetParent (parent, false);
		T component = Wiring.Fill (go.AddComponent<T> ());
		if (setUp != null)
			setUp (go);
		go.SetActive (active);
		return component;
	}
}
