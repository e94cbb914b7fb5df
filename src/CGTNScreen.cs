/*
 * Shows a timed splash screen with the title music, then opens the main menu after
 * mfDisplayDuration seconds, or earlier on any key once mbAllowSkip is set and mfLockedDuration
 * seconds have passed since the screen was enabled.
 */
using UnityEngine;
using System.Collections;

public class CGTNScreen : CGameScreen
{
	public float mfLockedDuration;
	private float mfDeltaCounter;
    public bool mbAllowSkip = true;
    public float mfDisplayDuration = 6f;
	
    public override void Initialise()
    {
        CSoundManager.PlayMusic("Music_Title", true);
    }

    public void OnEnable()
    {
        mfDeltaCounter = 0.0f;
        StartCoroutine("TriggerGTNScreen");
    }

	// Update is called once per frame
	void Update()
    {
		mfDeltaCounter += Time.deltaTime;
        // Both this check and the coroutine can switch to the main menu: this one on a skip, the
        // coroutine when its wait ends.
        if (Input.anyKeyDown && mbAllowSkip && mfDeltaCounter >= mfLockedDuration)
        {
            CUIManager.SetActiveScreen("MainMenu", 0.5f, 1f, false, false);
        }
	}
	
	IEnumerator TriggerGTNScreen()
	{
		yield return new WaitForSeconds(mfDisplayDuration);
        CUIManager.SetActiveScreen("MainMenu", 0.5f, 1f, false, false);
    }
}
