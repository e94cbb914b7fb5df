/*
 * On Awake, sets full texture resolution and no anti-aliasing, and logs a start event. It then
 * initialises localisation (English), stats, achievements, sound, game and scene managers in that
 * order, loads settings, and enters the menu scene.
 */
using UnityEngine;

public class SceneSelector : MonoBehaviour {

    void Awake() {
		QualitySettings.masterTextureLimit	= 0;
		QualitySettings.antiAliasing	    = 0;
		
        FlurryAnalytics.Instance().LogEvent("GameStarted");
		
		CLocalisationManager.Initialise();
		CLocalisationManager.ActiveLanguage	= "English";
        CStatsManager.Initialise();
        CAchievementManager.Initialise<AchievementInfo>();

        CSoundManager.Initialise();
        CGameManager.Initialise();

        CGameManager.LoadSettings();
        CSceneManager.Initialise();

        CSceneManager.EnterMenuScene(false);
    }

}
