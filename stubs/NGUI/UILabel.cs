// Stand-in for NGUI's UILabel (NGUI cannot be had here): a text widget; the text is kept, not drawn.
using UnityEngine;

/// <summary>A line of text.</summary>
public class UILabel : UIWidget
{
	/// <summary>The text shown.</summary>
	public string text { get; set; } = "";
}
