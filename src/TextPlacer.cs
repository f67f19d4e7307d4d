/*
 * Picks the device language's dictionary from the shared Singleton's localizationMainDict and
 * stores it in currentDeviceLanguageDict, which every TextPlacer overwrites in Start. It then
 * looks up the entry keyed by textValue. That entry must hold string values under "Name" and
 * "Size".
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

// Applies the localized text and its maximum size for the device language
public class TextPlacer : MonoBehaviour {

	public Text textholder;
	public string textValue;
	private string language;

	private Singleton gameManager = Singleton.GetInstance();

	void Start () 
	{
		// Compares the name of Unity's SystemLanguage value. Dictionary keys do not always match
		// it (all three Chinese names read "China"), and any unlisted language falls back to English.
		language = Application.systemLanguage.ToString();

		if(language == "English")
		{
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["English"];
		}
		else if(language == "Chinese" || language == "ChineseSimplified" || language == "ChineseTraditional")
		{   
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["China"];
		}
		else if(language == "French")
		{ 
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["French"];
		}
		else if(language == "Italian")
		{ 
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["Italy"];
		}
		else if(language == "Japanese")
		{ 
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["Japan"];
		}
		else if(language == "Russian")
		{ 
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["Russia"];
		}
		else if (language == "Spanish")
		{ 
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["Spain"];
		}
		else if(language == "Arabic")
		{ 
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["Arabic"];
		}

		else
		{
			gameManager.currentDeviceLanguageDict = (IDictionary)gameManager.localizationMainDict["English"];
		}

		// A textValue missing from the language dictionary leaves currentValue null, and reading
		// it below throws.
		IDictionary currentValue = (IDictionary)gameManager.currentDeviceLanguageDict[textValue];

		string text = (string)currentValue["Name"];
		string size = (string)currentValue["Size"];

		// Turns each two-character backslash-n sequence in the stored text into a real line break.
		textholder.text = text.Replace("\\n", Environment.NewLine);
		// int.Parse throws if the stored size is not a plain integer.
		textholder.resizeTextMaxSize = int.Parse(size);
	}
}
