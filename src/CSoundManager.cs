/*
 * Loads audio clips from Resources into persistent GameObjects, each with one AudioSource, kept in
 * two tables keyed by tag: one for sound effects and one for music. Initialise must run before any
 * other call; it creates both tables once and registers a fixed list of clips. Play, stop and
 * volume calls look up a tag and act on that object's AudioSource, while empty or unknown tags are
 * logged and return false. Volumes are clamped to 0..1, and the SFX-wide volume also reaches
 * UIButtonSound components in the loaded scene.
 */
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public static class CSoundManager
{
	/// <summary>
	/// A null mSFX marks the manager as not yet initialised, and mMusic is always created alongside
	/// it.
	/// </summary>
	private static Dictionary<string, GameObject> mSFX = null;
	private static Dictionary<string, GameObject> mMusic;
	
	private static float mfSFXVolume;
	public static float SFXVolume
	{
		get { return mfSFXVolume; }
		set 
		{
			// Stores the raw value, and SetVolumeSFXAll clamps only its own copy: setting 1.5
			// makes the getter return 1.5 while the sources play at 1.0.
			mfSFXVolume = value;
        
			SetVolumeSFXAll(mfSFXVolume);
		}
	}
    
	private static float mfMusicVolume;
	public static float MusicVolume
	{
		get { return mfMusicVolume; }
		set
		{
			// Same as SFXVolume, the stored value is unclamped, and both setters need Initialise
			// to have run because they iterate the tables.
			mfMusicVolume = value;
        
			SetVolumeMusicAll(mfMusicVolume);
		}
	}
    
	public static bool Initialise()
	{
		if (mSFX == null)
		{
			mSFX			= new Dictionary<string, GameObject>();
			mMusic			= new Dictionary<string, GameObject>();
		}
		else
		{
			// A second call leaves the existing tables and sound objects untouched.
			Debug.Log("SoundManager Initialized already");
			return false;
		}
		
		//all SFX
        AddSFX("SFX_Wounds", "Sounds/SFX/Wounds", null);                
        AddSFX("SFX_Time", "Sounds/SFX/Time_Advance", null);                
        AddSFX("SFX_Reload", "Sounds/SFX/Reload", null);                
        AddSFX("SFX_Object_Activate", "Sounds/SFX/Object_Activate", null);                
        AddSFX("SFX_Message", "Sounds/SFX/Message_Alert", null);                
        AddSFX("SFX_Item_Broken", "Sounds/SFX/Item_Broken", null);                
        AddSFX("SFX_Trap", "Sounds/SFX/Trap", null);                
        AddSFX("SFX_Cave_In", "Sounds/SFX/Cave_In", null);                
        AddSFX("SFX_Crazy_Laugh", "Sounds/SFX/Crazy_Chuckle", null);                
        AddSFX("SFX_Evil_Laugh", "Sounds/SFX/Evil_Laugh", null);                
        AddSFX("SFX_Floorboards", "Sounds/SFX/Floorboards", null);                
        AddSFX("SFX_Wire_Cut", "Sounds/SFX/Wire_Cut", null);        
        AddSFX("SFX_Swish", "Sounds/SFX/Swish", null);        
        AddSFX("SFX_Chainsaw", "Sounds/SFX/Chainsaw_Short", null);        
        AddSFX("SFX_RPG", "Sounds/SFX/RPG", null);        
        AddSFX("SFX_Machine_Gun", "Sounds/SFX/Machine_Gun", null);        
        AddSFX("SFX_Card_Flip", "Sounds/SFX/Card_Flip", null);        
        // Shares its clip path with SFX_Time, so each tag gets its own GameObject and AudioSource
        // and the two can play at the same time.
        AddSFX("SFX_Time_Advance", "Sounds/SFX/Time_Advance", null);        
        AddSFX("SFX_Fail", "Sounds/SFX/UI_Fail", null);        
        AddSFX("SFX_DiceVanish", "Sounds/SFX/Dice_Vanish", null);
		AddSFX("SFX_Message2", "Sounds/SFX/Message_Alert_02", null);
		AddSFX("SFX_Select", "Sounds/SFX/UI_Hud_Inc", null);
		AddSFX("SFX_DeSelect", "Sounds/SFX/UI_Hud_Dec", null);
		//all music
        AddMusic("Music_Title", "Sounds/Music/CW_Frontend", null);
        AddMusic("Music_Game_01", "Sounds/Music/CW_In_Game_01", null);
        AddMusic("Music_Game_02", "Sounds/Music/CW_In_Game_02", null);
        AddMusic("Music_Game_03", "Sounds/Music/CW_In_Game_03", null);
        AddMusic("Music_Game_04", "Sounds/Music/CW_In_Game_04", null);
        AddMusic("Music_Win", "Sounds/Music/CW_Win_Game", null);
        AddMusic("Music_Lose", "Sounds/Music/CW_Lose_Game", null);
		
		return true;
	}
	
	/// <summary>
	/// If the clip fails to load, nothing is added and later calls with this tag log "Invalid SFX
	/// tag". A tag that is already registered makes Dictionary.Add throw.
	/// </summary>
	public static void AddSFX(string soundName, string loadPath, GameObject pToObject = null)
	{
		// The "as" cast yields null for a missing asset or one of another type, and !pClip uses
		// Unity's object truth test.
		AudioClip pClip = (Resources.Load(loadPath) as AudioClip);
		if (!pClip)
		{
			Debug.Log("sfx - Load Failed: " + loadPath);
			
			return;
		}
		
		GameObject pSoundObject		= new GameObject("sfx_" + soundName);
		AudioSource pAudio			= pSoundObject.AddComponent<AudioSource>();
		// Keeps the sound object across Application.LoadLevel, so the table entries stay usable
		// after scene changes.
		Object.DontDestroyOnLoad(pSoundObject);
		
		pAudio.clip					= pClip;
		
		pAudio.volume				= 1.0f;
		pAudio.pitch				= 1.0f;
		
		if (pToObject != null)
		{
			pSoundObject.transform.parent			= pToObject.transform;
			pSoundObject.transform.localPosition	= Vector3.zero;
		}
		else
		{
			// Vector2.zero converts implicitly to the 3D origin.
			pSoundObject.transform.position			= Vector2.zero;
		}
		
		mSFX.Add(soundName, pSoundObject);
	}
	
	public static bool PlaySFX(string soundName, bool loop = false)
	{
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName))
		{
			Debug.Log("Invalid SFX tag");
			return false;
		}
		
		AudioSource pAudioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		// Loop is only ever switched on here, so a clip that was once played looping keeps looping
		// on later calls with loop false.
		if (loop)
		{
			pAudioSource.loop		= true;
		}
		
		// AudioSource.Play restarts the clip from the beginning if it is already playing.
		pAudioSource.Play();
		
		return true;
	}

	public static bool IsSFXPlaying(string soundName)
	{
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName))
		{
			Debug.Log("Invalid SFX tag");
			return false;
		}
		
		AudioSource pAudioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		return pAudioSource.isPlaying;
	}

    public static bool StopSFX(string soundName)
	{
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName))
		{
            Debug.Log("Invalid SFX tag");
			return false;
		}

		AudioSource pAudioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		// Returns true only when the clip was actually playing and got stopped.
		if (pAudioSource.isPlaying)
		{
			pAudioSource.Stop();
			
			return true;
		}
		
		return false;
	}
	
	public static void StopSFXAll()
	{
		foreach (KeyValuePair<string, GameObject> pKeyPair in mSFX)
		{
			AudioSource pAudio = pKeyPair.Value.GetComponent<AudioSource>();
			
			if (pAudio != null)
			{
				pAudio.Stop();
			}
		}
	}
	
	public static bool SetVolumeSFX(string soundName, float volume)
	{
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName))
		{
			Debug.Log("Invalid SFX tag");
			return false;
		}
		
		AudioSource pAudioSource = mSFX[soundName].GetComponent<AudioSource>();

		// For example, 1.3 becomes 1.0 and -0.2 becomes 0.0.
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		pAudioSource.volume = volume;

		return true;
	}
	
	public static void SetVolumeSFXAll(float volume)
	{	
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
			
		// Only UIButtonSound components that exist in the scene at this moment get the volume;
		// buttons created later keep their own value.
		UIButtonSound[] pButtonSounds = Object.FindObjectsOfType(typeof(UIButtonSound)) as UIButtonSound[];
		foreach ( UIButtonSound pButtonSound in pButtonSounds )
		{ pButtonSound.volume = volume; }
		
		foreach (KeyValuePair<string, GameObject> pKeyPair in mSFX)
		{	
			AudioSource pAudio = pKeyPair.Value.GetComponent<AudioSource>();
				
			if (pAudio != null)
			{
				pAudio.volume = volume;
			}
		}
	}
	
	/// <summary>
	/// Unlike SetVolumeSFXAll, this clamps nothing and touches only button sounds, not the SFX
	/// table.
	/// </summary>
	public static void SetButtonSFXAll(float volume)
	{			
		UIButtonSound[] pButtonSounds = Object.FindObjectsOfType(typeof(UIButtonSound)) as UIButtonSound[];
		foreach ( UIButtonSound pButtonSound in pButtonSounds )
		{ pButtonSound.volume = volume; }
	}
	
	/// <summary>
	/// MUSIC SECTION
	/// </summary>
	
	private static void AddMusic(string soundName, string loadPath, GameObject pToObject = null)
	{
		// Mirrors AddSFX for the music table; it is private, so only Initialise can register
		// tracks.
		AudioClip pClip = (Resources.Load(loadPath) as AudioClip);
		if (!pClip)
		{
			Debug.Log("Music - Load Failed: " + loadPath);
			
			return;
		}
		
		GameObject pSoundObject	= new GameObject("music_" + soundName);
		AudioSource pAudio		= pSoundObject.AddComponent<AudioSource>();
		Object.DontDestroyOnLoad(pSoundObject);
		
		pAudio.clip				= pClip;
		
		pAudio.volume			= 1.0f;
		pAudio.pitch			= 1.0f;
		
		if (pToObject != null)
		{
			pSoundObject.transform.parent			= pToObject.transform;
			pSoundObject.transform.localPosition	= Vector3.zero;
		}
		else
		{
			pSoundObject.transform.position			= Vector2.zero;
		}
		
		mMusic.Add(soundName, pSoundObject);
	}
	
	/// <summary>
	/// Does not stop other tracks, so callers stop them first, as CSceneManager.EnterMenuScene does
	/// with StopMusicAll.
	/// </summary>
	public static bool PlayMusic(string soundName, bool loop = false)
	{
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName))
		{
			Debug.Log("Invalid Music tag");
			return false;
		}
		
		AudioSource pAudioSource = mMusic[soundName].GetComponent<AudioSource>();
		
		if (loop)
		{
			pAudioSource.loop		= true;
		}
		
		pAudioSource.Play();
		
		return true;
	}
	
	public static bool IsMusicPlaying(string soundName)
	{
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName))
		{
			Debug.Log("Invalid Music tag");
			return false;
		}
		
		AudioSource pAudioSource = mMusic[soundName].GetComponent<AudioSource>();

		return pAudioSource.isPlaying;
	}
	
	public static bool StopMusic(string soundName)
	{
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName))
		{
			Debug.Log("Invalid Music tag");
			return false;
		}
		
		AudioSource pAudioSource = mMusic[soundName].GetComponent<AudioSource>();
		
		if (pAudioSource.isPlaying)
		{
			pAudioSource.Stop();
			
			return true;
		}
		
		return false;
	}
	
	public static void StopMusicAll()
	{
		foreach (KeyValuePair<string, GameObject> pKeyPair in mMusic)
		{
			AudioSource pAudioSource = pKeyPair.Value.GetComponent<AudioSource>();
			
			if (pAudioSource != null)
			{
				pAudioSource.Stop();
			}
		}
	}
	
	/// <summary>
	/// Adjusts a single track, and SetVolumeMusicAll or the MusicVolume setter later overwrites it.
	/// </summary>
	public static bool SetVolumeMusic(string soundName, float volume)
	{
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName))
		{
			Debug.Log("Invalid Music tag");
			return false;
		}
		
		AudioSource pSound = mMusic[soundName].GetComponent<AudioSource>();
		
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		pSound.volume = volume;
		
		return true;
	}
	
	public static void SetVolumeMusicAll(float volume)
	{
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		
		foreach (KeyValuePair<string, GameObject> pKeyPair in mMusic)
		{
			AudioSource pAudioSource = pKeyPair.Value.GetComponent<AudioSource>();
			
			if (pAudioSource != null)
			{
				pAudioSource.volume = volume;
			}
		}
	}
		
	/// <summary>
	/// Stops both tables but leaves volumes and loop flags unchanged.
	/// </summary>
	public static void StopAll()
	{
		StopSFXAll();
		StopMusicAll();
	}
}
