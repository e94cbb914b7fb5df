// Stand-in for NGUI's UISlider (NGUI cannot be had here): a value from 0 to 1; setting it calls onValueChange.
using UnityEngine;

/// <summary>A slider from 0 to 1.</summary>
public class UISlider : MonoBehaviour
{
	/// <summary>Told the new value.</summary>
	public delegate void OnValueChange(float val);

	/// <summary>Called with the value each time it is set.</summary>
	public OnValueChange onValueChange;

	float mValue = 1f;

	/// <summary>The value, kept to 0..1.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp(value, 0f, 1f);
			if (onValueChange != null) onValueChange(mValue);
		}
	}
}
