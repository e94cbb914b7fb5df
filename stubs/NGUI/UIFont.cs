// Stand-in for NGUI's UIFont (NGUI cannot be had here): a font that may stand for another; nothing is drawn.
using UnityEngine;

/// <summary>A font.</summary>
public class UIFont : MonoBehaviour
{
	/// <summary>The font used in this one's place.</summary>
	public UIFont replacement { get; set; }
}
