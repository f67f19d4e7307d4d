using UnityEngine;
using Xunit;

/// <summary>The fire button, the shot events of the runner's and the thief's shoot clips, the bullets.</summary>
public class ShootingTests : World
{
	const float Frame = 1f / 30f;

	/// <summary>
	/// The GC level with the thief running ahead. Scene wiring LevelScene leaves out: the runner's
	/// reload image starts empty, the reloading text starts hidden, the reload has a clip.
	/// </summary>
	static Level Load ()
	{
		Level l = LevelScene.Load ("GCGamePlay", 1.2f, 1, b => {
			b.runner.bulletFireValue.fillAmount = 0f;
			b.ui.reloadingText.SetActive (false);
		});
		SoundManeger.Instance.bulletSoundManager.reloadSound = new AudioClip ("reload");
		return l;
	}

	/// <summary>A tap on the fire button and the shoot clip's event.</summary>
	static void Fire (Level l)
	{
		l.ui.FireButtonClick ();
		l.runner.SendMessage ("MagnumFireMode");
	}

	[Fact]
	public void AMagnumShotHitsTheThiefAheadForThePistolDamage ()
	{
		Level l = Load ();
		Assert.Equal (150f, l.thief.health);

		Fire (l);
		Assert.Equal ("5", l.ui.bulletsText.text);
		Assert.True (Host.RunUntil (() => l.thief.health < 150, 2f, Frame));
		Host.Run (0.4f, Frame);

		Assert.Equal (140f, l.thief.health);
		Assert.Equal (1 - 0.067f, l.ui.thiefHealthBar.fillAmount, 4);
		Assert.True (l.ui.thiefHealthLowIndication.activeSelf);
		Assert.Contains (l.feedback.damageTextList, t => t.gameObject.activeSelf && t.text == "-10");
		Assert.Equal (1f, l.ui.powerBar.value);
		Assert.Equal (1, l.manager.noOfRightHits);
		Assert.Equal (1, l.manager.totalNoOfShots);
		l.lose.gameObject.SetActive (true);
		Assert.Equal ("100%", l.lose.accuracyText.text);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AnEmptyClipRefillsAfterTheReloadTimeAndTheReloadSoundComesOnTheFirstEmptyTapOnly ()
	{
		Level l = Load ();
		AudioSource bulletAudio = SoundManeger.Instance.bulletSoundManager.audio;
		for (int i = 0; i < 6; i++)
			l.ui.FireButtonClick ();
		Assert.Equal ("0", l.ui.bulletsText.text);
		Assert.False (l.ui.reloadingText.activeSelf);

		l.ui.FireButtonClick ();
		l.ui.FireButtonClick ();
		Assert.True (l.ui.reloadingText.activeSelf);
		Assert.Single (bulletAudio.played, c => c.name == "reload");

		// ReloadTime level 0: 4 s
		Host.Run (3.8f, 0.1f);
		Assert.Equal ("0", l.ui.bulletsText.text);
		Assert.True (l.ui.reloadBar.fillAmount > 0.9f);
		Host.Run (0.3f, 0.1f);
		Assert.Equal ("6", l.ui.bulletsText.text);
		Assert.False (l.ui.reloadingText.activeSelf);
		Assert.Equal (0f, l.ui.reloadBar.fillAmount);
		l.ui.FireButtonClick ();
		Assert.Equal ("5", l.ui.bulletsText.text);

		// the second empty clip waits for a whole reload too
		for (int i = 0; i < 5; i++)
			l.ui.FireButtonClick ();
		Host.Run (1f, 0.1f);
		Assert.Equal ("0", l.ui.bulletsText.text);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AFullPowerBarArmsThePowerShotWhichSlowsTimeAndDealsThePowerShotDamage ()
	{
		Level l = Load ();
		l.ui.powerBar.value = 9;   // nine hits so far; ShotsRequired at level 0 is 10
		Fire (l);
		Assert.True (Host.RunUntil (() => l.thief.health < 150, 2f, Frame));
		Assert.Equal (10f, l.ui.powerBar.value);
		Assert.True (l.ui.powerShotImage.activeSelf);

		l.ui.FireButtonClick ();
		Assert.Equal (0.25f, Time.timeScale);
		Assert.True (l.camera.GetComponent<MotionBlur> ().enabled);
		Assert.False (l.ui.powerShotImage.activeSelf);
		Assert.Equal ("5", l.ui.bulletsText.text);
		l.runner.SendMessage ("MagnumFireMode");
		Assert.True (Host.RunUntil (() => l.thief.health < 140, 5f, Frame));

		Assert.Equal (90f, l.thief.health);   // PowerShot level 0: 50
		Assert.Contains (l.feedback.effectTextList, t => t.gameObject.activeSelf && t.text == "POWERSHOT");
		Assert.True (l.feedback.powerShotEffect.activeSelf);
		Assert.Equal (0f, l.ui.powerBar.value);
		Host.Run (2f, Frame);   // 0.5 s of the slowed clock
		Assert.Equal (1f, Time.timeScale);
		Assert.False (l.camera.GetComponent<MotionBlur> ().enabled);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheThiefDiesOnceDroppingItsBigCoinAndOfferingTheCheckpoint ()
	{
		Level l = Load ();
		l.thief.health = 10;
		Fire (l);
		Assert.True (Host.RunUntil (() => !l.thief.gameObject.activeSelf, 2f, Frame));

		Assert.Equal (2, l.manager.currentThiefNumber);
		Assert.Equal (7, PlayerManager.thiefNumberfromPlist);
		CoinContoller bigCoin = Assert.Single (l.coins.bigCoinPrefabList, c => c.gameObject.activeSelf);
		Assert.Equal (22, bigCoin.coinValue);   // CoinsWhen Dead of thief 6
		Assert.True (l.pause.showSaveCheckPointButton);
		Assert.True (l.lose.showSavePointButton);
		Assert.False (l.win.gameObject.activeSelf);

		// a second hit landing after the kill counts nothing more
		l.thief.UpdateHealth (10);
		Assert.Equal (2, l.manager.currentThiefNumber);
		Assert.Equal (7, PlayerManager.thiefNumberfromPlist);
		Assert.Single (l.coins.bigCoinPrefabList, c => c.gameObject.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheThiefsShotTakesItsAttackPowerFromTheRunnerWhoDiesAtZero ()
	{
		Level l = Load ();
		l.thief.SendMessage ("ShootAtRonnie");
		Assert.True (Host.RunUntil (() => l.runner.health < 100, 2f, Frame));
		Assert.Equal (93f, l.runner.health);   // AttackPower of thief 6
		Assert.Equal (0.93f, l.ui._playerHealthBar, 4);
		Assert.Equal (0, l.manager.totalNoOfShots);
		Assert.False (l.manager.isDead);

		l.runner.health = 7;
		l.thief.SendMessage ("ShootAtRonnie");
		Assert.True (Host.RunUntil (() => l.manager.isDead, 2f, Frame));
		Assert.Equal (CharacterMainClass.CharacterState.BackDie, l.runner.currentState);
		Assert.Empty (Host.Errors);
	}
}
