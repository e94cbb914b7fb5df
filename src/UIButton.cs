/*
 * Ties a button's enabled state to its collider. isEnabled reads and writes the collider, and a
 * change re-tints the tween target between defaultColor and disabledColor. Hover and press reach
 * the base colour behaviour only while enabled.
 */
using UnityEngine;

/// <summary>
/// Colored button that can be enabled and disabled, tinting itself with the disabled color when off.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	/// <summary>
	/// Whether the button can currently be interacted with.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			// A button with no collider counts as disabled, and the setter then does nothing.
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (!col) return;
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's visuals with the specified color.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// The base Init runs at most once, guarded by mStarted, before the first tint.
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			// Immediate mode sets the final colour at once and stops the 0.15 s fade.
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}

	protected override void OnEnable ()
	{
		// A button enabled in the disabled state snaps straight to disabledColor.
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	public override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	public override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}
}
