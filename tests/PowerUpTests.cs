/*
 * Checks pickups in a loaded level: the magnet's timed collector that pulls coins to the runner,
 * the coin doubler, a magnet taken during post-revive invisibility, and the placer that scatters
 * pickups over spawn points. Pickups are triggered by sending OnTriggerEnter to the runner with
 * the pickup's collider. LoadLevel turns the thief off so that coin counts come only from coins
 * the test places.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Power-ups and coins, in a loaded level with the thief held back.</summary>
public class PowerUpTests : World
{
	/// <summary>GCGamePlay with the thief turned off, so that only the test's coins are counted.</summary>
	static Level LoadLevel ()
	{
		Level level = LevelScene.Load ("GCGamePlay", 1f);
		level.thief.gameObject.SetActive (false);
		return level;
	}

	static Transform Point (Vector3 at)
	{
		Transform t = new GameObject ("Point").transform;
		t.position = at;
		return t;
	}

	[Fact]
	public void MagnetRunsForItsDurationAndPullsCoinsWhichCountDoubledUnderTheDoubler ()
	{
		Level level = LoadLevel ();
		PlayerControllerMove runner = level.runner;
		GameObject collector = runner.magentCollecter;
		// The runner's collector gets a trigger collider and is parented to the runner so it
		// travels with it.
		collector.name = "MagnetCollecter";
		collector.AddComponent<BoxCollider> ().isTrigger = true;
		collector.transform.SetParent (runner.transform, false);

		GameObject magnet = level.powerUps.GetPowerUp (PowerUpManager.PowerUpType.Magnet);
		magnet.SetActive (true);
		runner.SendMessage ("OnTriggerEnter", magnet.collider);
		Assert.False (magnet.activeSelf);
		Assert.True (collector.activeSelf);
		Assert.True (runner.magnateGrabEffect.activeSelf);

		// a coin a lane over and ahead flies to the collector
		CoinContoller coin = level.coins.GetCoin (CoinManager.CoinType.Coin, 1);
		level.coins.PlaceCoinInBetween (CoinManager.CoinType.Coin, 1, Point (runner.transform.position + new Vector3 (LevelScene.LaneWidth, 0, 20)));
		coin.SendMessage ("OnTriggerEnter", collector.collider);
		Host.Run (1f);
		Assert.False (coin.gameObject.activeSelf);
		Assert.Equal (1, level.manager.coinCount);

		// The UI timer is half full 5 s after pickup and empty at 10.1 s, when the collector is
		// also off, so the magnet lasts about 10 s.
		Host.Run (4f);
		Assert.Equal (0.5f, level.ui.timer.fillAmount, 1);
		Host.Run (5.1f);
		Assert.Equal (0f, level.ui.timer.fillAmount);
		Assert.False (collector.activeSelf);

		// a coin just ahead is met by its back ray; under the doubler it counts twice
		level.coins.PlaceCoinInBetween (CoinManager.CoinType.Coin, 5, Point (runner.transform.position + new Vector3 (0, 0, 3)));
		// One pulled coin plus the 5 placed here makes 6.
		Assert.Equal (6, level.manager.coinCount);
		GameObject doubler = (GameObject)Object.Instantiate (Host.NewPrefab ("RCSS"));
		doubler.AddComponent<BoxCollider> ().isTrigger = true;
		runner.SendMessage ("OnTriggerEnter", doubler.collider);
		Assert.True (level.manager.isRCSSPowerUp);
		level.coins.PlaceCoinInBetween (CoinManager.CoinType.Coin, 5, Point (runner.transform.position + new Vector3 (0, 0, 3)));
		// Under the doubler the next 5 coins count as 10, so 6 becomes 16.
		Assert.Equal (16, level.manager.coinCount);
		Host.Run (0.5f);
		Assert.Equal ("16", level.ui.coinsText.text);
		Host.Run (10f);
		Assert.False (level.manager.isRCSSPowerUp);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AMagnetPickedUpJustAfterAReviveStillEndsAfterItsDuration ()
	{
		Level level = LevelRun.Load ("LAGamePlay", 1);
		LevelRun.Hit (level, "BackDieObstacles");
		Host.Run (1.1f, 0.1f);
		level.lose.ReviveAndPlayYes ();
		// 3 s after the revive the runner is still invisible when it takes the magnet.
		Host.Run (3f, 0.1f);
		Assert.True (level.runner.isInvisibleMode);

		GameObject magnet = level.powerUps.GetPowerUp (PowerUpManager.PowerUpType.Magnet);
		magnet.SetActive (true);
		level.runner.SendMessage ("OnTriggerEnter", magnet.collider);
		Assert.True (level.runner.magentCollecter.activeSelf);
		// 11 s is past the magnet duration measured in the previous test.
		Host.Run (11f, 0.1f);
		Assert.False (level.runner.magentCollecter.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void PlacerPutsPickupsOnItsShareOfPointsInLanesPlusAmmoWhenTheClipRunsLow ()
	{
		Level level = LoadLevel ();
		// Health 30 and a clip of one set up the low-health bar and the extra ammo pickup checked
		// at the end.
		level.runner.health = 30;
		level.runner.ammoCount = 1;
		level.powerUps.spawnPercent = 50;
		level.powerUps.powerPercent = 60;
		GameObject block = new GameObject ("PowerUps");
		// The block is filled while inactive and switched on only once its ten points, 10 units
		// apart, are set.
		block.SetActive (false);
		block.transform.position = new Vector3 (0, 0, 1000);
		PowerPlacer placer = block.AddComponent<PowerPlacer> ();
		placer.totalpowerSpawn = new Transform[10];
		for (int i = 0; i < 10; i++) {
			placer.totalpowerSpawn [i] = new GameObject ("PowerSpawn" + i).transform;
			placer.totalpowerSpawn [i].SetParent (block.transform, false);
			placer.totalpowerSpawn [i].localPosition = new Vector3 (0, 0, 10 * i);
		}
		block.SetActive (true);
		PowerUpManager pools = level.powerUps;
		List<GameObject> all = new List<GameObject> ();
		foreach (List<GameObject> pool in new[] { pools.magnetPrefabList, pools.invisiblePrefabList, pools.fireBallPrefabList, pools.bazookaPrefabList, pools.ammoPrefabList })
			all.AddRange (pool);

		// Nothing appears in the first 2 s; by 2.2 s the placement has run.
		Host.Run (2f);
		Assert.DoesNotContain (all, p => p.activeSelf);
		Host.Run (0.2f);

		// 10 points: 50% are candidates, 60% of those (3) get a pickup, and one more is ammo
		List<GameObject> shown = all.FindAll (p => p.activeSelf);
		Assert.Equal (4, shown.Count);
		Assert.Single (pools.ammoPrefabList, p => p.activeSelf);
		List<Transform> used = new List<Transform> (placer.totalpowerSpawn).FindAll (t => shown.Exists (p => p.transform.position == t.position));
		Assert.Equal (4, used.Count);
		// Each used point has been moved to x = -3.6, 0 or 3.6 after rounding.
		Assert.All (used, t => Assert.Contains (System.Math.Round (t.position.x, 1), new[] { -3.6, 0, 3.6 }));
		Assert.True (level.ui.playerHealthBarLowImage.activeSelf);
		Assert.Empty (Host.Errors);
	}
}
