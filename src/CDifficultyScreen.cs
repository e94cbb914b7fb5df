/*
 * Difficulty selection screen. Initialise fills three labels with localised difficulty names. A
 * raycast click on Easy, Medium or Hard sets CGameManager's difficulty, creates the game and
 * enters the comic scene, while Cancel returns to the main menu.
 */
using UnityEngine;

public class CDifficultyScreen : CGameScreen 
{
	public CDifficultyScreen()
	{
		
	}
	
	
	#region Initialisation and Setup
	
	public override void Initialise()
	{
		Transform pContentsTransform = transform.FindChild("GUILayer").FindChild("Anchor - Center");
		
		pContentsTransform.FindChild("Text_Easy").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Difficulty_Easy", CLocalisationManager.ETextType.EAllText);
		pContentsTransform.FindChild("Text_Medium").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Difficulty_Medium", CLocalisationManager.ETextType.EAllText);
		pContentsTransform.FindChild("Text_Hard").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Difficulty_Hard", CLocalisationManager.ETextType.EAllText);
	}
	
	#endregion
	
	
	#region Enable/Disable Volume
	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}
	#endregion
	
	
	
	/// <summary>
	/// Empty per-frame hook; the screen does its work in Initialise and on button presses.
	/// </summary>
	public void Update()
	{
		
	}
	
	#region Button Press Functions
	public override void OnButtonPress()
	{
		Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;
		
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity))
		{
			switch (pHit.collider.gameObject.name)
			{
				case "Button_Easy":
					Debug.Log("New Game - Easy");
					// The difficulty is assigned before CreateGame and the scene change, in the
					// same order for all three buttons.
					CGameManager.meGameDifficulty = EGameDifficulty.GD_Easy;
					CGameManager.CreateGame();
					CSceneManager.EnterComicScene();
					break;

				case "Button_Medium":
					Debug.Log("New Game - Medium");
					CGameManager.meGameDifficulty = EGameDifficulty.GD_Medium;
					CGameManager.CreateGame();
					CSceneManager.EnterComicScene();
					break;

				case "Button_Hard":
					Debug.Log("New Game - Hard");
					// The Hard button maps to GD_Classic; no separately named hard value is used.
					CGameManager.meGameDifficulty = EGameDifficulty.GD_Classic;
					CGameManager.CreateGame();
					CSceneManager.EnterComicScene();
					break;

				case "Button_Cancel":
					CUIManager.SetActiveScreen("MainMenu", 0.5f, 0.5f, false, false);
				break;

			}
		}
	}
	#endregion
}
