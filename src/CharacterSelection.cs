/*
 * Drives a character-selection screen. Each character's name, cost and lock flag are read from the
 * shared player-details dictionary under "Characters", then the enum name such as "Character3".
 * CharacterSelecting updates the labels and buttons for one 1-based index. When that character is
 * unlocked, it also stores the character's 0-based number under "CharacterSelectedMesh" and saves
 * the whole dictionary as JSON through DatabaseManager. BuyCharacterSelection unlocks the current
 * character, takes its cost from the coin balance and reselects it, so the same path saves the
 * choice. The social buttons grant a one-time coin reward guarded by flags in that dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class CharacterSelection : MonoBehaviour
{
	public Image imageColor;
	public Text buyText;
	public Text playerCost;
	public Text playerName;
	public GameObject buyButtonPopUp;
	public GameObject lockImage;
	 
	public Button playButton;
	[HideInInspector]
	public string characterKey;
	[HideInInspector]
	public string characterValue;
	[HideInInspector]
	public  string characterName;
	[HideInInspector]
	public string characterCost;
	 
	
	[HideInInspector]
	public string characterLockChecking;
	
	[HideInInspector]
	public string  characterNameValue;
	[HideInInspector]
	public int characterCostValue;
	[HideInInspector]
	public string characterLockStatusValue;
	[HideInInspector]
	private int playerCoins;
	public Text coins;
	public Text fbText;
	public Text twitterText;
	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke last.
	/// </summary>
	public static CharacterSelection Instance;
	
	public GameObject characterBuyButton;
	private Singleton gameManager = Singleton.GetInstance();
	/// <summary>
	/// Declared order matters: BuyCharacterSelection turns a value back into a 1-based index with
	/// (int)currentSelection+1, and the value's name is also its key under "Characters".
	/// </summary>
	public enum CharacterTypes
	{
		Character1,
		Character2,
		Character3,
		Character4,
		Character5
		
	}
	public CharacterTypes currentSelection;
	public bool clearPlayerPrefs;
	void Awake()
	{
		Instance=this;
		// Restores the saved choice: a stored "2" gives selectedCharacterNum 2 and then
		// CharacterSelecting(3), which is Character3. The stored value must be a string holding an
		// integer, or the cast or the parse throws.
		gameManager.selectedCharacterNum = int.Parse((string)gameManager.playerDetailsDict["CharacterSelectedMesh"]);
		CharacterSelecting(gameManager.selectedCharacterNum + 1);
	}

	
	void OnEnable ()
	{
		// Re-read each time the screen is enabled, so coins earned elsewhere show up.
		playerCoins = GetCoins("Coins");
		coins.text = playerCoins.ToString ();
		string twitterFollowRewarded = string.Format ("{0}", Singleton.Instance.playerDetailsDict ["TwitterFollowCoins"]);
		// The Twitter flag blanks fbText and the Facebook flag blanks twitterText, the same
		// pairing the reward methods use; only the exact text "true" counts.
		if (twitterFollowRewarded == "true") {
			fbText.text=" ";
		}
		string fbLikeRewarded= string.Format ("{0}", Singleton.Instance.playerDetailsDict ["FbLikeCoins"]);
		if (fbLikeRewarded=="true") {
			twitterText.text=" ";
		}
	}
//TO UPDATE THE COINS	
	void UpdateCoins()
	{
		playerCoins = GetCoins ("Coins");
		coins.text = playerCoins.ToString ();
	}	

//TO SAVE THE CHARACTER SELCTED
	public void SaveCharacterSelected(int value)
	{
		// Stored as text, which is what Awake parses back. The whole dictionary is then serialized
		// and saved, so any other pending changes in it are saved too.
		Singleton.Instance.playerDetailsDict [ "CharacterSelectedMesh"] = (value).ToString ();
		string JsonString = MiniJSON.Json.Serialize( Singleton.Instance.playerDetailsDict );
		DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey,JsonString);
	}
//TO SELCT  CHARACTER 
	public void CharacterSelecting( int index )
	{	
		
		// The index is 1-based; anything outside 1 to 5 matches no case and leaves every field and
		// widget unchanged.
		switch(index)
		{
		case 1:
			currentSelection=CharacterTypes.Character1;
			characterNameValue=GetCharacterNames("Character1","Name");
			characterCostValue=GetCharacterCost("Character1","Cost");
			
			characterLockStatusValue=GetCharacterLockValue("Character1","IsLocked");
			playerName.text=characterNameValue.ToString();
			// Only the exact text "False" counts as unlocked; any other value, including "false",
			// takes the locked branch.
			if(characterLockStatusValue=="False")
			{
				playButton.interactable=true;
				// Because the number is saved here, simply browsing to an unlocked character
				// changes the saved choice.
				gameManager.selectedCharacterNum = 0;
				BuyNLockButtonDisable();
				SaveCharacterSelected(gameManager.selectedCharacterNum);
			}
			else{
				// In this case the locked branch only changes the buy label; the play button and
				// lock image keep their previous state.
				buyText.text="USE";
			}
			break;
		case 2:
			currentSelection=CharacterTypes.Character2;
			characterNameValue=GetCharacterNames("Character2","Name");
			characterCostValue=GetCharacterCost("Character2","Cost");
			
			characterLockStatusValue=GetCharacterLockValue("Character2","IsLocked");
			playerName.text=characterNameValue.ToString();
			if(characterLockStatusValue=="False")
			{
				gameManager.selectedCharacterNum = 1;
				playButton.interactable=true;
				if(characterBuyButton!=null){

					characterBuyButton.SetActive(false);
				}

				BuyNLockButtonDisable();
				SaveCharacterSelected(gameManager.selectedCharacterNum);
			}
			else{
				// The lock image is only shown together with the buy button, so both depend on
				// characterBuyButton being assigned; the play button is disabled either way.
				if(characterBuyButton!=null){

					lockImage.SetActive(true);
					characterBuyButton.SetActive(true);
					playerCost.text=characterCostValue.ToString();
					buyText.text="BUY";
				}

				playButton.interactable=false;
			}
			break;
		case 3:
			currentSelection=CharacterTypes.Character3;
			characterNameValue=GetCharacterNames("Character3","Name");
			characterCostValue=GetCharacterCost("Character3","Cost");
			
			characterLockStatusValue=GetCharacterLockValue("Character3","IsLocked");
			playerName.text=characterNameValue.ToString();
			if(characterLockStatusValue=="False")
			{
				BuyNLockButtonDisable();
				gameManager.selectedCharacterNum = 2;
				playButton.interactable=true;
				if(characterBuyButton!=null){
					
					characterBuyButton.SetActive(false);
				}
				SaveCharacterSelected(gameManager.selectedCharacterNum);
			}
			else{
				if(characterBuyButton!=null){
					
					lockImage.SetActive(true);
					characterBuyButton.SetActive(true);
					playerCost.text=characterCostValue.ToString();
					buyText.text="BUY";
				}

				playButton.interactable=false;
			}
			break;
		case 4:
			currentSelection=CharacterTypes.Character4;
			characterNameValue=GetCharacterNames("Character4","Name");
			characterCostValue=GetCharacterCost("Character4","Cost");
			
			characterLockStatusValue=GetCharacterLockValue("Character4","IsLocked");
			playerName.text=characterNameValue.ToString();
			
			if(characterLockStatusValue=="False")
			{
				gameManager.selectedCharacterNum = 3;
				BuyNLockButtonDisable();
				playButton.interactable=true;
				if(characterBuyButton!=null){
					
					characterBuyButton.SetActive(false);
				}
				SaveCharacterSelected(gameManager.selectedCharacterNum);
			}
			else{
				if(characterBuyButton!=null){
					characterBuyButton.SetActive(true);
					lockImage.SetActive (true);
					playerCost.text=characterCostValue.ToString();
					buyText.text="BUY";
				}
				playButton.interactable=false;
			}
			break;
		case 5:
			currentSelection=CharacterTypes.Character5;
			characterNameValue=GetCharacterNames("Character5","Name");
			characterCostValue=GetCharacterCost("Character5","Cost");
			
			characterLockStatusValue=GetCharacterLockValue("Character5","IsLocked");
			playerName.text=characterNameValue.ToString();
			if(characterLockStatusValue=="False")
			{
				gameManager.selectedCharacterNum = 4;
				SaveCharacterSelected(gameManager.selectedCharacterNum);
				playButton.interactable=true;
				BuyNLockButtonDisable();
			}
			else{
				if(characterBuyButton!=null){
					
					lockImage.SetActive(true);
					characterBuyButton.SetActive(true);
					playerCost.text=characterCostValue.ToString();
					buyText.text="BUY";
				}
				playButton.interactable=false;
			}
			break;
		}
	}
	//TO GET CHARACTER NAMES 
	public string GetCharacterNames(string character_Number , string character_Name)
	{
		
		IDictionary playerDetailsDict = (IDictionary)Singleton.Instance.playerDetailsDict ["Characters"];
		IDictionary PlayerDetails1 = (IDictionary)playerDetailsDict [character_Number];
		
		// Also cached in characterName as a side effect; the stored value must be a string for the
		// direct cast.
		characterName = (string)PlayerDetails1 [character_Name];
		
		
		return characterName;
		
	}
	//TO GET CHARACTER COSTS
	public int GetCharacterCost(string character_Number , string character_Cost)
	{
		IDictionary playerDetailCostsDict = (IDictionary)Singleton.Instance.playerDetailsDict ["Characters"];
		IDictionary PlayerDetailsCost1 = (IDictionary)playerDetailCostsDict [character_Number];
		
		characterCost = (string)PlayerDetailsCost1 [character_Cost];
		
		// The cost is stored as text; int.Parse throws on empty or non-numeric text.
		return int.Parse(characterCost);
		
		
	}
//TO GET CHARACTERS LOCKS
	public string GetCharacterLockValue(string character_Number , string character_Lock_Status)
	{

			IDictionary playerDetailsDict = (IDictionary)Singleton.Instance.playerDetailsDict ["Characters"];

			IDictionary PlayerDetails = (IDictionary)playerDetailsDict [character_Number];
		
			// Returned unchanged as text, so callers compare it with "False" themselves.
			characterLockChecking = (string)PlayerDetails [character_Lock_Status];
			return characterLockChecking;
		
	}

	//TO GETCOINS
	public  int GetCoins(string playerCoinsCount)
	{
		
		
		// Formatting with {0} turns the stored value into text whether it was saved as a string or
		// as a number; a value that is not a whole number makes int.Parse throw.
		string Coins = string.Format ("{0}",Singleton.Instance.playerDetailsDict [playerCoinsCount]);
		return int.Parse(Coins);
	}


	//TO BUY CHARACTER
	public void BuyCharacterSelection()
	{
		// Compares the balance and cost last loaded by OnEnable, UpdateCoins and
		// CharacterSelecting, so the check is against the character currently displayed. For
		// example, 500 coins against a cost of 300 passes, while 200 coins opens the popup
		// instead.
		if(playerCoins>=characterCostValue)
		{
			characterLockStatusValue="False";

			IDictionary playerDetailsDict = (IDictionary)Singleton.Instance.playerDetailsDict ["Characters"];

			IDictionary PlayerDetails1 = (IDictionary)playerDetailsDict [currentSelection.ToString()];
		
			// The flag is written before reselecting, so CharacterSelecting below reads "False",
			// takes the unlocked branch and sets selectedCharacterNum.
			PlayerDetails1 ["IsLocked"] = characterLockStatusValue;
		
			// The selected character's 1-based index, whatever its "Name" entry holds.
			int characterNumber=(int)currentSelection+1;
			
			CharacterSelecting(characterNumber);
			// CharacterSelecting has just reloaded characterCostValue for the same character, so
			// that cost is subtracted: 500 minus 300 leaves 200.
			playerCoins=playerCoins-characterCostValue;
			
			// The balance is stored as text, matching how GetCoins and the reward methods read it
			// back.
			gameManager.playerDetailsDict ["Coins"] = (playerCoins).ToString ();
			UpdateCoinsInDict();
			UpdateCoins();
			// Saves again and then replaces the dictionary with a fresh parse of the JSON.
			UpdateCharacterStateInDict();
			
			
			BuyNLockButtonDisable();
			// Saves the selection once more, now into the replaced dictionary.
			SaveCharacterSelected(gameManager.selectedCharacterNum);
		}
		else
		{
			buyButtonPopUp.SetActive(true);
		}
		
	}
	// when buying the character the coins are updated in the database
	public void UpdateCoinsInDict()
	{
		// Serializes the whole player-details dictionary, not only the coins, under the single
		// playerDetailsKey.
		string JsonString = MiniJSON.Json.Serialize( Singleton.Instance.playerDetailsDict);
		DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey,JsonString);
		
	}
//TO DISABLE THE BUY AND LOCK BUTTOND
	public void BuyNLockButtonDisable()
	{
		// The lock image is only hidden when the buy button is assigned; the cost label is cleared
		// regardless.
		if(characterBuyButton!=null){
			
			characterBuyButton.SetActive(false);
			lockImage.SetActive(false);
		}
		playerCost.text=" ";
	}

//TO UPDATE THE CHARACTERS LOCKS STATUS
	public void UpdateCharacterStateInDict()
	{
		string JsonString = MiniJSON.Json.Serialize( Singleton.Instance.playerDetailsDict);
		DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey,JsonString);
		PlayerPrefs.Save();
		
		  
		// After this, playerDetailsDict is a new object built from the JSON, so any nested
		// IDictionary taken earlier from the old one is no longer part of it.
		Singleton.Instance.playerDetailsDict = MiniJSON.Json.Deserialize(JsonString) as IDictionary;
		
	}
	public void LinkToStore()
	{
		// Opens the store on its coins tab: the coins content and first pair are shown, while the
		// upgrade content, second pair, upgrade tab image and arrow are hidden.
		MainMenuUIManager.Instance.storeScreen.SetActive (true);
		MainMenuUIManager.Instance.coinsSection = 1;
		StoreUIManager.Instance.upgradeContent.SetActive (false);
		StoreUIManager.Instance.coinsContent.SetActive (true);
		StoreUIManager.Instance.coinsTabImage.SetActive (true);
		StoreUIManager.Instance.coinsPairOne.SetActive (true);
		StoreUIManager.Instance.coinsPairTwo.SetActive (false);
		StoreUIManager.Instance.upgradeTabImage.SetActive (false);
		StoreUIManager.Instance.arrowImage.SetActive (false);
	}

	public void ClosePopUp ()
	{
		// Hides the popup that BuyCharacterSelection shows when coins are short.
		buyButtonPopUp.SetActive (false);
	}
	
	public void fbShareButton()
	{
		
		Debug.Log ("fbShareButton Pressed");
		Application.OpenURL("https://www.facebook.com/ronniecop");
		// The reward is granted as soon as the page is opened.
		RewardCoinsForFb ();
	}
	public void twitterButton()
	{
		Application.OpenURL("https://twitter.com/RonnieCopGame");
		Debug.Log ("twitter Button Pressed");
		RewardCoinsForTwitter ();
	}
	void RewardCoinsForFb()
	{
		string fbLikeRewarded = string.Format ("{0}", Singleton.Instance.playerDetailsDict ["FbLikeCoins"]);
		// Only the exact text "false" grants the reward. Setting the flag to "true" afterwards
		// makes later presses do nothing. For example, 250 coins become 350.
		if (fbLikeRewarded == "false") {
			// The balance is re-read from the dictionary rather than taken from the cached
			// playerCoins.
			playerCoins = int.Parse((string)gameManager.playerDetailsDict ["Coins"]);
			playerCoins += 100;
			gameManager.playerDetailsDict ["Coins"] = (playerCoins).ToString ();
			UpdateCoinsInDict ();
			coins.text = playerCoins.ToString ();
			twitterText.text = " ";
			gameManager.playerDetailsDict ["FbLikeCoins"] = "true";
			// Saved a second time so that the changed flag is stored with the new balance.
			string JsonString = MiniJSON.Json.Serialize (gameManager.playerDetailsDict);
			DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, JsonString);
		}
	
	}

	
	 
	void RewardCoinsForTwitter()
	{
		
			string twitterFollowRewarded = string.Format ("{0}", Singleton.Instance.playerDetailsDict ["TwitterFollowCoins"]);
			// Same one-time pattern as the Facebook reward, guarded by the TwitterFollowCoins
			// flag.
			if (twitterFollowRewarded == "false") {
				playerCoins = int.Parse((string)gameManager.playerDetailsDict ["Coins"]);
				playerCoins += 100;
				gameManager.playerDetailsDict ["Coins"] = (playerCoins).ToString ();
				UpdateCoinsInDict ();
				fbText.text = " ";
				coins.text = playerCoins.ToString ();
				gameManager.playerDetailsDict ["TwitterFollowCoins"] = "true";
				string JsonString = MiniJSON.Json.Serialize (gameManager.playerDetailsDict);
				DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, JsonString);

			}
	
	}
		
}
