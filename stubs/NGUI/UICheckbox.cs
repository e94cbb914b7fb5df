// Stand-in for NGUI's UICheckbox (NGUI cannot be had here): a checked state that a click toggles.
using UnityEngine;

/// <summary>A checkbox: a click toggles it.</summary>
public class UICheckbox : MonoBehaviour
{
	/// <summary>Whether it is checked.</summary>
	public bool isChecked { get; set; }

	void OnClick()
	{
		isChecked = !isChecked;
	}
}
