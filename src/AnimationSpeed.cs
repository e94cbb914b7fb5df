/*
 * At Start, sets every animation state's playback speed to animationSpeed.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
	
	public float animationSpeed;
	
	void Start()
	{
		SpeedChanger();
	}
	
	void SpeedChanger()
	{
		foreach(AnimationState animationState in animation)
		{
			animationState.speed = animationSpeed;
		}
	}
}
