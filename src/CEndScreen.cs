using UnityEngine;

/// <summary>
/// The "EndGame" screen: shows how the game ended and the final score, and takes the player back
/// to the menu.
/// </summary>
public class CEndScreen : CGameScreen
{
	private UILabel mpEndText;
	private UILabel mpScore;

	/// <summary>
	/// Called when screen is created.
	/// </summary>
	public override void Initialise()
	{
		Transform pContents = transform.FindChild("GUILayer").FindChild("Anchor - Center");
		mpEndText = pContents.FindChild("Text_EndGame").GetComponent<UILabel>();
		mpScore = pContents.FindChild("Text_Score").GetComponent<UILabel>();
	}

	/// <summary>
	/// Called when screen enabled.
	/// </summary>
	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}

	/// <summary>
	/// Shows the localised text of the end type and the score, with the win or lose music.
	/// </summary>
	/// <param name="endType">The end type, an EndGame_* text key.</param>
	/// <param name="score">The final score.</param>
	public void SetEndText(string endType, int score)
	{
		mpEndText.text = CLocalisationManager.GetText(endType, CLocalisationManager.ETextType.EAllText);
		mpScore.text = score.ToString();
		CSoundManager.PlayMusic(endType == "EndGame_Win" ? "Music_Win" : "Music_Lose");
	}

	/// <summary>
	/// Called when particular button is pressed.
	/// </summary>
	public override void OnButtonPress()
	{
		Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;

		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity) && pHit.collider.gameObject.name == "Button_Continue")
		{
			CSceneManager.EnterMenuScene(true);
		}
	}
}
