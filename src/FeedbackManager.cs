/*
 * Shows floating feedback text from three pools of Text objects (damage, coin and effect), chosen
 * by the textType number. A Text counts as free while it is inactive in the hierarchy.
 * FeedbackText fills and activates the first free one. For effect text it also runs a timed effect
 * object chosen by the text itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FeedbackManager : MonoBehaviour
{
	public List<Text> damageTextList;
	public List<Text> coinTextList;
	public List<Text> effectTextList;
	public GameObject explosionEffect;
	public GameObject fireEffect;
	public GameObject powerShotEffect;
	public ParticleSystem buttonParticleEffects;

	 public enum textType
	{
		damageType = 1,
		coinType = 2,
		effectType = 3
	}


	public static FeedbackManager Instance;
	void Awake ()
	 {
		Instance = this;
	}

	public Text GetFeedbackText( int type )
	{
		
		if (type == (int)textType.damageType)
		{
			foreach	(Text text in damageTextList)
			{
				if (!text.gameObject.activeInHierarchy)
				{
					return text;
				}
			}
		}
		
		if (type == (int)textType.coinType)
		{
			foreach	(Text text in coinTextList)
			{
				if (!text.gameObject.activeInHierarchy)
				{
		
					return text;
				}
			}
		}

		if (type == (int)textType.effectType)
		{
			foreach	(Text text in effectTextList)
			{
				if (!text.gameObject.activeInHierarchy)
				{
					
					return text;
				}
			}
		}

		
		// Returns null for a number other than 1 to 3, or when every Text in that pool is active;
		// no text is then shown.
		return null;
	}
	
	public void FeedbackText( string _text, int _type )
	{

		Text effectText = GetFeedbackText(_type);
		
		if ( effectText )
		{
			effectText.text = _text;
			effectText.gameObject.SetActive(true);
		}

		// The effect still runs when no effect Text was free.
		if (_type == (int)textType.effectType)
		{
			StartCoroutine(ShowParticales(_text));
		}
	}


	public void ParticalesActivation(bool _switch){
		
	}

	IEnumerator ShowParticales(string powerType){

		// Matching is exact and case-sensitive, so any other string starts no effect.
		if (powerType == "BAZOOKA")
		{
			explosionEffect.SetActive(true);
			yield return new WaitForSeconds(2f);
			explosionEffect.SetActive(false);

		}
		
		if (powerType == "FIREBALL")
		{
			Vector3 initialPos = fireEffect.transform.localPosition;
			fireEffect.SetActive(true);
			iTween.MoveBy(
				fireEffect,iTween.Hash("x",2000f,"easeType","linear","time",2f)
				);
			// The fire effect slides 2000 units along x over two seconds. After three seconds it
			// goes back to its starting local position for the next shot.
			yield return new WaitForSeconds(3f);
			fireEffect.transform.localPosition = initialPos;
			fireEffect.SetActive(false);
		}

		if (powerType == "POWERSHOT")
		{
			powerShotEffect.SetActive(true);
			yield return new WaitForSeconds(2f);
			powerShotEffect.SetActive(false);

		}

	}

	
}
