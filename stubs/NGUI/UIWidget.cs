// Stand-in for NGUI's UIWidget (NGUI cannot be had here): the base of drawn elements; it keeps a colour and
// alpha, and nothing is drawn.
using UnityEngine;

/// <summary>The base of drawn elements: a colour with alpha.</summary>
public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	/// <summary>The tint.</summary>
	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>The tint's alpha.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	/// <summary>Asks for a redraw: nothing is drawn, so nothing is done.</summary>
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>Sizes the widget to its art's pixels: the art is blank, so nothing is done.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}
