using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the bullets of each kind under bulletHolder; a bullet is free while its GameObject is
/// inactive in the hierarchy. The shooter places and rotates the bullet it gets, then activates it.
/// </summary>
public class BulletManager : MonoBehaviour
{
	public Bullet magnumPrefab;
	public Bullet fireBallPrefab;
	public Bullet bazookaPrefab;

	public Transform bulletHolder;

	// Magnum rounds are shared by the runner and the thief, so that pool is the largest.
	public int magnumPoolSize = 20;
	public int fireBallPoolSize = 3;
	public int bazookaPoolSize = 3;

	[HideInInspector]
	public List<Bullet> magnumList = new List<Bullet> ();
	[HideInInspector]
	public List<Bullet> fireBallList = new List<Bullet> ();
	[HideInInspector]
	public List<Bullet> bazookaList = new List<Bullet> ();

	public enum BulletType
	{
		Magnum,
		FireBall,
		Bazooka
	}

	public static BulletManager Instance;

	void Awake ()
	{
		Instance = this;
		GenerateBullets (magnumPrefab, magnumList, magnumPoolSize, BulletType.Magnum);
		GenerateBullets (fireBallPrefab, fireBallList, fireBallPoolSize, BulletType.FireBall);
		GenerateBullets (bazookaPrefab, bazookaList, bazookaPoolSize, BulletType.Bazooka);
	}

	void GenerateBullets (Bullet prefab, List<Bullet> toAddList, int totalNumber, BulletType type)
	{
		for (int i = 1; i <= totalNumber; i++) {
			Bullet bullet = (Bullet)Instantiate (prefab);
			bullet.bulletType = type;
			bullet.isPooled = true;
			toAddList.Add (bullet);
			bullet.transform.parent = bulletHolder;
			bullet.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Returns the first inactive bullet of the type, or null when every pooled one is flying.
	/// </summary>
	public GameObject GetBullet (BulletType type)
	{
		List<Bullet> list = magnumList;
		if (type == BulletType.FireBall) {
			list = fireBallList;
		} else if (type == BulletType.Bazooka) {
			list = bazookaList;
		}
		foreach (Bullet bullet in list) {
			if (!bullet.gameObject.activeInHierarchy) {
				return bullet.gameObject;
			}
		}
		return null;
	}
}
