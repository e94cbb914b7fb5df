/*
 * Plays sound effects and music for a cutscene, with one public no-argument method per clip so
 * each can be called on its own. Effects go through this object's AudioSource with PlayOneShot,
 * and the source volume is then set to the effects level. Music tracks go through FadeInClip,
 * which fades out the previous track's AudioFader and builds a new object with its own fader for
 * the next track. lastFader is the only state carried between calls. Start stops all music first,
 * so nothing from earlier keeps playing under the first track.
 */
using UnityEngine;

public class CMotionComicSoundEvents : MonoBehaviour {
	
	/// <summary>
	/// Clips are assigned in the Inspector. A clip left empty is passed unchecked to the method
	/// that plays it.
	/// </summary>
	public AudioClip News_Reader_01;
	public AudioClip News_Reader_02;
	public AudioClip Comic_01_Door;
	public AudioClip Comic_02_Sparks;
	public AudioClip Comic_03_Door;
	public AudioClip Comic_04_Portal;
	public AudioClip Comic_05_Gunfire;
	public AudioClip Comic_06_Blood;
	public AudioClip Comic_07_Portal;
	public AudioClip Comic_08_Clip;
	public AudioClip Comic_09_Reload;
	public AudioClip Comic_10_Fist;
	public AudioClip Comic_11_Chainsaw;
	public AudioClip CW_In_Game_01;
	public AudioClip Comic_Strong_Wind;
	public AudioClip Comic_TV_Off;
	public AudioClip Comic_War_Ambiant;
	public AudioClip Comic_Missile_Fly_By;
	public AudioClip Comic_Explode_With_Metal;
	public AudioClip Comic_Explode_01;
	public AudioClip Comic_Explode_02;
	public AudioClip Comic_Medical_Beeps;
	public AudioClip Comic_Arm_01;
	public AudioClip Comic_Arm_02;
	public AudioClip Comic_High_Tech_Ambiant_01;
	public AudioClip Comic_High_Tech_Ambiant_02;
	public AudioClip Monster;
	public AudioClip Mutant;
	public AudioClip Rats;
	public AudioClip Slime;
	public AudioClip Ghost;
	public AudioClip Comic_Target_01;
	public AudioClip Comic_Darkness_01;
	public AudioClip Comic_Darkness_02;
	public AudioClip Comic_Darkness_03;
	public AudioClip Comic_Beeb;
	public AudioClip Comic_Holster_Shell;
	public AudioClip Comic_Holster_Pistol;
	public AudioClip Comic_Gas;
	public AudioClip Comic_Arm_Grenade;
	public AudioClip Comic_Clock_Join;
	public AudioClip Comic_Heart_Beat;
	public AudioClip CW_In_Game_02;
	public AudioClip CW_In_Game_03;
	public AudioClip CW_In_Game_04;
	
	/// <summary>
	/// Runs once before the first frame, so music already playing when this object appears is
	/// stopped before any track here fades in.
	/// </summary>
	public void Start() {
		CSoundManager.StopMusicAll();
	}
	
	/// <summary>
	/// Fader of the most recent music track, null until the first FadeInClip. Only one fader is
	/// remembered, so a change of track fades out only the newest one.
	/// </summary>
	AudioFader lastFader;
	void FadeInClip(AudioClip clip) {
		// Unity's bool test is false for null or for a destroyed fader. The first track, or one
		// whose fader object is gone, therefore skips the fade-out.
		if (lastFader) {
			// Fade out the last clip
			lastFader.FadeOut();
		}
		
		// Each track gets its own new object named after the clip, so the old track can fade out
		// while the new one fades in. Init hands the clip to the fader before FadeIn starts it.
		GameObject fadeObject = new GameObject();
		fadeObject.name = "Sound Fade " + clip.name;
		lastFader = fadeObject.AddComponent<AudioFader>();
		lastFader.Init(clip);
		lastFader.FadeIn();
		
	}
	 
	/// <summary>
	/// Animation events find these methods by name, so renaming one unhooks any event that calls
	/// it.
	/// </summary>
	public void audioCW_In_Game_04() {
		FadeInClip(CW_In_Game_04);
		// The fade plays on the new object's fader, so this line sets only this object's own
		// AudioSource to the music level.
		audio.volume = CSoundManager.MusicVolume;
	}
	
	public void audioCW_In_Game_03() {
		FadeInClip(CW_In_Game_03);
		audio.volume = CSoundManager.MusicVolume;
	}
	
	public void audioCW_In_Game_02() {
		FadeInClip(CW_In_Game_02);
		audio.volume = CSoundManager.MusicVolume;
	}
	
	/// <summary>
	/// The effects level is written to this shared source after each call. Music methods write the
	/// music level to the same source, so its volume is whatever the method that ran last set.
	/// </summary>
	public void audioComic_Heart_Beat() {
		audio.PlayOneShot(Comic_Heart_Beat);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Clock_Join() {
		audio.PlayOneShot(Comic_Clock_Join);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Arm_Grenade() {
		audio.PlayOneShot(Comic_Arm_Grenade);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Gas() {
		audio.PlayOneShot(Comic_Gas);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Holster_Shell() {
		audio.PlayOneShot(Comic_Holster_Shell);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Holster_Pistol() {
		audio.PlayOneShot(Comic_Holster_Pistol);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Beeb() {
		audio.PlayOneShot(Comic_Beeb);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Darkness_01() {
		audio.PlayOneShot(Comic_Darkness_01);
		audio.volume = CSoundManager.SFXVolume;
	}
	public void audioComic_Darkness_02() {
		audio.PlayOneShot(Comic_Darkness_02);
		audio.volume = CSoundManager.SFXVolume;
	}
	public void audioComic_Darkness_03() {
		audio.PlayOneShot(Comic_Darkness_03);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Target_01() {
		audio.PlayOneShot(Comic_Target_01);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	/// <summary>
	/// The creature clips use fields without the Comic_ prefix, while their method names keep it.
	/// </summary>
	public void audioComic_Ghost() {
		audio.PlayOneShot(Ghost);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Slime() {
		audio.PlayOneShot(Slime);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Monster() {
		audio.PlayOneShot(Monster);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Mutant() {
		audio.PlayOneShot(Mutant);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Rats() {
		audio.PlayOneShot(Rats);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_High_Tech_Ambiant_02() {
		audio.PlayOneShot(Comic_High_Tech_Ambiant_02);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_High_Tech_Ambiant_01() {
		audio.PlayOneShot(Comic_High_Tech_Ambiant_01);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Arm_02() {
		audio.PlayOneShot(Comic_Arm_02);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Arm_01() {
		audio.PlayOneShot(Comic_Arm_01);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Medical_Beeps() {
		audio.PlayOneShot(Comic_Medical_Beeps);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Explode_01() {
		audio.PlayOneShot(Comic_Explode_01);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Explode_02() {
		audio.PlayOneShot(Comic_Explode_02);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Explode_With_Metal() {
		audio.PlayOneShot(Comic_Explode_With_Metal);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_Missile_Fly_By() {
		audio.PlayOneShot(Comic_Missile_Fly_By);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_War_Ambiant() {
		audio.PlayOneShot(Comic_War_Ambiant);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Comic_TV_Off() {
		audio.PlayOneShot(Comic_TV_Off);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic_Strong_Wind() {
		audio.PlayOneShot(Comic_Strong_Wind);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	/// <summary>
	/// The news reader lines play on the same source at the effects level, like every other effect.
	/// </summary>
	public void audioNewsReader01() {
		audio.PlayOneShot(News_Reader_01);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioNewsReader02() {
		audio.PlayOneShot(News_Reader_02);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic01Door() {
		audio.PlayOneShot(Comic_01_Door);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic02Sparks() {
		audio.PlayOneShot(Comic_02_Sparks);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic03Door() {
		audio.PlayOneShot(Comic_03_Door);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic04Portal() {
		audio.PlayOneShot(Comic_04_Portal);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic05Gunfire() {
		audio.PlayOneShot(Comic_05_Gunfire);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic06Blood() {
		audio.PlayOneShot(Comic_06_Blood);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic07Portal() {
		audio.PlayOneShot(Comic_07_Portal);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic08Clip() {
		audio.PlayOneShot(Comic_08_Clip);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic09Reload() {
		audio.PlayOneShot(Comic_09_Reload);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic10Fist() {
		audio.PlayOneShot(Comic_10_Fist);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	public void audioComic11Chainsaw() {
		audio.PlayOneShot(Comic_11_Chainsaw);
		audio.volume = CSoundManager.SFXVolume;
	}
	
	/// <summary>
	/// Works like the other music methods, but its name follows a different pattern from
	/// audioCW_In_Game_02 to 04, so events must use this exact name.
	/// </summary>
	public void audioMusicCWInGame01() {
		FadeInClip(CW_In_Game_01);
		audio.volume = CSoundManager.MusicVolume;
	}
}
