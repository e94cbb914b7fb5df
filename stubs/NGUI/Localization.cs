// Stand-in for NGUI's Localization (NGUI cannot be had here): the scene's language assets and the current
// language's name (the first asset's until one is chosen); instance is the one in the scene (null when there is
// none).
using UnityEngine;

/// <summary>The scene's languages.</summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>The Localization in the scene, or null.</summary>
	public static Localization instance
	{
		get { return mInstance; }
	}

	/// <summary>One text asset a language, named after it.</summary>
	public TextAsset[] languages;

	string mLanguage;

	/// <summary>The current language's name: the chosen one, else the first language's.</summary>
	public string currentLanguage
	{
		get { return mLanguage ?? (languages != null && languages.Length > 0 && languages[0] != null ? languages[0].name : null); }
		set { mLanguage = value; }
	}

	void Awake()
	{
		mInstance = this;
	}
}
