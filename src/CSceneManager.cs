using UnityEngine;

public static class CSceneManager
{
    public static string mMenuScene;
    public static string mComicScene;
    public static string mGameScene;

	public static void Initialise()
	{
#if UNITY_3_5 
        if (Screen.width / Screen.dpi <= 6.0f)
            mMenuScene = "Menu_Mobile";
        else
            mMenuScene = "Menu_Standard";
#else
        mMenuScene = "Menu_Standard";
#endif
        if (Screen.width <= 800 && Screen.height <= 480)
            mComicScene = "MotionComic Low Performance";
        else
            mComicScene = "MotionComic";
        
        
        
#if UNITY_3_5
		if (Camera.mainCamera.aspect >= 1.7 && Screen.width / Screen.dpi <= 6.0f)
			mGameScene = "Game_MobileWidescreen";
        else
        {
            Debug.Log("Aspect = " + Camera.mainCamera.aspect);
            Debug.Log("Screen Size = " + Screen.width / Screen.dpi);
			mGameScene = "Game_Standard";
        }
#else
        mGameScene = "Game_Standard";
#endif
        
        Debug.Log(mMenuScene);
        Debug.Log(mComicScene);
        Debug.Log(mGameScene);
	}

    public static void EnterMenuScene(bool showLoad = false)
    {
        if (!CSoundManager.IsMusicPlaying("Music_Title"))
        {
            CSoundManager.StopMusicAll();
            CSoundManager.PlayMusic("Music_Title", true);
        }

        if (showLoad)
        {
            CUIManager.SetActiveScreen("LoadScene");
        }

        Application.LoadLevel(mMenuScene);
    }

    public static void EnterComicScene()
    {
        CUIManager.SetActiveScreen("LoadScene");
        Application.LoadLevel(mComicScene);
    }

    public static void EnterGameScene()
    {
        CUIManager.SetActiveScreen("LoadScene");
        Application.LoadLevel(mGameScene);
    }
}
