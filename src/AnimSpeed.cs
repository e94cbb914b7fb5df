/*
 * Speeds every animation state on this object to 1.75x at start.
 */
using UnityEngine;

public class AnimSpeed : MonoBehaviour {
	private float speed = 1.75f;

	// Game Start
	void Start ()
	{
		foreach(AnimationState state in animation)
		{
			state.speed = speed;
		}
			
	}
}
