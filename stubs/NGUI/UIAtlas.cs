// Stand-in for NGUI's UIAtlas (NGUI cannot be had here): a sprite atlas that may stand for another; nothing is
// drawn.
using UnityEngine;

/// <summary>A sprite atlas.</summary>
public class UIAtlas : MonoBehaviour
{
	/// <summary>The atlas used in this one's place.</summary>
	public UIAtlas replacement { get; set; }
}
