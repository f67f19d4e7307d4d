/*
 * Runs the in-game store screen, where saved coins buy upgrade levels, music tracks and picture
 * packs. OnEnable reads upgrade levels and the coin balance from the shared Singleton player
 * dictionary, then fills sliders, price labels and description labels from the per-level powerup
 * table. BuyButtonPressed takes a button id, checks the in-memory balance against the next level's
 * cost, and writes the new level and balance back into that dictionary. Each purchase is saved by
 * serializing the whole player dictionary to JSON through DatabaseManager. Tab handlers, small
 * coroutines and Update switch panels, play animations and show or hide the scroll-hint arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Nearly every public reference is wired in the Inspector. The level fields and
/// playerCurrentCoinCount are the working copy of saved data that the buy and display methods read
/// and change.
/// </summary>
public class StoreUIManager : MonoBehaviour
{

	/// <summary>
	/// These are the panels switched by the three tab handlers. mainMenuScreen is hidden while the
	/// store is enabled and shown again when the back animation finishes.
	/// </summary>
	public GameObject upgradeContent, coinsContent, extrasContent, extrasContents, mainMenuScreen;
	/// <summary>
	/// Each row's Button component is made non-interactable once that upgrade's level reaches 5,
	/// both on load and right after a purchase.
	/// </summary>
	public GameObject healthButton, ammoButton, damageButton, powershotDamageButton, fireballButton, bazookaButton, invisibilityButton, reloadTimeButton, magnetButton;
	public GameObject coinsAddingPopUp, coinsLowPopUp, sucessPopupClose;
	/// <summary>
	/// Value texts show the stat the next level would give, or " FULLY UPGRADED " once the level
	/// equals the level count read from the powerup table.
	/// </summary>
	public Text healthValueText, ammoValueText, damageValueText, powershotDamageValueText, fireballValueText, bazookaValueText, invisibilityValueText, reloadTimeValueText, coinDoublerValueText, magnetValueText;
	/// <summary>
	/// Buy texts show the cost of the next level. playerCoinsText mirrors playerCurrentCoinCount
	/// after every refresh.
	/// </summary>
	public Text healthBuyText, ammoBuyText, damageBuyText, powershotDamageBuyText, fireballBuyText, bazookaBuyText, invisibilityBuyText, reloadTimeBuyText, coinDoublerBuyText, magnetBuyText,playerCoinsText;
	private int pouchOfCoins = 1000;
	private int sackOfCoins = 2500;
	private int bagOfCoins = 6000;
	private int type1Coins = 10000;
	private int type2Coins = 15000;
	/// <summary>
	/// Shared scratch value. UpdateValues and every upgrade case in BuyButtonPressed overwrite it
	/// with the current powerup's level count before they use it, so its starting value of 5 is
	/// replaced before any read.
	/// </summary>
	private int maximumLevels = 5;

	public GameObject titleAnimate, backButtonAnimate;

	/// <summary>
	/// The upgrade levels are hidden from the Inspector because GetCurrentLevels fills them from
	/// the saved "Upgrades" dictionary. BuyButtonPressed then raises them one step per purchase.
	/// </summary>
	[HideInInspector]
	public int pistolLevel;
	[HideInInspector]
	public int rocketLauncherLevel;	
	[HideInInspector]
	public int fireModeLevel;
	[HideInInspector]
	public int invisibleModeLevel;
	[HideInInspector]
	public int powerShotLevel;
	[HideInInspector]
	public int magneticModeLevel;
	[HideInInspector]
	public int ammoBoxLevel;
	[HideInInspector]
	public int healthLevel;
	[HideInInspector]
	public int reloadTimeLevel;
	[HideInInspector]
	public int coinDoubleLevel;

	public GameObject titleGlowImage;

	/// <summary>
	/// The field initializer runs when the component is constructed, before Awake. Every read and
	/// write of player and powerup data in this class goes through this reference.
	/// </summary>
	private Singleton gameManager = Singleton.GetInstance();
	/// <summary>
	/// The working coin balance. UpdateCoinsInUI loads it from the saved "Coins" string, purchases
	/// change it, and UpdateCoinsInDict writes it back and saves it.
	/// </summary>
	private int playerCurrentCoinCount;

	public GameObject upgradeTabImage, coinsTabImage, extraTabImage;
	public GameObject coinsPairOne, coinsPairTwo;

	public Slider healthSlider, ammoSlider, damageSlider, powershotDamageSlider, fireballSlider, bazookaSlider, invisiblitySlider, magnetSlider, reloadTimeSlider, coinDoublerSlider;

	/// <summary>
	/// Slider positions for five-level upgrades, as percent filled. Level n maps to 20 × n, so
	/// level 3 shows 60.
	/// </summary>
	private int sliderValueOfFiveOfOne = 20;
	private int sliderValueOfFiveOfTwo = 40;
	private int sliderValueOfFiveOfThree = 60;
	private int sliderValueOfFiveOfFour = 80;
	private int sliderValueOfFiveOfFive = 100;

	private int sliderValueOfThreeOfOne = 34;
	private int sliderValueOfThreeOfTwo = 68;
	private int sliderValueOfThreeOfThree = 100;

	public GameObject coinPairThree, coinPairTwo;

	/// <summary>
	/// Static handle set in Awake, so other scripts can reach the store through
	/// StoreUIManager.Instance. If several copies exist, the last one to wake is stored.
	/// </summary>
	public static StoreUIManager Instance;
	/// <summary>
	/// Refreshed every frame in Update with the extras panel's local position.
	/// </summary>
	public Vector3 prePos;

	public GameObject storeContent, extraContent;

	public Button clip1BuyButton, clip2BuyButton, clip3BuyButton, clip4BuyButton;

	public GameObject arrowImage;

	public ScrollRect storeScrollRect, extraScrollRect;
	public AudioSource bgSoundAudioSource;


	/// <summary>
	/// Registers this component as the shared instance before any OnEnable or Start runs on it.
	/// </summary>
	void Awake ()
	{
		Instance = this;
	}

	public class PowerupDetail
	{
		public int damageValue;
		public int cost;
		public int clipCapacity;
		public int duration;
		public int numberOfShotsReq;
	}

	public enum PowerUpType
	{
		Ammo,
		FireBall,
		Bazooka,
		Magnet,
		Invisible,
		Health,
		PowerShot,
		Pistol
	}

	/// <summary>
	/// Runs each time the store object is activated. It hides the main menu and its popups and
	/// scrolls both lists to the top, then rebuilds every label from saved data.
	/// </summary>
	void OnEnable ()
	{


		mainMenuScreen.SetActive (false);
		titleGlowImage.SetActive (true);
		MainMenuUIManager.Instance.storeScreenPopUp.SetActive (false);
		MainMenuUIManager.Instance.tournamentPopUp.SetActive (false);
		// A vertical normalized position of 1 is the top of a ScrollRect, so each visit starts at
		// the first row.
		storeScrollRect.verticalNormalizedPosition = 1;
		extraScrollRect.verticalNormalizedPosition = 1;
		// The order matters. UpdateValues reads the level fields that GetCurrentLevels sets, and
		// UpdateCoinsInUI loads playerCurrentCoinCount, which BuyButtonPressed compares against
		// costs.
		GetCurrentLevels ();
		UpdateValues ();
		UpdateCoinsInUI ();
		coinsLowPopUp.SetActive (false);
		sucessPopupClose.SetActive (false);
		// When the main menu's coinsSection is 1, the tab images are left as they are; for any
		// other value the upgrade tab is shown as selected.
		if (MainMenuUIManager.Instance.coinsSection != 1) {
			upgradeTabImage.SetActive (true);
			coinsTabImage.SetActive (false);
		}
		SoundManeger.Instance.BackButtonPressed();
		
	}
	/// <summary>
	/// When the store is deactivated, the SoundManeger audio component is switched back on.
	/// </summary>
	void OnDisable ()
	{
		SoundManeger.Instance.audio.enabled = true;
	}

	void Start ()
	{
	}

	/// <summary>
	/// Switches to the coins panel and always starts on the first coin pair. The scroll-hint arrow
	/// is hidden because Update keeps it off while coins are shown.
	/// </summary>
	public void CoinsTabPressed ()
	{
		arrowImage.SetActive (false);
		coinsTabImage.SetActive (true);
		extraTabImage.SetActive (false);
		upgradeTabImage.SetActive (false);
		upgradeContent.SetActive (false);
		coinsContent.SetActive (true);
		extrasContent.SetActive (false);
		coinsPairOne.SetActive (true);
		coinsPairTwo.SetActive (false);
	}

	/// <summary>
	/// Switches to the upgrades panel, scrolls it to the top, and closes the low-coins popup. Both
	/// coin pairs are hidden with their panel.
	/// </summary>
	public void UpdatesTabPressed ()
	{
		storeScrollRect.verticalNormalizedPosition = 1;
		arrowImage.SetActive (true);
		coinsTabImage.SetActive (false);
		extraTabImage.SetActive (false);
		upgradeTabImage.SetActive (true);
		upgradeContent.SetActive (true);
		extrasContent.SetActive (false);
		coinsContent.SetActive (false);
		coinsLowPopUp.SetActive (false);
		coinsPairOne.SetActive (false);
		coinsPairTwo.SetActive (false);

	}

	/// <summary>
	/// Switches to the extras panel the same way, resetting its scroll position and hiding both
	/// coin pairs and the low-coins popup.
	/// </summary>
	public void ExtrasTabPressed ()
	{
		extraScrollRect.verticalNormalizedPosition = 1;
		arrowImage.SetActive (false);
		extraTabImage.SetActive (true);
		coinsTabImage.SetActive (false);
		upgradeTabImage.SetActive (false);
		extrasContent.SetActive (true);
		upgradeContent.SetActive (false);
		coinsContent.SetActive (false);
		coinsLowPopUp.SetActive (false);
		coinsPairOne.SetActive (false);
		coinsPairTwo.SetActive (false);

	}

	/// <summary>
	/// Starts the forward coin-pair animation by method name, so the string must match the
	/// coroutine's name exactly.
	/// </summary>
	public void CoinsNextButtonPressed ()
	{

		StartCoroutine ("DoAnimateForCoinsTabThree");
	}

	/// <summary>
	/// Waits 0.5 s, then enables and plays the third pair's Animator. After another 0.5 s it swaps
	/// from the first pair to the second, so the swap lands about one second after the press.
	/// </summary>
	IEnumerator DoAnimateForCoinsTabThree ()
	{
		yield return new WaitForSeconds (0.5f);
		coinPairThree.transform.GetComponent<Animator> ().enabled = true;
		coinPairThree.transform.GetComponent<Animator> ().Play ("Anim_Store_Coins_Three");
		yield return new WaitForSeconds (0.5f);
		coinsPairTwo.SetActive (true);
		coinsPairOne.SetActive (false);
		
	}

	/// <summary>
	/// Reverse of the forward step, using 0.4 s waits and the second pair's animation. It ends with
	/// the first pair visible again.
	/// </summary>
	IEnumerator DoAnimateForCoinsTabTwo ()
	{
		yield return new WaitForSeconds (0.4f);
		coinPairTwo.transform.GetComponent<Animator> ().enabled = true;
		coinPairTwo.transform.GetComponent<Animator> ().Play ("Anim_Store_Coins_Two");
		yield return new WaitForSeconds (0.4f);
		coinsPairOne.SetActive (true);
		coinsPairTwo.SetActive (false);
	}

	/// <summary>
	/// Starts the reverse coin-pair animation by name. Presses during the waits start extra
	/// coroutines that run side by side.
	/// </summary>
	public void CoinsPreviousButtonPressed ()
	{
		StartCoroutine ("DoAnimateForCoinsTabTwo");
	}

	/// <summary>
	/// Decides each frame whether the scroll-hint arrow is shown, from how far the store or extras
	/// content has scrolled.
	/// </summary>
	void Update ()
	{
		
		// Caches the extras panel position; nothing else in this class reads it.
		prePos = extrasContents.transform.localPosition;
		// The arrow is hidden once the upgrade list has moved above y 1300 while active, or the
		// extras list above y 900 while active in the hierarchy. For example, a store list at y
		// 1350 hides it, while one at y 1200 with extras inactive shows it.
		if ((storeContent.transform.localPosition.y > 1300 && storeContent.activeSelf) || (extrasContents.transform.localPosition.y > 900 && extrasContents.activeInHierarchy)) {
			arrowImage.SetActive (false);
		} else {
			arrowImage.SetActive (true);
		}
		// Checked after the scroll test, so the coins tab always wins and keeps the arrow hidden
		// whatever the scroll positions are.
		if (coinsContent.activeInHierarchy) {
			arrowImage.SetActive (false);
		}
	}

	/// <summary>
	/// Loads every upgrade level from the saved "Upgrades" dictionary, where each level is stored
	/// as a string such as "3". It then moves the matching sliders. The cast and int.Parse throw if
	/// an entry is not a numeric string.
	/// </summary>
	public void GetCurrentLevels ()
	{
		// The cast returns the same dictionary object stored in the player details, not a copy.
		IDictionary currentPlayerDetailsDict = (IDictionary)gameManager.playerDetailsDict ["Upgrades"];
		ammoBoxLevel = int.Parse ((string)currentPlayerDetailsDict ["AmmoBox"]);
		invisibleModeLevel = int.Parse ((string)currentPlayerDetailsDict ["InvisibleMode"]);
		fireModeLevel = int.Parse ((string)currentPlayerDetailsDict ["FireMode"]);
		healthLevel = int.Parse ((string)currentPlayerDetailsDict ["Health"]);
		pistolLevel = int.Parse ((string)currentPlayerDetailsDict ["Pistol"]);
		magneticModeLevel = int.Parse ((string)currentPlayerDetailsDict ["MagneticMode"]);
		powerShotLevel = int.Parse ((string)currentPlayerDetailsDict ["PowerShot"]);
		rocketLauncherLevel = int.Parse ((string)currentPlayerDetailsDict ["RocketLauncher"]);
		reloadTimeLevel = int.Parse ((string)currentPlayerDetailsDict ["ReloadTime"]);
		coinDoubleLevel = int.Parse ((string)currentPlayerDetailsDict ["CoinDoubler"]);

		//Slider
		UpdateHealthSlider (healthLevel);
		// Each slider method only handles levels 1 to 5; for any other level, 0 included, the
		// slider keeps whatever value it already has.
		UpdateAmmoSlider (ammoBoxLevel);
		UpdateDamageSlider (pistolLevel);
		UpdatePowershotSlider (powerShotLevel);
		UpdateFireballSlider (fireModeLevel);
		UpdateBazookaSlider (rocketLauncherLevel);
		UpdateInvisiblitySlider (invisibleModeLevel);
		UpdateMagnetSlider (magneticModeLevel);
		UpdateReloadTimeSlider (reloadTimeLevel);
	}

	/// <summary>
	/// Rebuilds the price, description, colour and button state of every upgrade row from the
	/// current levels and the per-level powerup table. It then disables the buy buttons of music
	/// tracks already owned.
	/// </summary>
	void UpdateValues ()
	{
		//Health
		IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["Health"];
		// The level count is the number of entries under the powerup less Level0. For example,
		// entries Level0 to Level5 give a count of 5, so level 5 shows as fully upgraded.
		maximumLevels = currentPowerupDetails.Count - 1;

		// A price is only written while another level exists. At the top level, the buy text keeps
		// whatever it showed before.
		if (healthLevel != maximumLevels) {
			healthBuyText.text = GetCostForPowerup ("Health", healthLevel + 1,maximumLevels).ToString ();
		}

		// The button is disabled by the fixed level 5, independent of the level count read from
		// the table.
		if (healthLevel == 5) {
			healthButton.GetComponent<Button> ().interactable = false;
		}
		// The health description reads the "Value" entry of the next level. For example, at level
		// 2 it shows Level3's Value.
		if (maximumLevels != healthLevel) {
			healthValueText.text = " Increase your health to " + GetClipCapacityForPowerup ("Health", healthLevel + 1, "Value",maximumLevels).ToString ();
		} else {
			healthValueText.text = " FULLY UPGRADED ";
		}



		//Ammu
		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["AmmoBox"];
		// The same pattern follows for each upgrade: recount its levels, then price, then lock,
		// then describe. Every block overwrites the shared maximumLevels.
		maximumLevels = currentPowerupDetails.Count - 1;

		if (ammoBoxLevel != maximumLevels) {
			ammoBuyText.text = GetCostForPowerup ("AmmoBox", ammoBoxLevel + 1,maximumLevels).ToString ();
		}

		if (ammoBoxLevel == 5) {
			// Colour channels are divided by 255f to fit Unity's 0 to 1 range, giving a strong red
			// (about 0.84, 0.004, 0).
			ammoValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			ammoButton.GetComponent<Button> ().interactable = false;
		}
		if (maximumLevels != ammoBoxLevel) {
			ammoValueText.text = " Increase your clip capacity to " + GetClipCapacityForPowerup ("AmmoBox", ammoBoxLevel + 1, "ClipCapacity",maximumLevels).ToString () + " rounds ";
		} else {
			ammoValueText.text = " FULLY UPGRADED ";
		}


		//Pistol
		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["Pistol"];
		maximumLevels = currentPowerupDetails.Count - 1;

		if (pistolLevel != maximumLevels) {
			damageBuyText.text = GetCostForPowerup ("Pistol", pistolLevel + 1,maximumLevels).ToString ();
		}

		if (pistolLevel == 5) {
			damageValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			damageButton.GetComponent<Button> ().interactable = false;
		}
		if (maximumLevels != pistolLevel) {
			damageValueText.text = " Increase your bullet damage to " + GetClipCapacityForPowerup ("Pistol", pistolLevel + 1, "Damage",maximumLevels).ToString ();
		} else {
			damageValueText.text = " FULLY UPGRADED ";
		}


		//PowerShot
		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["PowerShot"];
		maximumLevels = currentPowerupDetails.Count - 1;

		if (powerShotLevel != maximumLevels) {
			powershotDamageBuyText.text = GetCostForPowerup ("PowerShot", powerShotLevel + 1,maximumLevels).ToString ();
		}

		if (powerShotLevel == 5) {
			powershotDamageValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			powershotDamageButton.GetComponent<Button> ().interactable = false;
		}

		if (maximumLevels != powerShotLevel) {
			powershotDamageValueText.text = " Increase your powershot damage to " + GetClipCapacityForPowerup ("PowerShot", powerShotLevel + 1, "Damage",maximumLevels).ToString ();
		} else {
			powershotDamageValueText.text = " FULLY UPGRADED ";
		}


		//FireBall
		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["FireMode"];
		maximumLevels = currentPowerupDetails.Count - 1;
		if (fireModeLevel != maximumLevels) {
			fireballBuyText.text = GetCostForPowerup ("FireMode", fireModeLevel + 1,maximumLevels).ToString ();
		}

		if (fireModeLevel == 5) {
			fireballValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			fireballButton.GetComponent<Button> ().interactable = false;
		}
		if (maximumLevels != fireModeLevel) {
			// The fireball text combines the next level's damage with a duration range from the
			// current level to the next. For example, at level 2 it reads Level3 Damage, then
			// Level2 Duration and Level3 Duration. At level 0 the first duration comes from
			// Level0.
			fireballValueText.text = " Increase your fireball damage to " + GetClipCapacityForPowerup ("FireMode", fireModeLevel + 1, "Damage",maximumLevels).ToString () + " ( " + GetDurationForPowerup ("FireMode", fireModeLevel, "Duration", maximumLevels).ToString () + " - " + GetDurationForPowerup ("FireMode", fireModeLevel + 1, "Duration",maximumLevels).ToString () + " ) ";
		} else {
			fireballValueText.text = " FULLY UPGRADED ";
		}


		//RocketLauncher

		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["RocketLauncher"];
		maximumLevels = currentPowerupDetails.Count - 1;

		if (rocketLauncherLevel != maximumLevels) {
			bazookaBuyText.text = GetCostForPowerup ("RocketLauncher", rocketLauncherLevel + 1,maximumLevels).ToString ();
		}

		if (rocketLauncherLevel == 5) {
			bazookaValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			bazookaButton.GetComponent<Button> ().interactable = false;
		}
		if (maximumLevels != rocketLauncherLevel) {
			bazookaValueText.text = " Increase your bazooka damage to " + GetClipCapacityForPowerup ("RocketLauncher", rocketLauncherLevel + 1, "Duration",maximumLevels).ToString ();
		} else {
			bazookaValueText.text = " FULLY UPGRADED ";
		}


		//Invisibility

		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["InvisibleMode"];
		maximumLevels = currentPowerupDetails.Count - 1;
		if (invisibleModeLevel != maximumLevels) {
			invisibilityBuyText.text = GetCostForPowerup ("InvisibleMode", invisibleModeLevel + 1,maximumLevels).ToString ();
		}


		if (invisibleModeLevel == 5) {
			invisibilityValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			invisibilityButton.GetComponent<Button> ().interactable = false;
		} 
		if (maximumLevels != invisibleModeLevel) {
			invisibilityValueText.text = " Increase the duration of your Invisibility mode to " + GetClipCapacityForPowerup ("InvisibleMode", invisibleModeLevel + 1, "Duration", maximumLevels).ToString ();
		} else {
			invisibilityValueText.text = " FULLY UPGRADED ";
		}
		//MagneticMode

		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["MagneticMode"];
		maximumLevels = currentPowerupDetails.Count - 1;

		if (magneticModeLevel != maximumLevels) {
			magnetBuyText.text = GetCostForPowerup ("MagneticMode", magneticModeLevel + 1,maximumLevels).ToString ();
		}

		if (magneticModeLevel == 5) {
			magnetValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			magnetButton.GetComponent<Button> ().interactable = false;
		}
		if (maximumLevels != magneticModeLevel) {
			magnetValueText.text = " Increase the duration of your magnetic mode to " + GetClipCapacityForPowerup ("MagneticMode", magneticModeLevel + 1, "Duration",maximumLevels).ToString ();
		} else {
			magnetValueText.text = " FULLY UPGRADED ";
		}

		//ReloadTime

		currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["ReloadTime"];
		maximumLevels = currentPowerupDetails.Count - 1;


		if (reloadTimeLevel != maximumLevels) {
			reloadTimeBuyText.text = GetCostForPowerup ("ReloadTime", reloadTimeLevel + 1,maximumLevels).ToString ();
		}
		if (reloadTimeLevel == 5) {
			reloadTimeValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
			reloadTimeButton.GetComponent<Button> ().interactable = false;
		} 
		if (maximumLevels != reloadTimeLevel) {
			reloadTimeValueText.text = " Increase the duration of your reload time to " + GetClipCapacityForPowerup ("ReloadTime", reloadTimeLevel + 1, "Duration",maximumLevels).ToString ();
		} else {
			reloadTimeValueText.text = " FULLY UPGRADED ";
		}

		// Each owned-music flag is turned into text with string.Format and compared with "true",
		// the string the music purchase cases store. A match disables that clip's buy button;
		// clip1 maps to Music2, through clip4 mapping to Music5.
		string music1Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music2"]);

		if (music1Str == "true" ) {
			clip1BuyButton.interactable = false;			
		}

		string music2Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music3"]);
		
		if (music2Str == "true") {
			clip2BuyButton.interactable = false;			
		}

		string music3Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music4"]);
		
		if (music3Str == "true" ) {
			clip3BuyButton.interactable = false;			
		}

		string music4Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music5"]);
		
		if ( music4Str == "true") {
			clip4BuyButton.interactable = false;			
		}
	}


	/// <summary>
	/// Reloads the balance from the saved "Coins" string and shows it. Because this replaces
	/// playerCurrentCoinCount, it must run before any purchase compares against it.
	/// </summary>
	public void UpdateCoinsInUI ()
	{
		playerCurrentCoinCount = int.Parse ((string)gameManager.playerDetailsDict ["Coins"]);
		playerCoinsText.text = playerCurrentCoinCount.ToString();
	}

	/// <summary>
	/// Returns the cost of one level of a powerup. It looks up powerupName in the powerup table,
	/// then the "Level" + levelNumber entry, and parses its "Cost" string. A levelNumber above
	/// maxLevelNum returns 0 without any lookup. For example, Health with level 6 and max 5 gives
	/// 0, while level 3 reads Level3's Cost.
	/// </summary>
	public int GetCostForPowerup (string powerupName, int levelNumber,int maxLevelNum)
	{
		if (maxLevelNum < levelNumber) {
			return 0;
		}

		IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict [powerupName];
		// Level entries are keyed by the text "Level" followed by the number, such as "Level3".
		IDictionary levelDetails = (IDictionary)currentPowerupDetails ["Level" + levelNumber];
		string costString = (string)levelDetails ["Cost"];

		return int.Parse (costString);
	}

	/// <summary>
	/// A general lookup that parses any keyString of one level entry as an int, such as "Value",
	/// "ClipCapacity", "Damage" or "Duration". Like the cost lookup, it returns 0 when levelNumber
	/// exceeds maxLevelNum.
	/// </summary>
	public int GetClipCapacityForPowerup (string powerupName, int levelNumber, string keyString,int maxLevelNum)
	{
		if (maxLevelNum < levelNumber) {
			return 0;
		}
		IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict [powerupName];
		IDictionary levelDetails = (IDictionary)currentPowerupDetails ["Level" + levelNumber];
		string clipCapacityString = (string)levelDetails [keyString];
		return int.Parse (clipCapacityString);
	}

	/// <summary>
	/// The same lookup as the general one, taking the key as its third argument. It is used here to
	/// fetch the "Duration" entries for the fireball range.
	/// </summary>
	public int GetDurationForPowerup (string powerupName, int levelNumber, string duration, int maxLevelNum)
	{
		if (maxLevelNum < levelNumber) {
			return 0;
		}
		IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict [powerupName];
		IDictionary levelDetails = (IDictionary)currentPowerupDetails ["Level" + levelNumber];
		string durationString = (string)levelDetails [duration];

		return int.Parse (durationString);
	}

	/// <summary>
	/// Closes the not-enough-coins popup that purchase attempts open.
	/// </summary>
	public void CoinLowPopUpClose ()
	{
		coinsLowPopUp.SetActive (false);
	}
	/// <summary>
	/// Closes the success popup shown after a picture pack is bought.
	/// </summary>
	public void SucessPopupClose(){
		sucessPopupClose.SetActive (false);
	}

	/// <summary>
	/// Handles every buy button by id: 1 to 9 are upgrades, 11 to 14 music tracks, and 15 and 16
	/// picture packs. Any other id does nothing.
	/// </summary>
	public void BuyButtonPressed (int btnID)
	{
		// The upgrade cases write new levels into this dictionary. Since it is the live object
		// inside playerDetailsDict, the save that follows includes them.
		IDictionary currentPlayerDetailsDict = (IDictionary)gameManager.playerDetailsDict ["Upgrades"];

		// Each upgrade case follows the same steps: recount levels, price the next level, compare
		// with the balance, then deduct, raise the level, store it as a string and save.
		// Afterwards it refreshes the row's button, slider and text.
		switch (btnID) {
		case 1:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["Health"];
				maximumLevels = currentPowerupDetails.Count - 1;
				// The cost is for level + 1. For example, at health level 2 the price comes from
				// Level3's Cost.
				currentPowerupCost = GetCostForPowerup ("Health", healthLevel + 1,maximumLevels);

				// When the balance is too low, nothing changes except that the low-coins popup
				// opens.
				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (healthLevel <= 5) {
						// For example, with 1200 coins and a cost of 1000, the balance drops to
						// 200 and the level goes from 2 to 3. That level is saved as the string
						// "3".
						playerCurrentCoinCount -= currentPowerupCost;

						healthLevel = healthLevel + 1;

						// Levels are stored as strings, matching the int.Parse of a string in
						// GetCurrentLevels.
						currentPlayerDetailsDict ["Health"] = healthLevel.ToString ();
						UpdateCoinsInDict ();
					}

					// Reaching level 5 turns the text red and disables the button. Below 5, the
					// buy text is refreshed with the price of the following level.
					if (healthLevel == 5) {
						UpdateCoinsInDict ();
						healthValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						healthButton.GetComponent<Button> ().interactable = false;
					} else {
						healthBuyText.text = GetCostForPowerup ("Health", healthLevel + 1,maximumLevels).ToString ();
					}
					// The slider moves to the new level's position, for example 60 for level 3.
					UpdateHealthSlider (healthLevel);

					if (maximumLevels != healthLevel) {
						healthValueText.text = " Increase your health to " + GetClipCapacityForPowerup ("Health", healthLevel + 1, "Value",maximumLevels).ToString ();
					} else {
						healthValueText.text = " FULLY UPGRADED ";
					}
				} else {
					// This same low-coins popup is used by every case.
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 2:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["AmmoBox"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("AmmoBox", ammoBoxLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (ammoBoxLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						ammoBoxLevel = ammoBoxLevel + 1;

						currentPlayerDetailsDict ["AmmoBox"] = ammoBoxLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (ammoBoxLevel == 5) {
						UpdateCoinsInDict ();
						ammoValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						ammoButton.GetComponent<Button> ().interactable = false;
					} else {
						ammoBuyText.text = GetCostForPowerup ("AmmoBox", ammoBoxLevel + 1,maximumLevels).ToString ();
					}
					UpdateAmmoSlider (ammoBoxLevel);
					if (maximumLevels != ammoBoxLevel) {
						ammoValueText.text = " Increase your clip capacity to " + GetClipCapacityForPowerup ("AmmoBox", ammoBoxLevel + 1, "ClipCapacity",maximumLevels).ToString () + " rounds ";
					} else {
						ammoValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 3:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["Pistol"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("Pistol", pistolLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (pistolLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						pistolLevel = pistolLevel + 1;

						currentPlayerDetailsDict ["Pistol"] = pistolLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (pistolLevel == 5) {
						UpdateCoinsInDict ();
						damageValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						damageButton.GetComponent<Button> ().interactable = false;
					} else {
						damageBuyText.text = GetCostForPowerup ("Pistol", pistolLevel + 1,maximumLevels).ToString ();
					}
					UpdateDamageSlider (pistolLevel);
					
					if (maximumLevels != pistolLevel) {
						damageValueText.text = " Increase your bullet damage to " + GetClipCapacityForPowerup ("Pistol", pistolLevel + 1, "Damage",maximumLevels).ToString ();
					} else {
						damageValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 4:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["PowerShot"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("PowerShot", powerShotLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (powerShotLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						powerShotLevel = powerShotLevel + 1;

						currentPlayerDetailsDict ["PowerShot"] = powerShotLevel.ToString ();
						UpdateCoinsInDict ();
					}
					
					if (powerShotLevel == 5) {
						UpdateCoinsInDict ();
						powershotDamageValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						powershotDamageButton.GetComponent<Button> ().interactable = false;
					} else {
						powershotDamageBuyText.text = GetCostForPowerup ("PowerShot", powerShotLevel + 1,maximumLevels).ToString ();
					}
					UpdatePowershotSlider (powerShotLevel);
					if (maximumLevels != powerShotLevel) {
						powershotDamageValueText.text = " Increase your powershot damage to " + GetClipCapacityForPowerup ("PowerShot", powerShotLevel + 1, "Damage",maximumLevels).ToString ();
					} else {
						powershotDamageValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 5:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["FireMode"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("FireMode", fireModeLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (fireModeLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						fireModeLevel = fireModeLevel + 1;

						currentPlayerDetailsDict ["FireMode"] = fireModeLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (fireModeLevel == 5) {
						UpdateCoinsInDict ();
						fireballValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						fireballButton.GetComponent<Button> ().interactable = false;
					} else {
						fireballBuyText.text = GetCostForPowerup ("FireMode", fireModeLevel + 1,maximumLevels).ToString ();
					}
					UpdateFireballSlider (fireModeLevel);
					
					if (maximumLevels != fireModeLevel) {
						fireballValueText.text = " Increase your fireball damage to " + GetClipCapacityForPowerup ("FireMode", fireModeLevel + 1, "Damage",maximumLevels).ToString () + " ( " + GetDurationForPowerup ("FireMode", fireModeLevel, "Duration", maximumLevels).ToString () + " - " + GetDurationForPowerup ("FireMode", fireModeLevel + 1, "Duration",maximumLevels).ToString () + " ) ";
					} else {
						fireballValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 6:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["RocketLauncher"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("RocketLauncher", rocketLauncherLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (rocketLauncherLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						rocketLauncherLevel = rocketLauncherLevel + 1;

						currentPlayerDetailsDict ["RocketLauncher"] = rocketLauncherLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (rocketLauncherLevel == 5) {
						UpdateCoinsInDict ();
						bazookaValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						bazookaButton.GetComponent<Button> ().interactable = false;
					} else {
						bazookaBuyText.text = GetCostForPowerup ("RocketLauncher", rocketLauncherLevel + 1,maximumLevels).ToString ();
					}
					UpdateBazookaSlider (rocketLauncherLevel);

					if (maximumLevels != rocketLauncherLevel) {
						bazookaValueText.text = " Increase your bazooka damage to " + GetClipCapacityForPowerup ("RocketLauncher", rocketLauncherLevel + 1, "Duration",maximumLevels).ToString ();
					} else {
						bazookaValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 7:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["InvisibleMode"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("InvisibleMode", invisibleModeLevel + 1,maximumLevels);
				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (invisibleModeLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						invisibleModeLevel = invisibleModeLevel + 1;

						currentPlayerDetailsDict ["InvisibleMode"] = invisibleModeLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (invisibleModeLevel == 5) {
						UpdateCoinsInDict ();
						invisibilityValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						invisibilityButton.GetComponent<Button> ().interactable = false;
					} else {
						invisibilityBuyText.text = GetCostForPowerup ("InvisibleMode", invisibleModeLevel + 1,maximumLevels).ToString ();
					}
					UpdateInvisiblitySlider (invisibleModeLevel);
					if (maximumLevels != invisibleModeLevel) {
						invisibilityValueText.text = " Increase the duration of your Invisibility mode to " + GetClipCapacityForPowerup ("InvisibleMode", invisibleModeLevel + 1, "Duration",maximumLevels).ToString ();
					} else {
						invisibilityValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 8:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["MagneticMode"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("MagneticMode", magneticModeLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (magneticModeLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						magneticModeLevel = magneticModeLevel + 1;

						currentPlayerDetailsDict ["MagneticMode"] = magneticModeLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (magneticModeLevel == 5) {
						UpdateCoinsInDict ();
						magnetValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						magnetButton.GetComponent<Button> ().interactable = false;
					} else {
						magnetBuyText.text = GetCostForPowerup ("MagneticMode", magneticModeLevel + 1,maximumLevels).ToString ();
					}
					UpdateMagnetSlider (magneticModeLevel);
					if (maximumLevels != magneticModeLevel) {
						magnetValueText.text = " Increase the duration of your magnetic mode to " + GetClipCapacityForPowerup ("MagneticMode", magneticModeLevel + 1, "Duration",maximumLevels).ToString ();
					} else {
						magnetValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}


		case 9:
			{
				int currentPowerupCost;
				IDictionary currentPowerupDetails = (IDictionary)gameManager.powerupDetailsDict ["ReloadTime"];
				maximumLevels = currentPowerupDetails.Count - 1;
				currentPowerupCost = GetCostForPowerup ("ReloadTime", reloadTimeLevel + 1,maximumLevels);

				if (playerCurrentCoinCount >= currentPowerupCost) {
					if (reloadTimeLevel <= 5) {
						playerCurrentCoinCount -= currentPowerupCost;

						reloadTimeLevel = reloadTimeLevel + 1;

						currentPlayerDetailsDict ["ReloadTime"] = reloadTimeLevel.ToString ();
						UpdateCoinsInDict ();
					}

					if (reloadTimeLevel == 5) {
						UpdateCoinsInDict ();
						reloadTimeValueText.color = new Color (214 / 255f, 1 / 255f, 0 / 255f, 1);
						reloadTimeButton.GetComponent<Button> ().interactable = false;
					} else {
						reloadTimeBuyText.text = GetCostForPowerup ("ReloadTime", reloadTimeLevel + 1,maximumLevels).ToString ();
					}
					UpdateReloadTimeSlider (reloadTimeLevel);

					if (maximumLevels != reloadTimeLevel) {
						reloadTimeValueText.text = " Increase the duration of your reload time to " + GetClipCapacityForPowerup ("ReloadTime", reloadTimeLevel + 1, "Duration",maximumLevels).ToString ();
					} else {
						reloadTimeValueText.text = " FULLY UPGRADED ";
					}
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			} 

		//Music Button
		case 11:
			{				
				// Music prices are read from the player dictionary as numeric strings, not from
				// the powerup table.
				int music1Cost = int.Parse ((string)gameManager.playerDetailsDict ["Music2Cost"]);

				if (playerCurrentCoinCount >= music1Cost ) {
					playerCurrentCoinCount -= music1Cost;

					clip1BuyButton.interactable = false;
					// The flag is set to the string "true", the form UpdateValues checks for on
					// the next visit.
					string music2Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music2"]);
					music2Str = "true";
					Singleton.Instance.playerDetailsDict ["Music2"] = music2Str;
					// The whole player dictionary is serialized and saved here. UpdateCoinsInDict
					// saves it again after SelectedMusic is set, so the final save holds the new
					// balance and track.
					string playerDetailsJSON = MiniJSON.Json.Serialize (Singleton.Instance.playerDetailsDict);
					DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetailsJSON);
					// Picks the bought track as the selected background music.
					gameManager.playerDetailsDict ["SelectedMusic"] = "bg2";
					UpdateCoinsInDict ();
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}

		case 12:
			{				
				int music2Cost = int.Parse ((string)gameManager.playerDetailsDict ["Music3Cost"]);
				
				if ( playerCurrentCoinCount >= music2Cost) {
					playerCurrentCoinCount -= music2Cost;

					clip2BuyButton.interactable = false;
					string music3Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music3"]);
					music3Str = "true";
					Singleton.Instance.playerDetailsDict ["Music3"] = music3Str;
					string playerDetailsJSON = MiniJSON.Json.Serialize (Singleton.Instance.playerDetailsDict);
					DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetailsJSON);
					gameManager.playerDetailsDict ["SelectedMusic"] = "bg3";
					UpdateCoinsInDict ();
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		case 13:
			{
				
				int music3Cost = int.Parse ((string)gameManager.playerDetailsDict ["Music4Cost"]);
				
				if (playerCurrentCoinCount >= music3Cost ) {
					playerCurrentCoinCount -= music3Cost;

					clip3BuyButton.interactable = false;
					string music4Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music4"]);
					music4Str = "true";
					Singleton.Instance.playerDetailsDict ["Music4"] = music4Str;
					string playerDetailsJSON = MiniJSON.Json.Serialize (Singleton.Instance.playerDetailsDict);
					DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetailsJSON);
					gameManager.playerDetailsDict ["SelectedMusic"] = "bg4";
					UpdateCoinsInDict ();
				} else {
					coinsLowPopUp.SetActive (true);
				}
				break;
			}
		// Marks the fifth track as owned, disables its button, saves the player data and selects
		// "bg5". No balance check or deduction is made in this case.
		case 14:
			{
				clip4BuyButton.interactable = false;
				string music5Str = string.Format ("{0}", gameManager.playerDetailsDict ["Music5"]);
				music5Str = "true";
				Singleton.Instance.playerDetailsDict ["Music5"] = music5Str;
				string playerDetailsJSON = MiniJSON.Json.Serialize (Singleton.Instance.playerDetailsDict);
				DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetailsJSON);
				gameManager.playerDetailsDict ["SelectedMusic"] = "bg5";
				break;
			}
		case 15:
		{
			// Picture packs have fixed prices in code: 500 for the first and 2000 for the second.
			int pack1Cost = 500;
			
			if (playerCurrentCoinCount >= pack1Cost) {
				sucessPopupClose.SetActive(true);
				playerCurrentCoinCount -= pack1Cost;
				UpdateCoinsInDict ();
				// Requires an AppPurchase component on this same GameObject. GetComponent returns
				// null otherwise, and the call then throws after the coins were already deducted
				// and saved.
				gameObject.GetComponent<AppPurchase> ().DownloadImage1 ();
			}
			else{
				coinsLowPopUp.SetActive (true);
			}

			break;
		}
		case 16:
		{
			int pack2Cost = 2000;
			
			if (playerCurrentCoinCount >= pack2Cost) {
				sucessPopupClose.SetActive(true);
				playerCurrentCoinCount -= pack2Cost;
				UpdateCoinsInDict ();
				gameObject.GetComponent<AppPurchase> ().DownloadImage2 ();
			}
			else{
				coinsLowPopUp.SetActive (true);
			}

			break;
		}
		default:
			{
				break;
			}
		}
		// Puts the same Upgrades dictionary back under its key. Because it is the object that was
		// read, this changes only the key's entry, not the data.
		gameManager.playerDetailsDict ["Upgrades"] = currentPlayerDetailsDict;
	}

	/// <summary>
	/// Closes the tournament popup and starts the exit animation by coroutine name.
	/// </summary>
	public void BackButtonClicked ()
	{
		MainMenuUIManager.Instance.tournamentPopUp.SetActive (false);
		StartCoroutine ("StoreScreenReverseAnimate");
	}

	/// <summary>
	/// Plays the reverse title and back-button animations, waits 0.6 s, then hides the store,
	/// restores the main menu, and resets tabs and scroll positions for the next visit.
	/// </summary>
	IEnumerator StoreScreenReverseAnimate ()
	{
		backButtonAnimate.transform.GetComponent<Animator> ().Play ("Anim_Back_Button_Rev");
		titleAnimate.transform.GetComponent<Animator> ().Play ("Anim_Store_Title_Rev");
		// The wait uses realtimeSinceStartup, so it lasts 0.6 real seconds even if Time.timeScale
		// is 0. yield return 0 resumes once per frame until then.
		float pauseEndTime = Time.realtimeSinceStartup + 0.6f;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		// Hiding the store triggers OnDisable, which re-enables the sound manager's audio.
		MainMenuUIManager.Instance.storeScreen.SetActive (false);
		mainMenuScreen.SetActive (true);
		upgradeContent.SetActive (true);
		coinsContent.SetActive (false);
		extrasContent.SetActive (false);
		coinsTabImage.SetActive (false);
		extraTabImage.SetActive (false);
		upgradeTabImage.SetActive (true);
		// Replays the main-menu entry animations in reverse, using animation state names that must
		// exist on each Animator.
		MainMenuUIManager.Instance.playButtons.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_Buttons_rev");
		MainMenuUIManager.Instance.arrowButtons.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_Arrow_Buttons_Rev");
		MainMenuUIManager.Instance.characterRonnie_Cop.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_CharacterImage_Rev");
		MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator> ().Play ("Anim_L&S_Buttons_Rev");
		MainMenuUIManager.Instance.fbSharePanelAnim.transform.GetComponent<Animator> ().Play ("Anim_fbSharePanel_Rev");

		// Scroll positions are reset here as well as in OnEnable, so a hidden store is already at
		// the top.
		storeScrollRect.verticalNormalizedPosition = 1;
		extraScrollRect.verticalNormalizedPosition = 1;
	}

	/// <summary>
	/// Adds bought coins to the balance, shows the confirmation popup, and saves right away. Any
	/// positive or negative amount is added as given.
	/// </summary>
	public void PurchaseCoin (int purchasedCoins)
	{
		playerCurrentCoinCount += purchasedCoins;
		coinsAddingPopUp.SetActive (true);
		UpdateCoinsInDict ();
	}

	public void CoinsAddingOKButton ()
	{
		coinsAddingPopUp.SetActive (false);
	}

	/// <summary>
	/// The single save path for the balance. It writes the balance as a string, serializes the
	/// whole player dictionary to JSON, saves it under the player-details key, and refreshes the
	/// label.
	/// </summary>
	public void UpdateCoinsInDict ()
	{
		// Coins are stored as a string so UpdateCoinsInUI can parse them back with int.Parse.
		gameManager.playerDetailsDict ["Coins"] = playerCurrentCoinCount.ToString ();
		// Everything else changed in the dictionary since the last save is written too, such as
		// upgrade levels or SelectedMusic.
		string playerDetailsJSON = MiniJSON.Json.Serialize (gameManager.playerDetailsDict);
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetailsJSON);
		// The label is refreshed by reading back the value just written, so the display matches
		// the stored string.
		UpdateCoinsInUI ();
	}



	/// <summary>
	/// Maps a health level to the five-step slider positions. Level 4, for example, sets 80. Levels
	/// outside 1 to 5 leave the slider untouched.
	/// </summary>
	public void UpdateHealthSlider (int healthLevel)
	{
		if (healthLevel == 1) {
			healthSlider.value = sliderValueOfFiveOfOne;
		}
		if (healthLevel == 2) {
			healthSlider.value = sliderValueOfFiveOfTwo;
		}
		if (healthLevel == 3) {
			healthSlider.value = sliderValueOfFiveOfThree;
		}
		if (healthLevel == 4) {
			healthSlider.value = sliderValueOfFiveOfFour;
		}
		if (healthLevel == 5) {
			healthSlider.value = sliderValueOfFiveOfFive;
		}

	}

	/// <summary>
	/// Same five-step mapping for the ammo slider. The parameter hides the ammoBoxLevel field, so
	/// the value passed in is used, not the field.
	/// </summary>
	public void UpdateAmmoSlider (int ammoBoxLevel)
	{
		if (ammoBoxLevel == 1) {
			ammoSlider.value = sliderValueOfFiveOfOne;
		}
		if (ammoBoxLevel == 2) {
			ammoSlider.value = sliderValueOfFiveOfTwo;
		}
		if (ammoBoxLevel == 3) {
			ammoSlider.value = sliderValueOfFiveOfThree;
		}
		if (ammoBoxLevel == 4) {
			ammoSlider.value = sliderValueOfFiveOfFour;
		}
		if (ammoBoxLevel == 5) {
			ammoSlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the bullet damage slider, driven by the pistol level.
	/// </summary>
	public void UpdateDamageSlider (int pistolLevel)
	{
		if (pistolLevel == 1) {
			damageSlider.value = sliderValueOfFiveOfOne;
		}
		if (pistolLevel == 2) {
			damageSlider.value = sliderValueOfFiveOfTwo;
		}
		if (pistolLevel == 3) {
			damageSlider.value = sliderValueOfFiveOfThree;
		}
		if (pistolLevel == 4) {
			damageSlider.value = sliderValueOfFiveOfFour;
		}
		if (pistolLevel == 5) {
			damageSlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the powershot slider.
	/// </summary>
	public void UpdatePowershotSlider (int powerShotLevel)
	{
		if (powerShotLevel == 1) {
			powershotDamageSlider.value = sliderValueOfFiveOfOne;
		}
		if (powerShotLevel == 2) {
			powershotDamageSlider.value = sliderValueOfFiveOfTwo;
		}
		if (powerShotLevel == 3) {
			powershotDamageSlider.value = sliderValueOfFiveOfThree;
		}
		if (powerShotLevel == 4) {
			powershotDamageSlider.value = sliderValueOfFiveOfFour;
		}
		if (powerShotLevel == 5) {
			powershotDamageSlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the fireball slider, driven by the fire mode level.
	/// </summary>
	public void UpdateFireballSlider (int fireModeLevel)
	{
		if (fireModeLevel == 1) {
			fireballSlider.value = sliderValueOfFiveOfOne;
		}
		if (fireModeLevel == 2) {
			fireballSlider.value = sliderValueOfFiveOfTwo;
		}
		if (fireModeLevel == 3) {
			fireballSlider.value = sliderValueOfFiveOfThree;
		}
		if (fireModeLevel == 4) {
			fireballSlider.value = sliderValueOfFiveOfFour;
		}
		if (fireModeLevel == 5) {
			fireballSlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the bazooka slider, driven by the rocket launcher level.
	/// </summary>
	public void UpdateBazookaSlider (int rocketLauncherLevel)
	{
		if (rocketLauncherLevel == 1) {
			bazookaSlider.value = sliderValueOfFiveOfOne;
		}
		if (rocketLauncherLevel == 2) {
			bazookaSlider.value = sliderValueOfFiveOfTwo;
		}
		if (rocketLauncherLevel == 3) {
			bazookaSlider.value = sliderValueOfFiveOfThree;
		}
		if (rocketLauncherLevel == 4) {
			bazookaSlider.value = sliderValueOfFiveOfFour;
		}
		if (rocketLauncherLevel == 5) {
			bazookaSlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the invisibility slider.
	/// </summary>
	public void UpdateInvisiblitySlider (int invisibleModeLevel)
	{
		if (invisibleModeLevel == 1) {
			invisiblitySlider.value = sliderValueOfFiveOfOne;
		}
		if (invisibleModeLevel == 2) {
			invisiblitySlider.value = sliderValueOfFiveOfTwo;
		}
		if (invisibleModeLevel == 3) {
			invisiblitySlider.value = sliderValueOfFiveOfThree;
		}
		if (invisibleModeLevel == 4) {
			invisiblitySlider.value = sliderValueOfFiveOfFour;
		}
		if (invisibleModeLevel == 5) {
			invisiblitySlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the magnet slider.
	/// </summary>
	public void UpdateMagnetSlider (int magneticModeLevel)
	{
		if (magneticModeLevel == 1) {
			magnetSlider.value = sliderValueOfFiveOfOne;
		}
		if (magneticModeLevel == 2) {
			magnetSlider.value = sliderValueOfFiveOfTwo;
		}
		if (magneticModeLevel == 3) {
			magnetSlider.value = sliderValueOfFiveOfThree;
		}
		if (magneticModeLevel == 4) {
			magnetSlider.value = sliderValueOfFiveOfFour;
		}
		if (magneticModeLevel == 5) {
			magnetSlider.value = sliderValueOfFiveOfFive;
		}
	}

	/// <summary>
	/// Same mapping for the reload time slider. Level 1 sets 20, and each further level adds 20, up
	/// to 100.
	/// </summary>
	public void UpdateReloadTimeSlider (int reloadTimeLevel)
	{
		if (reloadTimeLevel == 1) {
			reloadTimeSlider.value = sliderValueOfFiveOfOne;
		}
		if (reloadTimeLevel == 2) {
			reloadTimeSlider.value = sliderValueOfFiveOfTwo;
		}
		if (reloadTimeLevel == 3) {
			reloadTimeSlider.value = sliderValueOfFiveOfThree;
		}
		if (reloadTimeLevel == 4) {
			reloadTimeSlider.value = sliderValueOfFiveOfFour;
		}
		if (reloadTimeLevel == 5) {
			reloadTimeSlider.value = sliderValueOfFiveOfFive;
		}
	}
	/// <summary>
	/// Loads the scene named "MainMenu" by name instead of playing the back animation. The name
	/// must match a scene in the build settings.
	/// </summary>
	public void StoreCancelClicked(){
		Application.LoadLevel("MainMenu");
	}
	/// <summary>
	/// Stops the background AudioSource wired in the Inspector. Whether it starts again is decided
	/// outside this class.
	/// </summary>
	public void StopMusic(){
		bgSoundAudioSource.Stop ();
	}
}
