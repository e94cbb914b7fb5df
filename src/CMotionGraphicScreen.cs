/*
 * Plays a motion comic as a sequence of named animation clips, starting at "Scene 01", on the
 * comic transform and the sound manager together. Update shows the Next button only once the
 * current clip has stopped, and OnButtonPress either advances to the next clip or, from "Scene 05"
 * or via Skip, enters the game scene.
 */
using System;
using UnityEngine;

/// <summary>
/// Concrete implementation of Motion Comic screen.
/// </summary>
public class CMotionGraphicScreen : CGameScreen
{
    private Camera mpCamera;
    private Transform mpMotionComic;
    private Transform mpSoundManager;
    private int mnNextScene = 1;
    private String mpCurrentScene;
    private GameObject mpNextButton;
    private GameObject mpSkipButton;
    /// <summary>
    /// Called when screen is created.
    /// </summary>
    public override void Initialise()
    {
    }
    
	/// <summary>
	/// Called when CMotionGraphicScreen Exists
	/// </summary>
	private void Awake()
	{
		// Awake runs before OnEnable, so the UI manager is set up for this scene before the
		// cameras and buttons are looked up.
		CUIManager.Initialise(EScene.S_MotionGraphic);
	}
	
    /// <summary>
    /// Called when screen enabled.
    /// </summary>
    private void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        // Objects are found by name and path on every enable; a missing object makes these chained
        // lookups throw.
        mpCamera = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").GetComponent<Camera>();
        mpMotionComic = GameObject.Find("Camera").transform.FindChild("Motion Graphic");
        mpNextButton = transform.FindChild("ScreenLayer").FindChild("Anchor - BottomRight").FindChild("Button_NextScene").gameObject;
        mpSkipButton = transform.FindChild("ScreenLayer").FindChild("Anchor - BottomLeft").FindChild("Button_SkipComic").gameObject;
        // Each enable resets the tracked name to the first scene, but mnNextScene keeps its value.
        mpCurrentScene = "Scene 01";
        mpSoundManager = GameObject.Find("SoundManager").transform;
    }

    /// <summary>
    /// Called when particular button is pressed.
    /// </summary>
    public override void OnButtonPress()
    {
        Ray pRay = mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit = new RaycastHit();
        if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
        {
            switch (pHit.collider.gameObject.name)
            {
                case "Button_SkipComic":
                    CSceneManager.EnterGameScene();
                    break;
                case "Button_NextScene":
                    if (mpCurrentScene != "Scene 05")
                    {
                    ChangeScene();
                    }
                    else
                    {
                        CSceneManager.EnterGameScene();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void Update()
    {
        // Checked every frame: while the current clip plays the Next button is hidden; once it
        // stops the button appears, and on the last scene it is relabelled Continue and Skip is
        // hidden.
        if (!mpMotionComic.animation.IsPlaying(mpCurrentScene))
            {

            if (mpCurrentScene == "Scene 05")
            {
                mpNextButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Continue";
                mpSkipButton.SetActive(false);
            }
                mpNextButton.SetActive(true);
            }
        else
        {
            mpNextButton.SetActive(false);
        }
    }

    private void ChangeScene()
    {
        // Advances only when the current clip has finished; the clip name is built from the
        // counter, so counter 2 gives "Scene 02", and the same name is played on the sound manager
        // to keep audio in step.
        if (!mpMotionComic.animation.IsPlaying(mpCurrentScene))
        {
            mnNextScene++;
            mpMotionComic.animation.Play("Scene 0" + mnNextScene);
            mpSoundManager.animation.Play("Scene 0" + mnNextScene);
             mpCurrentScene = ("Scene 0" + mnNextScene);
        }
        else
        {
            Debug.Log("Scene is Still Playing");
        }
    }
}
