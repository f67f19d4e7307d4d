using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// Crew selection carousel: slides characters between the left, center and right spawn points and
/// saves the chosen index.
/// </summary>
public class RonnieController : MonoBehaviour {
	
	
	public float speed;  // Tweening speed

	private int currentIndex ; // current player index number
	
	private int buttonPressedIndex; // index number of character pressed person
	private bool keyBoardPress;  // for keyboard press 
	private int nextIndex;		// next index player
	public Sprite[] characterImages; // Character images
	
	public GameObject PlayerBatch;   // back ground image of the character display
	public GameObject firstCharacter;  // first character game object
	public GameObject secondCharacter;	// second character game object
	
	public List<GameObject> playerList; // Crew members list 
	public Transform spawnPointLeft; 	// spawn position 
	public Transform spawnPointCenter;	// spawn position
	public Transform spawnPointRight;	// spawn position
	public Transform spawnPointTest;	// spawn position
	
	private GameObject currentPlayer;	// Current player who is playing
	private GameObject nextPlayer;	// Next player
	
	private Singleton gameManager = Singleton.GetInstance ();   // Getting the instance
	
	private float moveTime;
	
	private int numberOfPlayerLocked ; // Number of Crew members locked
	// Use this for initialization
	void Awake () {
		
		// Getting selected crew member num from the dictionary
		gameManager.selectedCharacterNum = int.Parse ((string)gameManager.playerDetailsDict ["CharacterSelectedMesh"]);
		// The saved index must lie within playerList, or this throws.
		currentPlayer = playerList[gameManager.selectedCharacterNum];
	}
	void Start () {
		if(gameManager.selectedCharacterNum == 0) {
			currentIndex = gameManager.selectedCharacterNum;
			currentPlayer = playerList[gameManager.selectedCharacterNum];
			
		}
		// Non-zero saved choices step the carousel from index 0 to the saved character, so Next
		// and PreviousPlayer also save the selection again.
		if(gameManager.selectedCharacterNum == 1) {
			buttonPressedIndex  = 0;
			iTween.MoveTo(firstCharacter, spawnPointLeft.position, moveTime);
			MoveToPosition();
			Next ();
		}
		if(gameManager.selectedCharacterNum == 2) {
			iTween.MoveTo(firstCharacter, spawnPointLeft.position, moveTime);
			buttonPressedIndex  = 1;
			MoveToPosition();
		}
		
		if(gameManager.selectedCharacterNum == 3) {
			buttonPressedIndex  = 2;
			MoveToPosition();
			iTween.MoveTo(firstCharacter, spawnPointLeft.position, moveTime);
		}
		if(gameManager.selectedCharacterNum == 4) {
			buttonPressedIndex  = 3;
			MoveToPosition();
			iTween.MoveTo(firstCharacter, spawnPointLeft.position, moveTime);
		}
		
		PlayerBatch.GetComponent<Image>().sprite = characterImages[gameManager.selectedCharacterNum];
		firstCharacter.transform.position = spawnPointCenter.position;
	}
	
	/// <summary>
	/// Next this instance.
	/// </summary>
	public void Next() {
		// check for index number 
		currentIndex ++;
		// Wraps around, so stepping past the last crew member returns to the first.
		if(currentIndex > playerList.Count-1) {
			currentIndex = 0;
		}
		
		nextPlayer = playerList[currentIndex];
		
	
		// spawn the next player
		nextPlayer.transform.position =	spawnPointRight.position;
		
		// move right to left 	
		iTween.MoveTo(currentPlayer,spawnPointLeft.position,moveTime);
		currentPlayer = nextPlayer;
	
		iTween.MoveTo(currentPlayer,spawnPointCenter.position,moveTime);
		gameManager.selectedCharacterNum = currentIndex;
		// CharacterSelecting takes a 1-based number while SaveCharacterSelected takes the 0-based
		// index.
		CharacterSelection.Instance.CharacterSelecting(currentIndex+1);
		CharacterSelection.Instance.SaveCharacterSelected(currentIndex);
		PlayerBatch.GetComponent<Image>().sprite = characterImages[currentIndex];
		RandomAnimationPlay(currentPlayer);
	}
	/// <summary>
	/// Randoms the animation play.
	/// </summary>
	/// <param name="player">Player.</param>
	public void RandomAnimationPlay(GameObject player) {
		// Range with ints excludes 5, giving 0 to 4; both 0 and 2 play IdleV1.
		int index = Random.Range(0,5);
		Animator anima =  player.transform.GetChild(0).GetComponent<Animator>();
		
		if(index==1) {
			anima.SetTrigger("GunReload");
		}
		else if(index==2) {
			anima.SetTrigger("IdleV1");
		}
		else if(index==3) {
			anima.SetTrigger("IdleV2");
			
		}
		else if(index==4) {
			anima.SetTrigger("IdleV3");
		}
		else {
			anima.SetTrigger("IdleV1");
		}
	}
	
	// previous player
	public void PreviousPlayer() {
		currentIndex --;
		// Wraps to the last crew member when stepping back from the first.
		if(currentIndex < 0 ) {
			currentIndex = playerList.Count-1;
		}
		
		nextPlayer = playerList[currentIndex];
		nextPlayer.transform.position = spawnPointLeft.position;
		
		iTween.MoveTo(currentPlayer,spawnPointRight.position,moveTime);
		currentPlayer = nextPlayer;
		
		iTween.MoveTo(currentPlayer,spawnPointCenter.position,moveTime);
		
		gameManager.selectedCharacterNum = currentIndex;
		CharacterSelection.Instance.CharacterSelecting(currentIndex + 1); 
		CharacterSelection.Instance.SaveCharacterSelected(currentIndex);
		PlayerBatch.GetComponent<Image>().sprite = characterImages[currentIndex];
		RandomAnimationPlay(currentPlayer);
	}
	
	// Next button clicked
	public void NextButtonClicked() {

		Next ();
	}
	
	// Previous button clicked
	public void PreviousButtonClicked() {
		
		PreviousPlayer();
	}
	
	// Moving the characters to the position
	private void MoveToPosition() {
		
		if(buttonPressedIndex > currentIndex) {
			for(int i = 0 ; i < buttonPressedIndex - currentIndex; i++) {
				// currentIndex is set to the target before each step, so Next moves one past the
				// target.
				currentIndex =buttonPressedIndex;
				Next ();
			}
		} else if(buttonPressedIndex < currentIndex) {
			for(int i = 0 ; i < currentIndex - buttonPressedIndex; i++) {
				currentIndex = buttonPressedIndex;
				PreviousPlayer();
			}
		}
	}
}
