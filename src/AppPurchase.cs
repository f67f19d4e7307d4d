using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Downloads a bought image pack from the game's server and stores it under the persistent data
/// path as ImagePack1.png / ImagePack2.png.
/// </summary>
public class AppPurchase : MonoBehaviour
{
	Singleton gameManager { get { return Singleton.GetInstance (); } }

	public void DownloadImage1 ()
	{
		StartCoroutine (DownloadImagePack (1));
	}

	public void DownloadImage2 ()
	{
		StartCoroutine (DownloadImagePack (2));
	}

	IEnumerator DownloadImagePack (int packNumber)
	{
		WWW www = new WWW (gameManager.serverBaseURL + "action=image_pack&pack=" + packNumber + "&app_key=" + System.Uri.EscapeDataString (gameManager.serverApplicationKey));
		yield return www;

		if (www.error != null) {
			Debug.Log ("Image pack " + packNumber + " download failed: " + www.error);
			yield break;
		}
		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllBytes (Application.persistentDataPath + "/ImagePack" + packNumber + ".png", www.bytes);
	}
}
