/*
 * Once the animation stops playing, signals CGameManager and destroys the parent object.
 */
using UnityEngine;

public class AnimationDestroy : MonoBehaviour {
	
	void Update () {
		if(!animation.isPlaying)
		{
			CGameManager.AnimationEnd();
			Destroy(transform.parent.gameObject);
		}
	}
}
