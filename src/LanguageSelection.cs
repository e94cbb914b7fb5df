/*
 * Fills a popup list with the names of Localization's language assets and switches the current
 * language when the player picks one. Start fills the list, then registers this object and
 * OnLanguageSelection as the popup's message target.
 */
using UnityEngine;

/// <summary>
/// This script should be placed on a UIPopupList. It will populate it with the Localization's set of languages.
/// Selecting an item from the list will in turn change the Localization's language.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// Localization module is initialized in Start(), so it must come after that (Start -> Awake).
	/// </summary>

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	/// <summary>
	/// Sync up the contents of the popup list with the available languages
	/// </summary>

	void UpdateList ()
	{
		// The list is left unchanged when Localization is missing or has no languages.
		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				// Null entries are skipped, so list positions need not match language indices.
				if (asset != null) mList.items.Add(asset.name);
			}

			// The current language is shown as the initial selection.
			mList.selection = Localization.instance.currentLanguage;
		}
	}

	/// <summary>
	/// Language selection event, fired by the popup list.
	/// </summary>

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
		{
			Localization.instance.currentLanguage = language;
		}
	}
}
