/*
 * Pools coins of two kinds: Awake creates 20 of each prefab, inactive, under coinHolder. GetCoin
 * hands out the first inactive coin of the requested type with its value set. The Place methods
 * put that coin one unit above the current thief or a given transform, copy its rotation, and
 * activate it, which marks the coin as taken.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : MonoBehaviour {

	public CoinContoller coinPrefab;
	public CoinContoller bigCoinPrefab;
	private CoinContoller bigCoinObj;

	[HideInInspector]
	public List<CoinContoller> coinPrefabList;

	[HideInInspector]
	public List< CoinContoller> bigCoinPrefabList;

	public Transform coinHolder;

	public enum CoinType
	{
		Coin,
		BigCoin
	}

	public static CoinManager Instance;

	void Awake () {
		Instance = this;
		GenerateCoins(20);
		GenerateBigCoins(20);
	}

	void GenerateCoins(int totalNumber)
	{
		for (int i =1 ; i<= totalNumber; i ++)
		{
			CoinContoller coin = (CoinContoller)Instantiate(coinPrefab);
			coinPrefabList.Add(coin);
			coin.transform.parent = coinHolder;
			coin.gameObject.SetActive(false);
		}
	}

	void GenerateBigCoins(int totalNumber)
	{
		for (int i =1 ; i<= totalNumber; i ++)
		{
			CoinContoller coin = (CoinContoller)Instantiate(bigCoinPrefab);
			bigCoinPrefabList.Add(coin);
			coin.transform.parent = coinHolder;
			coin.gameObject.SetActive(false);
		}
	}

	public CoinContoller GetCoin(CoinType _coinType, int value)
	{

		if (_coinType == CoinType.Coin)
		{
			// A coin is free only while it is inactive in the hierarchy. GetCoin does not activate
			// it, so two calls without an activation in between return the same coin.
			foreach	(CoinContoller coin in coinPrefabList)
			{
				if (!coin.gameObject.activeInHierarchy)
				{
					coin.coinValue= value;
					return coin;
				}
			}
		}

		if (_coinType == CoinType.BigCoin)
		{
			foreach	(CoinContoller coin in bigCoinPrefabList)
			{
				if (!coin.gameObject.activeInHierarchy)
				{
					coin.coinValue= value;
					return coin;
				}
			}
		}
	
		// Returns null when all 20 coins of the type are active or the type matches neither
		// branch; the Place methods then do nothing.
		return null;
	}

	public void PlaceCoin(CoinType coinType, int coinValue)
	{
	
		CoinContoller actualCoin = GetCoin(coinType, coinValue);
		if (actualCoin)
		{
			Vector3 coinPos = PlayerManager.Instance.currentThiefObjRef.transform.position;
			// up is the thief's own up axis, so a tilted thief offsets the coin along its tilt.
			coinPos += PlayerManager.Instance.currentThiefObjRef.transform.up * 1;
			actualCoin.transform.position =coinPos;
			actualCoin.transform.rotation = PlayerManager.Instance.currentThiefObjRef.transform.rotation;
			actualCoin.gameObject.SetActive(true);
		}
	}

	public void PlaceCoinInBetween(CoinType coinType, int coinValue, Transform pos)
	{
		
		CoinContoller actualCoin = GetCoin(coinType, coinValue);
		if (actualCoin)
		{
			Vector3 coinPos = pos.position;
			coinPos += pos.transform.up * 1;
			actualCoin.transform.position =coinPos;
			actualCoin.transform.rotation = pos.transform.rotation;
			actualCoin.gameObject.SetActive(true);
		}
	}

}
