/*
 * Base MonoBehaviour for UI screens. Every lifecycle and input hook is an empty virtual method for
 * subclasses to override, and both fade times default to zero seconds.
 */
using UnityEngine;

public class CGameScreen : MonoBehaviour {
	
	public virtual void Initialise() {
	}
	
	public virtual void OnEntry() {
		
	}
	
	public virtual void OnExit() {
		
	}

	public virtual void OnClick() {
		
	}
	
	public virtual void OnMouseOver() {
		
	}
	
	public virtual void OnMouseOut() {
		
	}
	
	public virtual void OnPress() {
		
	}
	
	public virtual void OnRelease() {
		
	}
	
	public virtual void OnDoubleClick() {
		
	}
	
	public virtual void OnButtonPress() {
		
	}
	
	public void DestroySelf() {
        DestroyImmediate(gameObject);
	}
	
	public float mfFadeOutTime	= 0.0f;
	public float mfFadeInTime	= 0.0f;
}
