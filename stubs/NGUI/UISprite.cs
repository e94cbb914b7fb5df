// Stand-in for NGUI's UISprite (NGUI cannot be had here): a widget showing a named sprite of an atlas; the name
// is kept, nothing is drawn.
using UnityEngine;

/// <summary>A sprite of an atlas.</summary>
public class UISprite : UIWidget
{
	/// <summary>How a sprite is drawn.</summary>
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	/// <summary>The sprite's name in the atlas.</summary>
	public string spriteName { get; set; }

	/// <summary>How the sprite is drawn.</summary>
	public virtual Type type
	{
		get { return Type.Simple; }
	}
}
