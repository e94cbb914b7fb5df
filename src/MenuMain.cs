using UnityEngine;

/// <summary>
/// This is the menu scene entry point. It shares the per-frame CGameManager.Update call with the
/// game scene.
/// </summary>
public class MenuMain : MonoBehaviour {

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		CUIManager.Initialise(EScene.S_Menu);		
		// Unused assets are unloaded when the menu is entered, which frees memory held by the
		// scene that was left.
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		CGameManager.Update();
	}
}
