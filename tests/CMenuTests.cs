/*
 * Drives the menu scene through host commands, from boot to quit. Covers the splash timer, the
 * main menu's save-dependent buttons, options that persist across a restart, the achievements
 * list, the About pages and the two-step quit. Where settings must persist, the test quits and
 * boots again with prefs kept, and then reads the saved values back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene's jobs, run from the start command: the splash, the main menu, options,
/// achievements, about and exit.
/// </summary>
public class CMenuTests
{
	/// <summary>
	/// These are path prefixes for the main menu's left column and for the confirm dialog, which
	/// both the game's quit and the app's quit use.
	/// </summary>
	private const string Left = "MainMenu/GUILayer/Anchor - Left/";
	private const string Overwrite = "Confirm/GUILayer/Anchor - Center/Overwrite/";

	[Fact]
	public void SplashShowsForSixSecondsWithTitleMusicThenMainMenu()
	{
		CSession.Boot();

		// Still on the splash at 5.8 s and on the MainMenu by 6.1 s: the switch happens within
		// that window.
		Assert.Contains("screen: GTN", CSession.Do("wait 5.8", "show"));
		Assert.True(CSoundManager.IsMusicPlaying("Music_Title"));
		Assert.Contains("screen: MainMenu", CSession.Do("wait 0.3", "show"));
	}

	[Fact]
	public void KeyOnSplashStopsItsTimer()
	{
		CSession.Boot();

		// Had the splash's six-second timer outlived it, it would pull Options back to MainMenu.
		string sShown = CSession.Do("key Space", "click MainMenu/Button_Options", "wait 6", "show");
		// Six seconds later, Options is still showing, which proves the splash's timer was
		// stopped.
		Assert.Contains("screen: Options", sShown);
	}

	[Fact]
	public void LeavingAGameShowsSplashAgainWithTitleMusic()
	{
		CSession.Boot();
		CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/Button_Easy",
			"click MotionComic/ScreenLayer/Anchor - BottomLeft/Button_SkipComic", "wait 1");
		Assert.NotNull(CGameManager.mpGame);

		// Pause, then Quit, then Yes on the confirm dialog drops the running game and returns to
		// the splash. The splash then hands over to the MainMenu after its usual six seconds.
		string sShown = CSession.Do("click UIScreen/Button_Pause", "click Pause/Button_Quit", "click " + Overwrite + "Button_Yes", "show");
		Assert.Contains("screen: GTN", sShown);
		Assert.Null(CGameManager.mpGame);
		Assert.True(CSoundManager.IsMusicPlaying("Music_Title"));
		Assert.Contains("screen: MainMenu", CSession.Do("wait 6", "show"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ContinueAndLoadFollowTheLatestSave(bool bSaved)
	{
		CSession.Boot();
		// A latest save of -1 stands for no save. mbLoadGame is cleared first so the final check
		// shows that the disabled buttons did not set it.
		CGameManager.mnLatestSave = bSaved ? 1 : -1;
		CGameManager.mbLoadGame = false;
		CSession.Do("key Space");

		foreach (string sButton in new[] { "Button_Continue", "Button_Load" })
		{
			Transform pButton = CUIManager.GetScreen("MainMenu").transform.FindChild("GUILayer/Anchor - Left/" + sButton);
			Assert.Equal(bSaved, pButton.GetComponent<UIButton>().isEnabled);
			// The alpha tweens on the frame and the text run only while the button is disabled.
			// The text child's name is derived from the button's: Button_Load becomes Text_Load.
			Assert.Equal(!bSaved, pButton.FindChild("Frame_Button").GetComponent<TweenAlpha>().enabled);
			Assert.Equal(!bSaved, pButton.FindChild(sButton.Replace("Button_", "Text_")).GetComponent<TweenAlpha>().enabled);
		}
		if (!bSaved)
		{
			string sShown = CSession.Do("click " + Left + "Button_Continue", "click " + Left + "Button_Load", "show");
			Assert.Contains("screen: MainMenu", sShown);
			Assert.False(CGameManager.mbLoadGame);
		}
	}

	[Fact]
	public void OptionsSetVolumesAndFlagsAndKeepThemAfterARestart()
	{
		CSession.Boot();
		// A second visit must not stack the click handlers: each click flips its flag once.
		CSession.Do("key Space", "click MainMenu/Button_Options", "click Options/mpBack", "click MainMenu/Button_Options",
			"add Options/mpBack UIButtonSound", "slide Options/mpMusicSlider 0.4", "slide Options/mpSFXSlider 0.25",
			"click Options/mpDiceEnabledButton", "click Options/mpTutorialReplayButton", "click Options/mpNewEquipmentButton");

		Assert.Equal(0.4f, CSoundManager.MusicVolume);
		Assert.Equal(0.25f, CSoundManager.SFXVolume);
		// Every audio source must follow the sliders. Sources named with "music_" take the music
		// volume of 0.4, and all others take the SFX volume of 0.25.
		foreach (AudioSource pSource in (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
		{
			Assert.Equal(pSource.gameObject.name.StartsWith("music_") ? 0.4f : 0.25f, pSource.volume);
		}
		// The button sound was added before the SFX slider moved, so it must follow later volume
		// changes too.
		Assert.Equal(0.25f, CUIManager.GetScreen("Options").transform.FindChild("mpBack").GetComponent<UIButtonSound>().volume);
		Assert.False(CGameManager.mbDiceEnabled || CGameManager.mbReplayTutorial || CGameManager.mbNewEquipment);
		string sShown = CSession.Do("show");
		Assert.Contains("label Options/mpMusicText: 40", sShown);
		Assert.Contains("label Options/mpSFXText: 25", sShown);
		Assert.Contains("label Options/mpDiceOffText", sShown);
		Assert.DoesNotContain("label Options/mpDiceOnText", sShown);

		Assert.Contains("screen: MainMenu", CSession.Do("click Options/mpBack", "show"));
		// Leaving Options writes the settings to prefs. The fallback defaults passed here differ
		// from the expected values, so a missing key would fail the check.
		Assert.Equal(0, PlayerPrefs.GetInt("Game_Setting_Tutorial", 1));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Game_Volume_Music", 1f));

		// Quit writes the prefs file, and booting with bKeepPrefs reads it back, so the Options
		// screen shows the restored values.
		CSession.Do("quit");
		CSession.Boot(bKeepPrefs: true);
		sShown = CSession.Do("key Space", "click MainMenu/Button_Options", "show");
		Assert.Contains("label Options/mpMusicText: 40", sShown);
		Assert.Contains("label Options/mpSFXText: 25", sShown);
		Assert.Contains("label Options/mpEquipmentOffText", sShown);
		COptionsScreen pOptions = CUIManager.GetScreen("Options").GetComponent<COptionsScreen>();
		Assert.Equal(0.4f, pOptions.mpMusicSlider.sliderValue);
		Assert.False(pOptions.mpDiceEnabledButton.isChecked || pOptions.mpTutorialReplayButton.isChecked || pOptions.mpNewEquipmentButton.isChecked);
	}

	[Fact]
	public void AchievementsListEachAchievementAndTheBestScores()
	{
		CSession.Boot();
		// Storing the first requirement's value under that key marks the first achievement as
		// complete for the row check below.
		PlayerPrefs.SetInt("Achi_" + CStatsManager.Achievements[0].Name + "_0", CStatsManager.Achievements[0].Requirements[0].Value);
		PlayerPrefs.SetInt("EasyScore", 12);
		PlayerPrefs.SetInt("MedScore", 34);
		PlayerPrefs.SetInt("HardScore", 56);
		CSession.Do("quit");
		CSession.Boot(bKeepPrefs: true);

		string sShown = CSession.Do("key Space", "click MainMenu/Button_Achievements", "show");
		Assert.Contains("screen: Achievement", sShown);
		// Each score label holds its localised text with %score replaced by the stored score.
		Assert.Contains("label Achievement/mpEasyScore: " + CLocalisationManager.GetText("AchievementMatrix_ScoreResultEasy").Replace("%score", "12"), sShown);
		Assert.Contains("label Achievement/mpMediumScore: " + CLocalisationManager.GetText("AchievementMatrix_ScoreResultMedium").Replace("%score", "34"), sShown);
		Assert.Contains("label Achievement/mpHardScore: " + CLocalisationManager.GetText("AchievementMatrix_ScoreResultHard").Replace("%score", "56"), sShown);
		Transform pRows = CUIManager.GetScreen("Achievement").transform.FindChild("GUILayer/Anchor - Center/Achievement01Locator");
		int i = 0;
		// Rows are expected in the same order as CStatsManager.Achievements. Only row 0 shows the
		// complete image, and the row count must equal the number of achievements.
		foreach (Transform pRow in pRows)
		{
			Achievement pAchievement = CStatsManager.Achievements[i];
			Assert.Equal(CLocalisationManager.GetText(pAchievement.Name), pRow.FindChild("Text_Achievement_Title").GetComponent<UILabel>().text);
			Assert.Equal(CLocalisationManager.GetText(pAchievement.Description), pRow.FindChild("Text_Achievement_Description").GetComponent<UILabel>().text);
			Assert.Equal(i++ == 0 ? pAchievement.ImageComplete : pAchievement.Image, pRow.FindChild("Image_Achievement").GetComponent<UISprite>().spriteName);
		}
		Assert.Equal(CStatsManager.Achievements.Length, i);

		Assert.Contains("screen: MainMenu", CSession.Do("click Achievement/Button_Back", "show"));
	}

	[Fact]
	public void AboutOpensPagesCreditsAndHelpAndEachBackReturns()
	{
		CSession.Boot();
		string sShown = CSession.Do("key Space", "click MainMenu/Button_About", "click About/Button_Twitter", "click About/Button_Facebook",
			"click About/Button_Credits", "show");
		// The two link buttons only log an OpenURL call and leave the About screen showing.
		Assert.Contains("OpenURL http://twitter.com/aurochdigital", sShown);
		Assert.Contains("OpenURL https://www.facebook.com/IxrevioDigital", sShown);
		Assert.Contains("screen: Credits", sShown);
		string sCredits = "";
		// The first credits label joins keys 2 to 5, each followed by a literal backslash-n
		// sequence rather than a line break, so four texts give four " \n " separators.
		for (int i = 2; i <= 5; i++)
		{
			sCredits += CLocalisationManager.GetText("Credits_GW_" + i) + " \\n ";
		}
		Assert.Contains("Credits_Contents/Text_Credits_1: " + sCredits + "\n", sShown);
		Assert.Contains("Credits_Contents/Text_Title_3: " + CLocalisationManager.GetText("Credits_OriginalGame_1") + "\n", sShown);
		Assert.Contains("Text_Credits_2: " + CLocalisationManager.GetText("Credits_Ixrevio_2"), sShown);
		Assert.Contains(CLocalisationManager.GetText("Credits_OriginalGame_14") + " \\n \n", sShown);

		sShown = CSession.Do("click Credits/Button_Back", "show", "click About/Button_Help", "show");
		Assert.Contains("screen: About", sShown);
		// The help screen shows six pages, each with its own localised text.
		for (int i = 1; i <= 6; i++)
		{
			Assert.Contains("Page_" + i + "/Help_Text_" + i + ": " + CLocalisationManager.GetText("Help_Text_" + i) + "\n", sShown);
		}
		Assert.Contains("screen: About", CSession.Do("click Help/Button_Back", "show"));
		Assert.Contains("screen: MainMenu", CSession.Do("click About/Button_Back", "show"));
	}

	[Fact]
	public void QuitAsksFirstThenNoStaysAndYesEndsWithPrefsWritten()
	{
		CSession.Boot();
		string sQuit = "click MainMenu/GUILayer/Anchor - TopRight/Button_Quit";
		string sShown = CSession.Do("key Space", sQuit, "show");
		Assert.Contains("overlays: Confirm", sShown);
		Assert.Contains("label " + Overwrite + "Text_Overwrite: " + CLocalisationManager.GetText("Quit_WarningApp"), sShown);

		sShown = CSession.Do("click " + Overwrite + "Button_No", "show");
		// Clicking No closes the confirm overlay and leaves the overlay list empty. Carriage
		// returns are stripped so the check also holds with Windows line endings.
		Assert.Contains("screen: MainMenu\noverlays: \n", sShown.Replace("\r", ""));
		Assert.False(Engine.QuitRequested);

		string sPrefs = Environment.GetEnvironmentVariable("GAME_PREFS");
		// The prefs file named by GAME_PREFS must not exist until Yes is clicked. The final quit
		// is what writes it.
		Assert.False(File.Exists(sPrefs));
		CSession.Do(sQuit, "click " + Overwrite + "Button_Yes");
		Assert.True(Engine.QuitRequested);
		Assert.True(File.Exists(sPrefs));
	}
}
