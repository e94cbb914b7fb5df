// Stand-in for NGUI's UIButtonSound (NGUI cannot be had here): the click sound of a button; nothing is heard.
using UnityEngine;

/// <summary>A button's click sound.</summary>
public class UIButtonSound : MonoBehaviour
{
	/// <summary>Loudness, 0 to 1.</summary>
	public float volume = 1f;
}
