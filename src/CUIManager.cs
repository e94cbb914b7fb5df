using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each scene's screens and overlays and switches between them. Every screen and overlay is
/// an object under "UI Root (2D)/2D Camera", named by its CUIManager name and carrying its screen
/// component. One screen is active at a time; overlays show above it.
/// </summary>
public static class CUIManager
{
	/// <summary>
	/// The camera of the 2D UI; screens ray-cast from it to find the pressed button.
	/// </summary>
	public static Camera mpCamera;

	private static Dictionary<string, GameObject> mlScreens = new Dictionary<string, GameObject>();
	private static Dictionary<string, GameObject> mlOverlays = new Dictionary<string, GameObject>();
	private static Transform mpRoot;
	private static GameObject mpActiveScreen;
	private static List<string> mlActiveOverlays = new List<string>();

	/// <summary>
	/// Makes the scene's screens and overlays, initialises each, then shows the scene's first screen.
	/// </summary>
	/// <param name="scene">The scene being entered.</param>
	public static void Initialise(EScene scene)
	{
		mlScreens.Clear();
		mlOverlays.Clear();
		mlActiveOverlays.Clear();
		mpActiveScreen = null;
		mpRoot = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera");
		mpCamera = mpRoot.GetComponent<Camera>();

		switch (scene)
		{
			case EScene.S_Menu:
				AddScreen<CGTNScreen>("GTN");
				AddScreen<CMainMenuScreen>("MainMenu");
				AddScreen<CDifficultyScreen>("Difficulty");
				AddScreen<COptionsScreen>("Options");
				AddScreen<CAboutScreen>("About");
				AddScreen<CCreditsScreen>("Credits");
				AddScreen<CHelpScreen>("Help");
				AddScreen<CAchievementScreen>("Achievement");
				AddScreen<CLoadScreen>("LoadScreen");
				AddScreen<CLoadingScreen>("LoadScene");
				AddOverlay<CConfirmOverlay>("Confirm");
				InitialiseAll();
				SetActiveScreen("GTN");
				break;

			case EScene.S_Game:
				AddScreen<CGameScreen>("Game");
				AddScreen<CPauseScreen>("Pause");
				AddScreen<COptionsScreen>("Options");
				AddScreen<CHelpScreen>("Help");
				AddScreen<CLoadScreen>("LoadScreen");
				AddScreen<CLoadingScreen>("LoadScene");
				AddScreen<CEquipmentScreen>("Equipment");
				AddScreen<CEquipmentSelectionScreen>("EquipmentSelection");
				AddScreen<CCardSelectScreen>("CardSelect");
				AddScreen<CEndScreen>("EndGame");
				AddOverlay<CMessageBoxOverlay>("MessageBox");
				AddOverlay<CUIScreen>("UIScreen");
				AddOverlay<CConfirmOverlay>("Confirm");
				AddOverlay<CAcceptOverlay>("Accept");
				AddOverlay<CCharacterCreationOverlay>("CharacterCreation");
				InitialiseAll();
				SetActiveScreen("Game");
				ShowOverlay("UIScreen");
				break;

			case EScene.S_MotionGraphic:
				AddScreen<CLoadingScreen>("LoadScene");
				InitialiseAll();
				break;
		}
	}

	/// <summary>
	/// Leaves the current screen and enters the named one. The fade values only tune the drawing,
	/// so the switch happens at once.
	/// </summary>
	/// <param name="name">The screen's name.</param>
	/// <param name="fadeOut">Fade-out time of the current screen.</param>
	/// <param name="fadeIn">Fade-in time of the new screen.</param>
	/// <param name="bFadeOverlays">Whether the overlays fade with the screen.</param>
	/// <param name="bUnscaledFade">Whether the fade runs while the game is paused.</param>
	public static void SetActiveScreen(string name, float fadeOut = 0.0f, float fadeIn = 0.0f, bool bFadeOverlays = false, bool bUnscaledFade = false)
	{
		if (mpActiveScreen != null)
		{
			mpActiveScreen.GetComponent<CGameScreen>().OnExit();
			mpActiveScreen.SetActive(false);
		}
		mpActiveScreen = mlScreens[name];
		mpActiveScreen.SetActive(true);
		mpActiveScreen.GetComponent<CGameScreen>().OnEntry();
	}

	/// <summary>
	/// Shows the named overlay above the screen.
	/// </summary>
	/// <param name="name">The overlay's name.</param>
	/// <param name="fadeTime">Fade-in time; it only tunes the drawing.</param>
	public static void ShowOverlay(string name, float fadeTime = 0.0f)
	{
		GameObject pOverlay = mlOverlays[name];
		mlActiveOverlays.Remove(name);
		mlActiveOverlays.Add(name);
		pOverlay.SetActive(true);
		pOverlay.GetComponent<CGameScreen>().OnEntry();
	}

	/// <summary>
	/// Hides the named overlay.
	/// </summary>
	/// <param name="name">The overlay's name.</param>
	/// <param name="fadeTime">Fade-out time; it only tunes the drawing.</param>
	public static void HideOverlay(string name, float fadeTime = 0.0f)
	{
		if (mlActiveOverlays.Remove(name))
		{
			GameObject pOverlay = mlOverlays[name];
			pOverlay.GetComponent<CGameScreen>().OnExit();
			pOverlay.SetActive(false);
		}
	}

	/// <summary>
	/// Hides every shown overlay.
	/// </summary>
	public static void HideAllOverlays()
	{
		foreach (string name in mlActiveOverlays.ToArray())
		{
			HideOverlay(name);
		}
	}

	/// <summary>
	/// Returns the named screen's object, or null when the scene has none of that name.
	/// </summary>
	public static GameObject GetScreen(string name)
	{
		GameObject pScreen;
		mlScreens.TryGetValue(name, out pScreen);
		return pScreen;
	}

	/// <summary>
	/// Returns the named overlay's object, or null when the scene has none of that name.
	/// </summary>
	public static GameObject GetOverlay(string name)
	{
		GameObject pOverlay;
		mlOverlays.TryGetValue(name, out pOverlay);
		return pOverlay;
	}

	/// <summary>
	/// The name of the active screen, or null when none is.
	/// </summary>
	public static string ActiveScreen
	{
		get { return mpActiveScreen == null ? null : mpActiveScreen.name; }
	}

	/// <summary>
	/// The names of the shown overlays, in the order they were shown.
	/// </summary>
	public static List<string> ActiveOverlays
	{
		get { return mlActiveOverlays; }
	}

	private static void AddScreen<T>(string name) where T : CGameScreen
	{
		mlScreens[name] = MakeObject<T>(name);
	}

	private static void AddOverlay<T>(string name) where T : CGameScreen
	{
		mlOverlays[name] = MakeObject<T>(name);
	}

	private static GameObject MakeObject<T>(string name) where T : CGameScreen
	{
		GameObject pObject = new GameObject(name);
		pObject.transform.parent = mpRoot;
		pObject.SetActive(false);
		pObject.AddComponent<T>();
		return pObject;
	}

	private static void InitialiseAll()
	{
		foreach (GameObject pScreen in mlScreens.Values)
		{
			pScreen.GetComponent<CGameScreen>().Initialise();
		}
		foreach (GameObject pOverlay in mlOverlays.Values)
		{
			pOverlay.GetComponent<CGameScreen>().Initialise();
		}
	}
}
