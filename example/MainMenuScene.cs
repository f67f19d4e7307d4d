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
		Add<SoundManeger> ("SoundManeger", go => {
			go.AddComponent<AudioSource> ();
			SoundManeger sound = go.GetComponent<SoundManeger> ();
			sound.selectMusicAudioSource = go.AddComponent<AudioSource> ();
			sound.bulletSoundManager = Add<BulletSoundManager> ("BulletSoundManager");
			sound.playerSoundManager = Add<PlayerSoundManager> ("PlayerSoundManager");
			sound.thiefSoundManager = Add<ThiefSoundManager> ("ThiefSoundManager");
		});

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
		});
		return menu;
	}

	/// <summary>A scene object: created inactive, wired, then turned on as the scene loads it.</summary>
	public static T Add<T> (string name, System.Action<GameObject> setUp = null, bool active = true) where T : Component
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		T component = Wiring.Fill (go.AddComponent<T> ());
		if (setUp != null)
			setUp (go);
		go.SetActive (active);
		return component;
	}
}
