// Stand-in for NGUI's Localization (NGUI cannot be had here): the scene's language assets and the current
// language's name; instance is the one in the scene (null when there is none).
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

	/// <summary>The current language's name.</summary>
	public string currentLanguage { get; set; }

	void Awake()
	{
		mInstance = this;
	}
}
