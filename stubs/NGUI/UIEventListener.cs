// Stand-in for NGUI's UIEventListener (NGUI cannot be had here): passes a click on its object to a delegate.
using UnityEngine;

/// <summary>Hands its object's clicks to onClick.</summary>
public class UIEventListener : MonoBehaviour
{
	/// <summary>Told the object clicked.</summary>
	public delegate void VoidDelegate(GameObject go);

	/// <summary>Called on each click.</summary>
	public VoidDelegate onClick;

	/// <summary>The object's listener (added if absent).</summary>
	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
