/*
 * Destroys its own object destroyTime seconds after Start, then reports CGameManager.AnimationEnd.
 */
using UnityEngine;

public class ParticleDestroy : MonoBehaviour
{
	public float destroyTime = 0;
	
	void Start()
	{
		Destroy( gameObject, destroyTime );
	}

	void OnDestroy()
	{
		CGameManager.AnimationEnd();
	}
}
