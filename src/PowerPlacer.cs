/*
 * Places pooled powerups at a random subset of spawn points 2.1 seconds after the object is
 * enabled. The coroutine first turns the player's health and ammo into percentages of the maximums
 * set by their upgrade levels. It then draws a pool of candidate points and a smaller set of
 * placement points from that pool, and adds one ammo pickup when ammo is low. Health decides which
 * segregation table goes to PowerUpManager, whose MapRangeAndGetPowerupID turns each random roll
 * into a powerup number for ChoosePowerUpForRandomRange. PlacePowerupPoints shifts the chosen
 * points sideways before the objects are moved onto them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerPlacer : MonoBehaviour
{
	/// <summary>
	/// All candidate spawn points; each pass sets their local x to 0 before any new sideways
	/// offsets are added.
	/// </summary>
	public Transform[]		totalpowerSpawn;
	/// <summary>
	/// Distinct points drawn from totalpowerSpawn, cleared and refilled on each pass.
	/// </summary>
	List<Transform> 		maxpowerSpawn = new List<Transform>();
	/// <summary>
	/// Distinct points drawn from maxpowerSpawn; entry i pairs with entry i of selectedPowers.
	/// </summary>
	List<Transform>  		selectedPoints = new List<Transform>();
	/// <summary>
	/// Can hold null entries when a pool had no free object.
	/// </summary>
	List<GameObject> 		selectedPowers = new List<GameObject>();
	public int				level;

	[HideInInspector]
	public int 				maxLimit;
	[HideInInspector]
	public float 			healthPercentage;
	[HideInInspector]
	public float 			bulletPercentage;

	/// <summary>
	/// Receives the thresholds from the chosen segregation list, so that list may have at most four
	/// entries or the copy throws IndexOutOfRangeException.
	/// </summary>
	int[]					powerupValueSegregation = new int[4];

	Singleton gameManager = Singleton.GetInstance();

	void OnEnable()
	{	
		// Started on each enable, so re-enabling the object runs a fresh placement pass.
		StartCoroutine("ChoosePowerUp");
	}
	
	IEnumerator ChoosePowerUp()
	{
		yield return new WaitForSeconds(2.1f);

		IDictionary powerUpgradeDetails = (IDictionary)gameManager.playerDetailsDict["Upgrades"];
		int healthLevel = int.Parse((string)powerUpgradeDetails["Health"]);
		IDictionary UpgradeDetails = (IDictionary)gameManager.powerupDetailsDict["Health"];
		IDictionary LevelDetails = (IDictionary)UpgradeDetails["Level" + healthLevel];
		// Max health is the Value of the Health level that matches the player's upgrade; for
		// example, current 50 of max 200 gives healthPercentage 25.
		float playerMaxHealth = int.Parse((string)LevelDetails["Value"]);
		float playerCurrentHealth = PlayerManager.Instance.playerControllerObjRef.health;
		healthPercentage = (playerCurrentHealth/playerMaxHealth) * 100;

		int AmmoBoxLevel = int.Parse((string)powerUpgradeDetails["AmmoBox"]);
		IDictionary bulletDetails = (IDictionary)gameManager.powerupDetailsDict["AmmoBox"];
		IDictionary LevelDetail = (IDictionary)bulletDetails["Level" + AmmoBoxLevel];
		// Ammo follows the same pattern using the AmmoBox level's ClipCapacity; for example, 6 of
		// 30 bullets gives 20, which is below the 40 threshold used later.
		float bulletMaxCount = int.Parse((string)LevelDetail["ClipCapacity"]);
		float bulletCurrentcount = PlayerManager.Instance.playerControllerObjRef.ammoCount;
		bulletPercentage = (bulletCurrentcount/bulletMaxCount) * 100;

		foreach(Transform point in totalpowerSpawn)
		{
			Vector3 temp = point.localPosition;
			temp.x = 0;
			point.localPosition = temp;
		}
		maxpowerSpawn.Clear();
		selectedPoints.Clear();
		selectedPowers.Clear();
		
		// Both conversions truncate; for example, 20 spawn points with spawnPercent 50 give 10
		// candidates, and powerPercent 40 then gives 4 placements.
		int selectedPowerupPoints = (int)((totalpowerSpawn.Length/100f) * PowerUpManager.Instance.spawnPercent);
		int numberOfPointsChosen = (int)((selectedPowerupPoints/100f) * PowerUpManager.Instance.powerPercent);

		// With more than one placement, the first half of each set of draws comes from the lower
		// half of the range and the rest from the upper half, which spreads picks across both
		// halves; otherwise draws are uniform over the whole range.
		if(numberOfPointsChosen > 1)
		{
			//	Choosing the powerupPoints
			for(int i = 0; i < selectedPowerupPoints; i ++)
			{
				int selected;
				if(i < selectedPowerupPoints/2)
				{
					selected = Random.Range(0, totalpowerSpawn.Length/2);
				}
				else
				{
					selected = Random.Range(totalpowerSpawn.Length/2, totalpowerSpawn.Length);
				}
				Transform point = 	totalpowerSpawn[selected];

				if(!maxpowerSpawn.Contains(point))
				{
					maxpowerSpawn.Add(point);
				}
				else
				{
					// A duplicate draw is retried by stepping i back, so the loop ends only once
					// it holds that many distinct points, and each half of the range must contain
					// enough points to supply them.
					i--;
				}
			}
	
			//	Choosing the point where the powerup should be placed
			for(int i = 0; i < numberOfPointsChosen; i ++)
			{
				int pointNo;

				// For example, with 4 placements and 10 candidates, picks 0 and 1 come from
				// indices 0 to 4 and picks 2 and 3 from indices 5 to 9.
				if(i < numberOfPointsChosen/2)
				{
					pointNo = Random.Range(0, maxpowerSpawn.Count/2);
				}
				else
				{
					pointNo = Random.Range(maxpowerSpawn.Count/2, maxpowerSpawn.Count);
				}

				Transform pickedPoint = maxpowerSpawn[pointNo];

				if(!selectedPoints.Contains(pickedPoint))
				{
					selectedPoints.Add(pickedPoint);
				}
				else
				{
					i--;
				}
			}	
		}
		else
		{
			//	Choosing the powerupPoints
			for(int i = 0; i < selectedPowerupPoints; i ++)
			{
				int selected = Random.Range(0, totalpowerSpawn.Length);
				Transform point = 	totalpowerSpawn[selected];
				
				if(!maxpowerSpawn.Contains(point))
				{
					maxpowerSpawn.Add(point);
				}
				else
				{
					i--;
				}
			}

			//	Choosing the point where the powerup should be placed
			for(int i = 0; i < numberOfPointsChosen; i ++)
			{
				int pointNo = Random.Range(0, maxpowerSpawn.Count);
				Transform pickedPoint = maxpowerSpawn[pointNo];
				
				if(!selectedPoints.Contains(pickedPoint))
				{
					selectedPoints.Add(pickedPoint);
				}
				else
				{
					i--;
				}
			}
		}

		// Below 40 percent ammo, one extra ammo pickup (number 5) goes to a random spawn point
		// that is not already selected, shifted by its own offset; it is not stored in
		// selectedPowers.
		if(bulletPercentage < 40)
		{
			//	Add automatic powerup into the random points
			for(int i=0; i < 1; i++)
			{
				int selectBulletPoint = Random.Range(0, totalpowerSpawn.Length);
				Transform bulletPoint = totalpowerSpawn[selectBulletPoint];
				if(!selectedPoints.Contains(bulletPoint))	
				{
					float[] variation = new float[] {3.6f, 0, -3.6f};
					int value = Random.Range(0, variation.Length);
					bulletPoint.position = new Vector3(bulletPoint.position.x + variation[value],bulletPoint.position.y,bulletPoint.position.z);

					GameObject powerUp = ChoosePowerUpForRandomRange(5);
					if(powerUp)
					{
						powerUp.transform.position = bulletPoint.position;
						powerUp.transform.rotation = bulletPoint.rotation;
						powerUp.transform.gameObject.SetActive(true);
					}
				}
				else
				{
					i--;
				}
			}
		}

		IDictionary PowerupSegregationDetails = (IDictionary)gameManager.playerDetailsDict["PowerupSegregation"];
		// Health of 70 or above uses SegregationLevel1, 40 up to 70 uses SegregationLevel2, and
		// below 40 uses SegregationLevel3 and also shows the low-health image.
		if(healthPercentage >= 70)
		{
			IList SegregationDetails = (IList)PowerupSegregationDetails["SegregationLevel1"];
			for(int i = 0 ; i < SegregationDetails.Count ; i ++)
			{
				powerupValueSegregation[i] = int.Parse((string)SegregationDetails[i]);
			}
		}
		else if(70 > healthPercentage && healthPercentage >= 40)
		{
			IList SegregationDetails = (IList)PowerupSegregationDetails["SegregationLevel2"];
			for(int i = 0 ; i < SegregationDetails.Count ; i ++)
			{
				powerupValueSegregation[i] = int.Parse((string)SegregationDetails[i]);
			}
		}
		else if(healthPercentage < 40)
		{
			IList SegregationDetails = (IList)PowerupSegregationDetails["SegregationLevel3"];
			for(int i = 0 ; i < SegregationDetails.Count ; i ++)
			{
				powerupValueSegregation[i] = int.Parse((string)SegregationDetails[i]);
			}

			GameplayUIManager.Instance.playerHealthBarLowImage.SetActive(true);
		}
		// The array is passed by reference, so the manager and this object share the same
		// thresholds.
		PowerUpManager.Instance.powerupSegregation = powerupValueSegregation;

		//	Powerup Choosing
		for(int i = 0; i < numberOfPointsChosen; i ++)			
		{			
			// A roll from 0 to 99 becomes a powerup number; a roll outside every band maps to 0,
			// which falls to the Invisible default.
			int randomPowerup = Random.Range(0, 100);
			randomPowerup = PowerUpManager.Instance.MapRangeAndGetPowerupID(randomPowerup);
			GameObject powerUp = ChoosePowerUpForRandomRange(randomPowerup);
			// Taken from the pool at once, so a later pick of the same kind gets another object.
			if(powerUp) powerUp.SetActive(true);
			// Null results are still added so that indices stay aligned with selectedPoints.
			selectedPowers.Add(powerUp);
		}

		// Points are shifted after selection and before the objects move, so the powerups land on
		// the shifted positions.
		PlacePowerupPoints();
		for(int i = 0; i < numberOfPointsChosen; i ++)
		{
			if(selectedPowers[i])
			{
				selectedPowers[i].transform.position = selectedPoints[i].position;
				selectedPowers[i].transform.rotation = selectedPoints[i].rotation;
				selectedPowers[i].transform.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Maps 1 to Magnet, 2 to Invisible, 3 to FireBall, 4 to Bazooka and 5 to Ammo; any other
	/// number, including 0, gives Invisible, and the result is null when that pool has no inactive
	/// object.
	/// </summary>
	public GameObject ChoosePowerUpForRandomRange(int _powerNo)
	{
		GameObject tempPowerupObject = null;
		switch(_powerNo)
		{
		case 1:	tempPowerupObject = PowerUpManager.Instance.GetPowerUp(PowerUpManager.PowerUpType.Magnet);
			break;
		case 2: tempPowerupObject = PowerUpManager.Instance.GetPowerUp(PowerUpManager.PowerUpType.Invisible);
			break;
		case 3:	tempPowerupObject = PowerUpManager.Instance.GetPowerUp(PowerUpManager.PowerUpType.FireBall);
			break;
		case 4:	tempPowerupObject = PowerUpManager.Instance.GetPowerUp(PowerUpManager.PowerUpType.Bazooka);
			break;
		case 5:	tempPowerupObject = PowerUpManager.Instance.GetPowerUp(PowerUpManager.PowerUpType.Ammo);
			break;
		default: tempPowerupObject = PowerUpManager.Instance.GetPowerUp(PowerUpManager.PowerUpType.Invisible);
			break;
		}
		return tempPowerupObject;
	}

	void PlacePowerupPoints()
	{
		// Each chosen point moves by -3.6, 0 or +3.6 along world x, picked at random.
		float[] variation = new float[] {3.6f, 0, -3.6f};
		foreach(Transform powerPoint in selectedPoints)
		{
			int value = Random.Range(0, variation.Length);
			powerPoint.position = new Vector3(powerPoint.position.x + variation[value],powerPoint.position.y,powerPoint.position.z);
		}
	}
}
