// Stand-in for NGUI's UISlicedSprite (NGUI cannot be had here): a sprite drawn sliced.
using UnityEngine;

/// <summary>A sprite drawn in nine slices.</summary>
public class UISlicedSprite : UISprite
{
	/// <summary>Sliced.</summary>
	public override Type type
	{
		get { return Type.Sliced; }
	}
}
