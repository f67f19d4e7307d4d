/*
 * Holds public references to a leaderboard row's rank, name and score Text components, plus its
 * rank number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class LeadboardPrefabController : MonoBehaviour {


   
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public int rankNumber;

    void Start()
    {
       // Ranks 1 to 15 each have their own case and any other value goes to default. None of the
       // cases performs an action, so Start has no visible effect.
       switch (rankNumber)
       {
           case 1:
               break;

           case 2:
               break;

           case 3:
               break;

           case 4:
                   break;

           case 5:
                   break;

           case 6:
                   break;

           case 7:
                   break;

           case 8:
                   break;


           case 9:
                   break;


           case 10:
                   break;

           case 11:
                   break;

           case 12:
                   break;

           case 13:
                   break;

           case 14:
                   break;

           case 15:
                   break;
           default:
                break;
       }

       
    }
    
}
