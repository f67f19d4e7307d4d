using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled shot from BulletManager. Once the shooter activates it, it flies along its forward
/// axis at speed, checks the path it covers each frame with a raycast (and takes trigger hits),
/// and damages what it reaches: the thief, the runner or an Amazon animal. It goes back to the
/// pool (inactive) after a hit or after lifeTime seconds.
/// </summary>
public class Bullet : MonoBehaviour
{
	public BulletManager.BulletType bulletType;
	public float speed = 80f;
	public float lifeTime = 3f;

	/// <summary>Set by BulletManager on the copies it pools; the prefab itself never flies.</summary>
	[HideInInspector]
	public bool isPooled;
	/// <summary>Who fired it, worked out when it is activated: the thief's rounds hit only the
	/// runner, the runner's only the thief and animals.</summary>
	[HideInInspector]
	public bool isThiefBullet;
	/// <summary>The runner's first magnum round after the power shot button carries its damage.</summary>
	[HideInInspector]
	public bool isPowerShot;

	ThiefController shooterThief;
	bool hasHit;

	void OnEnable ()
	{
		if (!isPooled) {
			return;
		}
		hasHit = false;
		isThiefBullet = false;
		isPowerShot = false;
		shooterThief = null;

		PlayerManager manager = PlayerManager.Instance;
		if (manager != null) {
			shooterThief = manager.currentThiefObjRef;
			// Only the thief fires magnum rounds besides the runner. Its round starts at its gun,
			// the runner's five units ahead of the runner, so the nearer of the two fired it.
			if (bulletType == BulletManager.BulletType.Magnum && IsNearerToThief (manager)) {
				isThiefBullet = true;
			}
			if (!isThiefBullet) {
				manager.totalNoOfShots++;
				if (bulletType == BulletManager.BulletType.Magnum && manager.PowerShotIsEnable) {
					isPowerShot = true;
					manager.PowerShotIsEnable = false;
				}
			}
		}
		StartCoroutine ("ReturnAfterLifeTime");
	}

	bool IsNearerToThief (PlayerManager manager)
	{
		ThiefController thief = manager.currentThiefObjRef;
		if (thief == null || !thief.gameObject.activeInHierarchy) {
			return false;
		}
		if (manager.playerControllerObjRef == null) {
			return true;
		}
		float toThief = Vector3.Distance (transform.position, thief.transform.position);
		float toRunner = Vector3.Distance (transform.position, manager.playerControllerObjRef.transform.position);
		return toThief < toRunner;
	}

	void Update ()
	{
		if (!isPooled || hasHit) {
			return;
		}
		float step = speed * Time.deltaTime;
		if (step <= 0f) {
			return;
		}
		Vector3 direction = transform.forward;
		Vector3 origin = transform.position;
		float remaining = step;
		RaycastHit hit;
		// Colliders the bullet does not act on are passed through: the cast goes on behind them.
		for (int i = 0; i < 8 && remaining > 0f && Physics.Raycast (origin, direction, out hit, remaining); i++) {
			if (HitTarget (hit.collider)) {
				return;
			}
			float advance = hit.distance + 0.01f;
			origin += direction * advance;
			remaining -= advance;
		}
		transform.position += direction * step;
	}

	void OnTriggerEnter (Collider other)
	{
		if (isPooled) {
			HitTarget (other);
		}
	}

	/// <summary>
	/// Applies the hit if the collider belongs to a target this bullet can hurt; returns whether
	/// the bullet was used up.
	/// </summary>
	bool HitTarget (Collider other)
	{
		if (hasHit || other == null || !gameObject.activeInHierarchy) {
			return false;
		}
		CharacterMainClass character = FindInParents<CharacterMainClass> (other.transform);
		if (character != null) {
			ThiefController thief = character as ThiefController;
			if (thief != null) {
				if (isThiefBullet) {
					return false;
				}
				HitThief (thief);
				return true;
			}
			if (character.characterType != CharacterMainClass.CharacterType.Player || !isThiefBullet) {
				return false;
			}
			// An invisible or already dead runner cannot be hit.
			PlayerControllerMove runner = character as PlayerControllerMove;
			if ((runner != null && runner.isInvisibleMode) || PlayerManager.Instance.isDead) {
				return false;
			}
			HitRunner (character);
			return true;
		}
		VehicleMovement animal = FindInParents<VehicleMovement> (other.transform);
		if (animal != null && !isThiefBullet && animal.gameObject.tag == "AZ_Animals" && !animal.animalDied) {
			ReturnToPool ();
			animal.isAnimalDead ();
			return true;
		}
		return false;
	}

	void HitThief (ThiefController thief)
	{
		ReturnToPool ();
		int damage = GetDamage ();
		PlayerManager.Instance.noOfRightHits++;

		// Effects start before the damage, since a killing hit deactivates the thief.
		thief.bulletHitPartical.SetActive (true);
		if (bulletType != BulletManager.BulletType.Magnum) {
			thief.firePartical.SetActive (true);
		}
		thief.StartCoroutine ("DisableParticals");

		thief.UpdateHealth (damage);
		GameplayUIManager.Instance.ThiefBulletHitIndication ();

		if (FeedbackManager.Instance != null) {
			FeedbackManager.Instance.FeedbackText ("-" + damage, (int)FeedbackManager.textType.damageType);
			string effect = null;
			if (bulletType == BulletManager.BulletType.FireBall) {
				effect = "FIREBALL";
			} else if (bulletType == BulletManager.BulletType.Bazooka) {
				effect = "BAZOOKA";
			} else if (isPowerShot) {
				effect = "POWERSHOT";
			}
			if (effect != null) {
				FeedbackManager.Instance.FeedbackText (effect, (int)FeedbackManager.textType.effectType);
			}
		}

		// Every plain magnum hit charges the power bar by one of its ShotsRequired.
		if (bulletType == BulletManager.BulletType.Magnum && !isPowerShot) {
			GameplayUIManager.Instance.PowerShot (1f, false);
		}
	}

	void HitRunner (CharacterMainClass runner)
	{
		ReturnToPool ();
		ThiefController thief = shooterThief != null ? shooterThief : PlayerManager.Instance.currentThiefObjRef;
		if (SoundManeger.Instance != null) {
			SoundManeger.Instance.playerSoundManager.PlaySound ("takingDamageSound");
		}
		runner.UpdateHealth (thief.attackPower);
	}

	/// <summary>
	/// Damage of the upgrade level behind this kind of shot: Pistol for magnum rounds (PowerShot
	/// for a power shot), FireMode for the fireball and RocketLauncher for the bazooka.
	/// </summary>
	int GetDamage ()
	{
		PowerUpManager.PowerUpType type = PowerUpManager.PowerUpType.Pistol;
		if (bulletType == BulletManager.BulletType.FireBall) {
			type = PowerUpManager.PowerUpType.FireBall;
		} else if (bulletType == BulletManager.BulletType.Bazooka) {
			type = PowerUpManager.PowerUpType.Bazooka;
		} else if (isPowerShot) {
			type = PowerUpManager.PowerUpType.PowerShot;
		}
		return PowerUpManager.Instance.GetDamageValue (type);
	}

	IEnumerator ReturnAfterLifeTime ()
	{
		yield return new WaitForSeconds (lifeTime);
		ReturnToPool ();
	}

	void ReturnToPool ()
	{
		hasHit = true;
		StopCoroutine ("ReturnAfterLifeTime");
		gameObject.SetActive (false);
	}

	static T FindInParents<T> (Transform t) where T : Component
	{
		while (t != null) {
			T found = t.GetComponent<T> ();
			if (found != null) {
				return found;
			}
			t = t.parent;
		}
		return null;
	}
}
