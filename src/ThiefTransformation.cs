/*
 * Waits 1.2 seconds after enabling, then sets the skinned mesh to the entry chosen by
 * ThiefController.thiefTypeNumber and the MainThief material's texture to the entry for
 * currentThiefNumber minus one. Every renderer that shares the material shows the new texture.
 */
using UnityEngine;
using System.Collections;

public class ThiefTransformation : MonoBehaviour {
	public Mesh[] allThiefsMeshes;
	public Material MainThief;

	public Texture2D[] TexturesThief ;
	public int thiefNo;

	void OnEnable()
	{
		StartCoroutine (ChangeMesh());
	}
	IEnumerator ChangeMesh()
	{
		yield return new WaitForSeconds(1.2f);
		thiefNo =  PlayerManager.Instance.currentThiefNumber - 1;
		gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = allThiefsMeshes [ThiefController.thiefTypeNumber];
		MainThief.mainTexture = TexturesThief [thiefNo];
	}

}
