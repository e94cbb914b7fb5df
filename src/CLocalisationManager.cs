/*
 * Builds one tag-to-text table per language from the "AllText" XML data, then serves lookups from
 * the selected language or from a named one. Initialise must run first, and ActiveLanguage must be
 * set before GetText, because mpCurrentLanguage starts null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public static class CLocalisationManager
{
	public enum ETextType
	{
		EAllText,
		ETutorialText
	}
	
	private static Dictionary<string, Dictionary<string, string>> mpLocalisedTexts;
	private static Dictionary<string, string> mpCurrentLanguage;
	
	/// <summary>
	/// The getter finds the current table by reference among the languages and returns " " when
	/// none is selected. The setter logs and keeps the previous language when the name is unknown.
	/// </summary>
	public static string ActiveLanguage {
		get { 
			foreach (KeyValuePair<string, Dictionary<string, string>> e in mpLocalisedTexts) {
				if (e.Value == mpCurrentLanguage) {
					return e.Key;
				}
			}
			
			return " ";
		}
		set {
			if (mpLocalisedTexts.ContainsKey(value)) {
				foreach (KeyValuePair<string, Dictionary<string, string>> e in mpLocalisedTexts) {
					if (e.Key.Equals(value)) {
						mpCurrentLanguage = e.Value;
					}
				}
			} else {
				Debug.Log("Could not find Language");
			}
		}
	}
	
	public static void Initialise()
	{
		mpLocalisedTexts = new Dictionary<string, Dictionary<string, string>>();
		
		Language[] pLanguages = CXMLManager.LoadLocalisationText("AllText", "XML/");
		// The two arrays are paired by position: text j of entry i belongs to tag j of language i,
		// so both loads must list languages and tags in the same order.
		LanguageText[] pLanguageTexts = CXMLManager.LoadLocalisationLanguageText("AllText", "XML/");
		
		//now take the data and stick it into our array text
		for(int i = 0; i < pLanguages.GetLength(0); i++) {
			//fill in the dictionary
			Dictionary<string, string> pTextDictionary = new Dictionary<string, string>();
			for(int j = 0; j < pLanguages[i].tags.GetLength(0); j++) {
				// When a tag repeats, the first text is kept and the tag name is logged.
				if(pTextDictionary.ContainsKey(pLanguages[i].tags[j].tagName))
					Debug.Log("Tag = " + pLanguages[i].tags[j].tagName);
				else
					pTextDictionary.Add(pLanguages[i].tags[j].tagName, pLanguageTexts[i].text[j]);
			}
			
			// A repeated language name makes Dictionary.Add throw.
			mpLocalisedTexts.Add(pLanguages[i].languageName, pTextDictionary);
		}
	}
	
	public static string GetText(string tagName, ETextType eTextType = ETextType.EAllText)
	{
		//do I have the right language
		if (eTextType == ETextType.EAllText && mpCurrentLanguage.ContainsKey(tagName)) {
			return mpCurrentLanguage[tagName];
		}
		
		return "Cannot find Localication Text from Tag: " + tagName;
	}
	
	public static string GetTextFromLanguage(string languageName, string tagName)
	{
		//do I have the right language
		if (mpLocalisedTexts.ContainsKey(languageName) && mpLocalisedTexts[languageName].ContainsKey(tagName)) {
			return mpLocalisedTexts[languageName][tagName];
		}
		
		return "Cannot find Localication Text from Tag: " + tagName + "  Language: " + languageName;
	}
}
