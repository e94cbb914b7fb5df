/*
 * At Start, sets the attached audio volume to the SFX volume.
 */
using UnityEngine;

public class VolumeSetter : MonoBehaviour {

    void Start()
    {
        audio.volume = CSoundManager.SFXVolume;
    }

    void Update()
    {
    }
}
