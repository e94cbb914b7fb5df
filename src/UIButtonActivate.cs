/*
 * Each click sets the target's active state to state, so it always activates or always deactivates
 * rather than toggling.
 */
using UnityEngine;

/// <summary>
/// Simple example script of how a button can be made to toggle the active state of a widget when clicked on.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
