// Stand-in for NGUI's UITexture (NGUI cannot be had here): a widget showing a whole texture; kept, not drawn.
using UnityEngine;

/// <summary>A widget showing a texture.</summary>
public class UITexture : UIWidget
{
	/// <summary>The texture shown.</summary>
	public Texture mainTexture { get; set; }
}
