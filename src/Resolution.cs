using UnityEngine;
 
/// <summary>
/// Turns on the iPad layout and gives its leaderboard and tournament canvases to OnlineManager.
/// </summary>
public class Resolution : MonoBehaviour {

	
	private Singleton gameManager = Singleton.GetInstance ();  // Getting the instance 

	public GameObject iPad;	  // Different iPads

	private string language ;
	
	void Awake (){
		iPad.SetActive(true);	
	}
	
	public GameObject [] mainMenuUIiPadCanvas;	// Main menu game object
	public GameObject myRankCanvas;	// my rank game object
	public GameObject leaderBoardCanvas;	// leaderboard  game object
	public GameObject leaderBoardTransBG;	//leaderboard transparent 
	public GameObject tournamentTransBG;	// tournamnet transparent beckrounf
	
	/// <summary>
	/// Done in Start so OnlineManager, reached through its Instance, receives this scene's canvases
	/// after every Awake has run.
	/// </summary>
	void Start() {
		OnlineManager.Instance.myRankCanvas = myRankCanvas;
		OnlineManager.Instance.leaderBoardCanvas = leaderBoardCanvas;
		OnlineManager.Instance.leaderBoardTransBG = leaderBoardTransBG;
		OnlineManager.Instance.tournamentTransBG = tournamentTransBG;
	}
}
