/*
 * Keeps one object alive across scenes and starts analytics once; later copies destroy themselves
 * in Awake.
 */
using UnityEngine;

public class FlurryAnalyticsListener : MonoBehaviour
{

	static bool _instanceFound = false;

	void Awake ()
	{
		if (_instanceFound) {	//if we already have one, destroy it.
			Destroy (gameObject);
			return;
		}

		_instanceFound = true;
		DontDestroyOnLoad (this);
		FlurryAnalytics.Instance();
	}

	
}
