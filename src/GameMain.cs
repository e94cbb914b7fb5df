using UnityEngine;

/// <summary>
/// This is the game scene entry point. Awake performs one-time setup before any Start runs, and
/// Update drives the game manager every frame.
/// </summary>
public class GameMain : MonoBehaviour {

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// The frame rate is capped at 60. Other scenes do not set it, so the value set here stays
		// in force after this scene loads.
		Application.targetFrameRate = 60;

		// The UI manager must be initialised for the game scene before ShowOverlay is called on
		// it.
		CUIManager.Initialise(EScene.S_Game);
		CUIManager.ShowOverlay("MessageBox", 0.5f);		

		// Stored volumes are re-applied on scene load so that audio sources created in this scene
		// use the saved settings.
		CSoundManager.SetVolumeMusicAll(CSoundManager.MusicVolume);
		CSoundManager.SetVolumeSFXAll(CSoundManager.SFXVolume);

		FacebookAndroid.init (false);
		// The Facebook session is logged out straight after init, so each game scene starts with
		// no signed-in session.
		FacebookAndroid.logout ();

		TwitterAndroid.init ("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// Game initialisation happens in Start, so it runs after every Awake in the scene,
		// including the UI setup above.
		CGameManager.InitialiseGame();	
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		CGameManager.Update();
	}
}
