/*
 * Owns the pools of powerup objects and the per-level stats of each upgrade. Awake registers the
 * static Instance and builds six pools of three inactive copies each under powerUpHolder. Start
 * reads the player's upgrade levels and copies each level's stats into PowerupDetail objects,
 * which the getters read later. GetPowerUp hands out an inactive copy, and MapRangeAndGetPowerupID
 * turns a 0–99 roll into a powerup number using the thresholds that PowerPlacer stores in
 * powerupSegregation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PowerUpManager : MonoBehaviour 
{
	// Initialize powerup List for instantiating
	public GameObject ammoPrefab;
	public GameObject fireBallPrefab;
	public GameObject bazookaPrefab;
	public GameObject magnetPrefab;
	public GameObject invisiblePrefab;
	public GameObject healthPrefab;
	public Transform powerUpHolder;

	// Initialize powerupObject List for assigning objects
	[HideInInspector]
	public List<GameObject> ammoPrefabList; 
	[HideInInspector]
	public List<GameObject> fireBallPrefabList; 
	[HideInInspector]
	public List<GameObject> bazookaPrefabList;
	[HideInInspector]
	public List<GameObject> magnetPrefabList; 
	[HideInInspector]
	public List<GameObject> invisiblePrefabList; 
	[HideInInspector]
	public List<GameObject> healthPrefabList; 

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

	public float spawnPercent;
	public float powerPercent;
	
	/// <summary>
	/// Assigned in Awake; if several managers exist, the last one to wake holds it.
	/// </summary>
	public static PowerUpManager Instance;
	public int powerupRangeToChoose;
	/// <summary>
	/// Ascending cumulative upper bounds, where entry i closes the band for powerup number i+1.
	/// </summary>
	public int[] powerupSegregation;

	/// <summary>
	/// Filled once in Start, so later upgrade changes show only after GetCurrentLevels and
	/// GetPowerupDetails run again.
	/// </summary>
	PowerupDetail pistolDetail = new PowerupDetail ();
	PowerupDetail rocketLauncherDetail = new PowerupDetail ();
	PowerupDetail fireModeDetail = new PowerupDetail ();
	PowerupDetail invisibleModeDetail = new PowerupDetail ();
	PowerupDetail powerShotDetail = new PowerupDetail ();
	PowerupDetail magneticModeDetail = new PowerupDetail ();
	PowerupDetail ammoBoxDetail = new PowerupDetail ();

	Singleton gameManager = Singleton.GetInstance();

	void Awake()
	{
		Instance = this;
		// Three copies of each, so at most three of one kind can be active at once, and GetPowerUp
		// returns null for a fourth.
		GeneratePowerUps(ammoPrefab, ammoPrefabList, 3);
		GeneratePowerUps(fireBallPrefab, fireBallPrefabList, 3);
		GeneratePowerUps(bazookaPrefab, bazookaPrefabList, 3);
		GeneratePowerUps(magnetPrefab, magnetPrefabList, 3);
		GeneratePowerUps(invisiblePrefab, invisiblePrefabList, 3);
		GeneratePowerUps(healthPrefab, healthPrefabList, 3);
	}
	void Start()
	{
		GetCurrentLevels();

		GetPowerupDetails(pistolDetail, PowerUpType.Pistol, pistolLevel);
		GetPowerupDetails(rocketLauncherDetail, PowerUpType.Bazooka, rocketLauncherLevel);
		GetPowerupDetails(fireModeDetail, PowerUpType.FireBall, fireModeLevel);
		GetPowerupDetails(invisibleModeDetail, PowerUpType.Invisible, invisibleModeLevel);
		GetPowerupDetails(powerShotDetail, PowerUpType.PowerShot, powerShotLevel);
		GetPowerupDetails(magneticModeDetail, PowerUpType.Magnet, magneticModeLevel);
		GetPowerupDetails(ammoBoxDetail, PowerUpType.Ammo, ammoBoxLevel);
	}

	/// <summary>
	/// Instantiates totalNumber copies into the list, parents them to powerUpHolder and deactivates
	/// them so that GetPowerUp treats them as free.
	/// </summary>
	void GeneratePowerUps(GameObject fromList, List<GameObject> toAddList, int totalNumber)
	{
		for(int i = 1; i <= totalNumber; i ++)
		{
			GameObject tempObj = (GameObject)Instantiate(fromList);
			toAddList.Add(tempObj);
			tempObj.transform.parent = powerUpHolder;
			tempObj.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the first pooled object that is not active in the hierarchy, without activating it,
	/// so a caller that does not activate it gets the same object on the next call; PowerShot and
	/// Pistol have no pool and leave tempList null.
	/// </summary>
	public GameObject GetPowerUp(PowerUpType _powerUpType)
	{
		List<GameObject> tempList = null;
		switch(_powerUpType)
		{
		case PowerUpType.Ammo:		tempList = ammoPrefabList;
			break;
		case PowerUpType.FireBall:	tempList = fireBallPrefabList;
			break;
		case PowerUpType.Bazooka:	tempList = bazookaPrefabList;
			break;
		case PowerUpType.Magnet:	tempList = magnetPrefabList;
			break;
		case PowerUpType.Invisible:	tempList = invisiblePrefabList;
			break;
		case PowerUpType.Health:	tempList = healthPrefabList;
			break;
		default:	
			break;
		}

		foreach(GameObject powerUp in tempList)
		{
			if(!powerUp.activeInHierarchy)
			{
				return powerUp;
			}
		}
		return null;
	}

	public void GetCurrentLevels()
	{
		IDictionary powerUpgradeDetails = (IDictionary)gameManager.playerDetailsDict["Upgrades"];
		ammoBoxLevel = int.Parse((string)powerUpgradeDetails["AmmoBox"]);
		invisibleModeLevel = int.Parse((string)powerUpgradeDetails["InvisibleMode"]);
		fireModeLevel = int.Parse((string)powerUpgradeDetails["FireMode"]);
		pistolLevel = int.Parse((string)powerUpgradeDetails["Pistol"]);
		magneticModeLevel = int.Parse((string)powerUpgradeDetails["MagneticMode"]);
		powerShotLevel = int.Parse((string)powerUpgradeDetails["PowerShot"]);
		rocketLauncherLevel = int.Parse((string)powerUpgradeDetails["RocketLauncher"]);
	}

	/// <summary>
	/// Copies only the stats present in that level's entry; an absent key leaves the field
	/// unchanged, which is 0 for a fresh object.
	/// </summary>
	public void GetPowerupDetails(PowerupDetail powerupDetailObj, PowerUpType type, int levelNumber) 
	{
		IDictionary LevelDetails = GetPowerupDetailsDict(type, levelNumber);

		if(LevelDetails.Contains("ClipCapacity"))
		{
			powerupDetailObj.clipCapacity = int.Parse((string)LevelDetails["ClipCapacity"]);
		}
		if(LevelDetails.Contains("Cost"))
		{
			powerupDetailObj.cost = int.Parse((string)LevelDetails["Cost"]);
		}
		if(LevelDetails.Contains("Damage"))
		{
			powerupDetailObj.damageValue = int.Parse((string)LevelDetails["Damage"]);
		}
		if(LevelDetails.Contains("Duration"))
		{
			powerupDetailObj.duration = int.Parse((string)LevelDetails["Duration"]);
		}
		if(LevelDetails.Contains("ShotsRequired"))
		{
			powerupDetailObj.numberOfShotsReq = int.Parse((string)LevelDetails["ShotsRequired"]);
		}
	}

	/// <summary>
	/// Converts the type to its upgrade key (FireBall to FireMode, Bazooka to RocketLauncher,
	/// Magnet to MagneticMode, Invisible to InvisibleMode, Ammo to AmmoBox) and then selects the
	/// entry named Level plus the number, for example Level3.
	/// </summary>
	private IDictionary GetPowerupDetailsDict(PowerUpType type, int levelNumber)
	{
		string powerupDetailKeyValue = null;
		string powerupLevelKeyValue = "Level" + levelNumber;

		switch(type)
		{
		case PowerUpType.Pistol:			
			powerupDetailKeyValue = "Pistol";	
			break;
		case PowerUpType.FireBall:	
			powerupDetailKeyValue = "FireMode";
			break;
		case PowerUpType.Bazooka:
			powerupDetailKeyValue = "RocketLauncher";
			break;
		case PowerUpType.Magnet:
			powerupDetailKeyValue = "MagneticMode";
			break;
		case PowerUpType.Invisible:
			powerupDetailKeyValue = "InvisibleMode";
			break;
		case PowerUpType.PowerShot:
			powerupDetailKeyValue = "PowerShot";
			break;
		case PowerUpType.Ammo:
			powerupDetailKeyValue = "AmmoBox";
			break;
		}

		IDictionary powerupDetailsDict = (IDictionary) gameManager.powerupDetailsDict[powerupDetailKeyValue];
		IDictionary powerupLevelDict = (IDictionary) powerupDetailsDict[powerupLevelKeyValue];
		
		return powerupLevelDict;
	}
	
	/// <summary>
	/// The getters read the cached details loaded in Start; Health has no detail object, so
	/// GetPowerupDetailObj returns null for it.
	/// </summary>
	public int GetDamageValue(PowerUpType type)
	{
		PowerupDetail powerupDetailObj = GetPowerupDetailObj(type);
		return powerupDetailObj.damageValue;
	}
	
	public int GetClipCount(PowerUpType type)
	{
		PowerupDetail powerupDetailObj = GetPowerupDetailObj(type);
		return powerupDetailObj.clipCapacity;
	}
	
	public int GetCost(PowerUpType type)
	{
		PowerupDetail powerupDetailObj = GetPowerupDetailObj(type);
		return powerupDetailObj.cost;
	}
	
	public int GetDuration(PowerUpType type)
	{
		PowerupDetail powerupDetailObj = GetPowerupDetailObj(type);
		return powerupDetailObj.duration;
	}
	
	private PowerupDetail GetPowerupDetailObj(PowerUpType type)
	{
		PowerupDetail powerUpObj = null;
		switch(type)
		{
			case PowerUpType.Pistol:
				powerUpObj = pistolDetail;
				break;
			case PowerUpType.FireBall:
				powerUpObj = fireModeDetail;
				break;
			case PowerUpType.Bazooka:
				powerUpObj = rocketLauncherDetail;
				break;
			case PowerUpType.Magnet:
				powerUpObj = magneticModeDetail;
				break;
			case PowerUpType.Invisible:
				powerUpObj = invisibleModeDetail;
				break;
			case PowerUpType.PowerShot:
				powerUpObj = powerShotDetail;
				break;
			case PowerUpType.Ammo:
				powerUpObj = ammoBoxDetail;
				break;
			default:
				break;
		}
		return powerUpObj;
	}

	/// <summary>
	/// Band i covers values above the previous threshold up to threshold i; for example, with
	/// thresholds 40, 70, 90 and 100, a roll of 55 returns 2, while a roll of 0 matches no band and
	/// returns 0.
	/// </summary>
	public  int MapRangeAndGetPowerupID(int chosenValue)
	{
		for(int i = 0; i < powerupSegregation.Length; i ++)
		{
			int lastNumber;
			if(i == 0)
			{
				lastNumber = 0;
			}
			else
			{
				lastNumber = powerupSegregation[i - 1];
			}
			int currentNumber = powerupSegregation[i];
			if(lastNumber < chosenValue && chosenValue <= currentNumber)
			{
				return (i + 1);
			}
		}
		return 0;
	}

	/// <summary>
	/// The numbers 1 to 5 that PowerPlacer uses follow their own mapping, not these enum values
	/// (Ammo here is 0).
	/// </summary>
	public enum PowerUpType
	{
		Ammo,
		FireBall,
		Bazooka,
		Magnet,
		Invisible,
		Health,
		PowerShot,
		Pistol,
	}

	/// <summary>
	/// Holds one level's stats, filled by GetPowerupDetails.
	/// </summary>
	public class PowerupDetail
	{
		public int damageValue;
		public int cost;
		public int clipCapacity;
		public int duration;
		public int numberOfShotsReq;
	}	
}
