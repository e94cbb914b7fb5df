/*
 * Each test boots a new session, places one or more components on named objects through the host's
 * text commands, and then reads their state back through Unity's scene lookups and the Engine
 * helper. Commands run in the order given, so a "wait" must come before any check that depends on
 * a component having run or a timer having passed. The private Active helper tells whether an
 * object is active by searching the list Unity returns.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The components that a scene places, placed and run through the host's add, set, send, key,
/// gui, click and select commands.
/// </summary>
public class CComponentTests
{
	[Fact]
	public void LanguageSelectionListsTheLanguagesAndSwitchesTheCurrentOne()
	{
		CSession.Boot();
		// The popup list takes its items from the languages set on the Localization component. The
		// 0.1-second wait lets a frame pass before the items and the default selection are read.
		CSession.Do("add Languages Localization", "set Languages Localization languages English,Deutsch",
			"add Languages/List LanguageSelection", "wait 0.1");
		UIPopupList pList = Engine.GetExisting<UIPopupList>(GameObject.Find("Languages").transform.FindChild("List").gameObject);

		Assert.Equal(new[] { "English", "Deutsch" }, pList.items);
		Assert.Equal("English", pList.selection);
		// Selecting an item on the list is enough to change the current language of the shared
		// Localization instance.
		CSession.Do("select Languages/List Deutsch");
		Assert.Equal("Deutsch", Localization.instance.currentLanguage);
	}

	[Fact]
	public void ResolutionSwitchPointsEveryAtlasAndFontAtItsHDArt()
	{
		CSession.Boot();
		string sRun = CSession.Do("add Art ResolutionSwitchController");

		Assert.Contains("HD Textures", sRun);
		ResolutionSwitchController pSwitch = Engine.GetExisting<ResolutionSwitchController>(GameObject.Find("Art"));
		// The loop assumes that every public field is a bool, a UIAtlas or a UIFont. Any other
		// type would fail the cast to UIFont in the replacement step.
		foreach (FieldInfo pField in typeof(ResolutionSwitchController).GetFields())
		{
			object pReference = pField.GetValue(pSwitch);
			if (pReference is bool)
			{
				continue;
			}
			// Atlases and fonts each keep their own replacement reference, so the cast picks which
			// property to read.
			MonoBehaviour pReplacement = pReference is UIAtlas ? ((UIAtlas)pReference).replacement : ((UIFont)pReference).replacement;
			Assert.True(pReplacement != null && pReplacement.name.EndsWith("_HD"), pField.Name);
		}
	}

	[Fact]
	public void DisabledButtonTintsGreyAndTakesNoClick()
	{
		CSession.Boot();
		const string sContinue = "MainMenu/GUILayer/Anchor - Left/Button_Continue";
		// Space leaves the splash, then the MainMenu's disabled Continue button is clicked. The
		// assertions that follow check that the click changed nothing: the active screen is still
		// MainMenu.
		CSession.Do("add \"" + sContinue + "\" UISprite", "key Space", "wait 0.2", "click \"" + sContinue + "\"");
		GameObject pButton = CUIManager.GetScreen("MainMenu").transform.FindChild("GUILayer/Anchor - Left/Button_Continue").gameObject;

		Assert.False(pButton.GetComponent<UIButton>().isEnabled);
		Assert.False(pButton.GetComponent<Collider>().enabled);
		Assert.Equal(Color.grey, pButton.GetComponent<UISprite>().color);
		Assert.Equal("MainMenu", CUIManager.ActiveScreen);
	}

	[Fact]
	public void ClickAndBoundKeySetTheTargetsActiveState()
	{
		CSession.Boot();
		// With state false, the click makes the child "target" inactive. Transform.FindChild still
		// finds inactive children, so the next line can get hold of it.
		CSession.Do("add Toggle UIButtonActivate", "set Toggle UIButtonActivate state false", "click Toggle");
		GameObject pTarget = GameObject.Find("Toggle").transform.FindChild("target").gameObject;
		Assert.False(Active(pTarget));

		// A key binding added to the same object presses the button in the same way as a click.
		// Changing the state to true makes Return turn the target back on.
		CSession.Do("add Toggle UIButtonKeyBinding", "set Toggle UIButtonKeyBinding keyCode Return",
			"set Toggle UIButtonActivate state true", "key Return");
		Assert.True(Active(pTarget));
	}

	[Fact]
	public void ViewportFitsItsCameraBetweenTheCorners()
	{
		CSession.Boot();
		CSession.Do("add View UIViewport", "add View/Tiles UITiledSprite");
		Transform pView = GameObject.Find("View").transform;
		// If the screen is 1024 by 768, these corners give the expected rect: 256/1024 = 0.25 from
		// the left, 192/768 = 0.25 from the bottom, (768 - 256)/1024 = 0.5 wide and (576 -
		// 192)/768 = 0.5 high.
		pView.FindChild("topLeft").position = new Vector3(256f, 576f, 0f);
		pView.FindChild("bottomRight").position = new Vector3(768f, 192f, 0f);
		CSession.Do("wait 0.1");

		Camera pCamera = pView.GetComponent<Camera>();
		Assert.True(new Rect(0.25f, 0.25f, 0.5f, 0.5f) == pCamera.rect);
		Assert.Equal(0.5f, pCamera.orthographicSize);
		Assert.Equal(UISprite.Type.Tiled, Engine.GetExisting<UITiledSprite>(pView.FindChild("Tiles").gameObject).type);
	}

	[Fact]
	public void AnimationSpeedsAreSetAtStart()
	{
		CSession.Boot();
		CSession.Do("add Fast AnimSpeed", "add Slow AnimationSpeed", "set Slow AnimationSpeed animationSpeed 0.5");
		// The AnimationState objects are read before the wait, so the checks below see the speeds
		// written at start. Nothing in this test sets Fast's speed, so its 1.75 comes from
		// AnimSpeed itself.
		AnimationState pFast = GameObject.Find("Fast").animation["Run"];
		AnimationState pSlow = GameObject.Find("Slow").animation["Walk"];
		CSession.Do("wait 0.1");

		Assert.Equal(1.75f, pFast.speed);
		Assert.Equal(0.5f, pSlow.speed);
	}

	[Fact]
	public void EffectsDestroyThemselvesAndTellTheGameManager()
	{
		CSession.Boot();
		CGameManager.CreateGame();
		GameObject pFlash = GameObject.Find("Flash");
		pFlash.transform.FindChild("Flash_Ani").animation.Play();
		// The two 0.03-second waits bracket the end of the clip. The flash still exists after the
		// first wait and is destroyed after the second, and only then is mbAnimationEnded set.
		CSession.Do("add Flash/Flash_Ani AnimationDestroy", "wait 0.03");
		// A Unity object converts to false once it has been destroyed, so the same reference can
		// be tested before and after.
		Assert.True(pFlash && !CGameManager.mpGame.mbAnimationEnded, "still playing");
		CSession.Do("wait 0.03");
		Assert.False(pFlash);
		Assert.True(CGameManager.mpGame.mbAnimationEnded);

		// The flag is cleared so that the particle check proves its own notice rather than the
		// flash's.
		CGameManager.mpGame.mbAnimationEnded = false;
		// With destroyTime 1, the sparks still exist at 0.5 s and are gone by 1.1 s.
		CSession.Do("add Sparks ParticleDestroy", "set Sparks ParticleDestroy destroyTime 1", "wait 0.5");
		GameObject pSparks = GameObject.Find("Sparks");
		Assert.True(pSparks && !CGameManager.mpGame.mbAnimationEnded, "before destroyTime");
		CSession.Do("wait 0.6");
		Assert.False(pSparks);
		Assert.True(CGameManager.mpGame.mbAnimationEnded);
	}

	[Fact]
	public void EffectSoundsWaitTheirDelayAndTakeTheSFXVolume()
	{
		CSession.Boot();
		// The effect sound is added with a one-second delay. The SFX slider is moved to 0.4 before
		// the VolumeSetter is added, so Radio picks up the volume that is already set.
		CSession.Do("add Options/Alarm ParticleAudio", "set Options/Alarm ParticleAudio mnPlayDelay 1",
			"key Space", "click MainMenu/Button_Options", "slide Options/mpSFXSlider 0.4", "add Options/Radio VolumeSetter", "wait 0.5");
		Transform pOptions = CUIManager.GetScreen("Options").transform;

		// At 0.5 s the source counts as playing while it is still inside its one-second delay. By
		// 1.1 s it has stopped.
		Assert.True(pOptions.FindChild("Alarm").GetComponent<AudioSource>().isPlaying, "waiting its delay");
		CSession.Do("wait 0.6");
		Assert.False(pOptions.FindChild("Alarm").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.4f, pOptions.FindChild("Radio").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void ComicSoundEventsPlayEffectsAndCrossFadeTheMusic()
	{
		CSession.Boot();
		CSession.Do("key Space", "click MainMenu/Button_Options", "slide Options/mpSFXSlider 0.4", "slide Options/mpMusicSlider 0.6",
			"click Options/mpBack", "click MainMenu/Button_NewGame", "click Difficulty/Button_Easy", "wait 0.5",
			"send SoundManager audioComic01Door");
		Assert.Equal(0.4f, GameObject.Find("SoundManager").GetComponent<AudioSource>().volume);

		CSession.Do("send SoundManager audioMusicCWInGame01", "wait 0.5");
		// The music slider is at 0.6. Half a second into the fade, the new track must be between
		// 0.2 and 0.3.
		AudioSource pFirst = GameObject.Find("Sound Fade CW_In_Game_01").GetComponent<AudioSource>();
		Assert.True(pFirst.isPlaying && pFirst.volume > 0.2f && pFirst.volume < 0.3f, "fading in: " + pFirst.volume);
		// Sending the second track begins the crossfade. After 0.6 s the first track must be
		// fading below 0.4, and 1.5 s later it is destroyed while the second track reaches 0.6
		// (checked to three decimal places).
		CSession.Do("wait 1", "send SoundManager audioCW_In_Game_02", "wait 0.6");
		AudioSource pSecond = GameObject.Find("Sound Fade CW_In_Game_02").GetComponent<AudioSource>();
		Assert.True(pFirst && pFirst.volume < 0.4f, "fading out");
		CSession.Do("wait 1.5");
		Assert.False(pFirst);
		Assert.Equal(0.6f, pSecond.volume, 3);
	}

	[Fact]
	public void ParticleTesterMakesTheNamedEffectsAndSwitchesSets()
	{
		CSession.Boot();
		CSession.Do("add Tester ParticleTester", "gui FX_Acid", "gui FX_Clock");
		// FX_Acid is placed at the scene root, while FX_Clock is parented under the 2D camera and
		// plays its child animation.
		Assert.True(GameObject.Find("FX_Acid(Clone)").transform.parent == null);
		Assert.True(GameObject.Find("FX_Clock(Clone)").transform.parent == GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera"));
		Assert.True(GameObject.Find("FX_Clock(Clone)").transform.FindChild("FX_Clock_Ani").animation.isPlaying);

		// After the set is switched, FX_Venom is not created, but OptimizedEffect2 is created
		// exactly once.
		CSession.Do("gui \"Switch Effects\"", "gui FX_Venom", "gui OptimizedEffect2");
		Assert.Empty(Engine.Roots().FindAll(o => o.name == "FX_Venom(Clone)"));
		Assert.Single(Engine.Roots().FindAll(o => o.name == "OptimizedEffect2(Clone)"));
	}

	[Fact]
	public void ScenesSetTheFrameRateAndStartThePlugIns()
	{
		Assert.Contains("FlurryAnalytics.LogEvent(GameStarted)", CSession.Boot());
		// Only one analytics listener survives: the second object is removed. The menu scene sets
		// the frame rate to 30.
		string sRun = CSession.Do("add Analytics FlurryAnalyticsListener", "add Analytics2 FlurryAnalyticsListener", "add Scene SceneController", "wait 0.1");
		GameObject pAnalytics = GameObject.Find("Analytics");
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Contains("FlurryAnalytics.Instance()", sRun);
		Assert.Empty(Engine.Roots().FindAll(o => o.name == "Analytics2"));

		sRun = CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/Button_Easy", "wait 0.5",
			"click \"MotionComic/ScreenLayer/Anchor - BottomLeft/Button_SkipComic\"", "wait 0.5");
		// Entering the game scene starts the social plug-ins in this order and raises the frame
		// rate to 60. The first analytics object carries over into the new scene.
		Assert.Contains("FacebookAndroid.init(false)\nFacebookAndroid.logout()\nTwitterAndroid.init(", sRun.Replace("\r", ""));
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(pAnalytics, "kept across scenes");
	}

	[Theory]
	[InlineData("Accept", "GUILayer/Anchor - Center/Button_OK")]
	[InlineData("CharacterCreation", "GUILayer/Anchor - Center/Button_Next")]
	public void ShownOverlayHidesOnItsButton(string sOverlay, string sButton)
	{
		CSession.Boot();
		CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/Button_Easy", "wait 0.5",
			"click \"MotionComic/ScreenLayer/Anchor - BottomLeft/Button_SkipComic\"", "wait 0.5");
		CUIManager.ShowOverlay(sOverlay);
		Assert.Contains(sOverlay, CUIManager.ActiveOverlays);

		CSession.Do("click \"" + sOverlay + "/" + sButton + "\"");
		Assert.DoesNotContain(sOverlay, CUIManager.ActiveOverlays);
		Assert.Equal("Game", CUIManager.ActiveScreen);
	}

	/// <summary>
	/// Whether the object is active: Unity finds components on active objects only.
	/// </summary>
	private static bool Active(GameObject pObject)
	{
		// The transform is looked up in the list of live transforms, and IndexOf returns -1 when
		// the object is inactive.
		return Array.IndexOf(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), pObject.transform) >= 0;
	}
}
