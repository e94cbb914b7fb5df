/*
 * Applies the stored music and effect volumes, then loads the Game scene once the attached
 * animation stops playing.
 */
using UnityEngine;

public class MotionComic : MonoBehaviour {
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		CSoundManager.SetVolumeMusicAll(CSoundManager.MusicVolume);
		CSoundManager.SetVolumeSFXAll(CSoundManager.SFXVolume);
	}
	
	void Update () {
		if(!animation.isPlaying)
		{
			Application.LoadLevel("Game");			
		}
	}
}
