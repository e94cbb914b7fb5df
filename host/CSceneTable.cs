/*
 * The host's scene table: for each scene name the game loads, the objects that the scene file
 * would hold and that no code makes. Everything else a scene holds is made by the engine
 * stand-in on first look-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each scene's entry objects, as the absent scene files would hold them.
/// </summary>
public static class CSceneTable
{
	/// <summary>
	/// Puts every scene that the game loads by name into the table.
	/// </summary>
	public static void Fill(Dictionary<string, Action> pScenes)
	{
		pScenes["Menu_Standard"] = MenuScene;
		pScenes["Menu_Mobile"] = MenuScene;
		pScenes["MotionComic"] = ComicScene;
		pScenes["MotionComic Low Performance"] = ComicLowScene;
		pScenes["Game_Standard"] = GameScene;
		pScenes["Game_MobileWidescreen"] = GameScene;
		pScenes["Game"] = GameScene;
	}

	/// <summary>
	/// Makes the UI root with the NGUI camera that every scene holds on "UI Root (2D)/2D Camera".
	/// </summary>
	private static Transform UIRoot()
	{
		Transform pRoot = GameObject.Find("UI Root (2D)").transform;
		pRoot.FindChild("2D Camera").gameObject.AddComponent<UICamera>();
		return pRoot;
	}

	/// <summary>
	/// Menu scene: its entry object.
	/// </summary>
	private static void MenuScene()
	{
		UIRoot();
		new GameObject("MenuMain").AddComponent<MenuMain>();
	}

	/// <summary>
	/// Comic scene: the sound events object first, as the comic screen looks it up when enabled.
	/// </summary>
	private static void ComicScene()
	{
		UIRoot();
		new GameObject("SoundManager").AddComponent<CMotionComicSoundEvents>();
		new GameObject("MotionComic").AddComponent<CMotionGraphicScreen>();
	}

	/// <summary>
	/// Low performance comic scene: its entry object.
	/// </summary>
	private static void ComicLowScene()
	{
		UIRoot();
		new GameObject("MotionComic").AddComponent<MotionComic>();
	}

	/// <summary>
	/// Game scene: the house card and the six dice rollers, then the entry object.
	/// </summary>
	private static void GameScene()
	{
		// The scene leaves the card's art reference empty: the card sets it when it loads its art.
		UIRoot().FindChild("Card_House_Parent").gameObject.AddComponent<HouseCard>().mpCardPrefab = null;
		Transform pDice = new GameObject("Object_DiceRoll").transform;
		for (int i = 1; i <= 6; i++)
			pDice.FindChild("Dice_Roller_" + i).gameObject.AddComponent<DiceRoller>();
		new GameObject("GameMain").AddComponent<GameMain>();
	}
}
