/*
 * On Awake, starts the attached audio after mnPlayDelay seconds.
 */
using UnityEngine;

public class ParticleAudio : MonoBehaviour {
	
	public float mnPlayDelay;

	void Awake()
	{
		audio.PlayDelayed( mnPlayDelay );
	}
}
