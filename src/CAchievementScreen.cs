/*
 * Builds the achievement list once and refreshes the best scores each time the screen is shown.
 * Initialise instantiates one row per achievement from CAchievementManager, stacks the rows under
 * the first locator, and fills each row with localised text and a sprite chosen by completion.
 * OnEnable rewrites the three difficulty score labels from CGameManager, and the back button
 * returns to the main menu.
 */
using System;
using UnityEngine;

using Pathfinding.Serialization.JsonFx;

public class CAchievementScreen : CGameScreen 
{
	private System.Collections.Generic.List<GameObject> mpAchievements;

	private GameObject mpLocator1;
	private GameObject mpLocator2;

	public UILabel mpTitleScore;
	public UILabel mpEasyScore;
	public UILabel mpMediumScore;
	public UILabel mpHardScore;

	public override void Initialise ()
	{
		mpLocator1 = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("Achievement01Locator").gameObject;
		mpLocator2 = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("Achievement02Locator").gameObject;
		
		mpAchievements = new System.Collections.Generic.List<GameObject>();
		
		int nAchievements = CAchievementManager.GetAchievementNum();
		for (int i = 0; i < nAchievements; i++)
		{
			UnityEngine.Object oResource = Resources.Load("Prefabs/Achievements/Achievement") as GameObject;
			GameObject pNewAchievement 	 = Instantiate(oResource) as GameObject;
			
			// Row spacing is the local y gap between the two locator objects. With locator 1 at y
			// 100 and locator 2 at y 40 the spacing is -60, so row 2 sits at y -120 under locator
			// 1.
			float fSpacingY = mpLocator2.transform.localPosition.y - mpLocator1.transform.localPosition.y;

			if (pNewAchievement != null)
			{
				AchievementInfo pAchievementInfo = CAchievementManager.GetAchievement(i);
				
				Vector3 pNewPosition = Vector3.zero;
				pNewPosition.y += i * fSpacingY;
				
				// The row is parented first and then given its local position and scale, so it
				// uses locator 1's space at unit scale.
				pNewAchievement.transform.parent = mpLocator1.transform;
				pNewAchievement.transform.localPosition = pNewPosition;
				pNewAchievement.transform.localScale = Vector3.one;


				pNewAchievement.transform.FindChild("Text_Achievement_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText(pAchievementInfo.mpAchievement.Name, CLocalisationManager.ETextType.EAllText);

				string sDescription = CLocalisationManager.GetText(pAchievementInfo.mpAchievement.Description, CLocalisationManager.ETextType.EAllText);
				pNewAchievement.transform.FindChild("Text_Achievement_Description").GetComponent<UILabel>().text = sDescription;

				UISprite img = pNewAchievement.transform.FindChild("Image_Achievement").GetComponent<UISprite>();
				// Completed achievements show ImageComplete and the others show Image.
				// MarkAsChanged makes NGUI redraw the sprite with the new name.
				if (pAchievementInfo.IsCompleted)
				{
					img.spriteName = pAchievementInfo.mpAchievement.ImageComplete;
				}
				else
				{
					img.spriteName = pAchievementInfo.mpAchievement.Image;
				}

				img.MarkAsChanged();

				mpAchievements.Add(pNewAchievement);
			}
		}
	}

	private void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);

		// Runs every time the screen becomes active, so the scores reflect the latest values. Each
		// localised template has its %score placeholder replaced.
		mpTitleScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreTitle", CLocalisationManager.ETextType.EAllText);

		mpEasyScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreResultEasy", CLocalisationManager.ETextType.EAllText).Replace("%score", CGameManager.mnEasyScore.ToString());
		mpMediumScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreResultMedium", CLocalisationManager.ETextType.EAllText).Replace("%score", CGameManager.mnMediumScore.ToString());
		mpHardScore.text = CLocalisationManager.GetText("AchievementMatrix_ScoreResultHard", CLocalisationManager.ETextType.EAllText).Replace("%score", CGameManager.mnHardScore.ToString());
	}

	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			string buttonName = hit.collider.gameObject.name;
			switch (buttonName)
			{
				case "Button_Back":
					CUIManager.SetActiveScreen("MainMenu", .200f, .200f, false, false);
							break;
				default:
							break;
			}
		}
	}	
}
