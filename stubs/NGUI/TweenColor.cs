// Stand-in for NGUI's TweenColor (NGUI cannot be had here): moves its object's widget colour to a target colour
// over a duration of game time, then disables itself.
using UnityEngine;

/// <summary>Tweens the widget colour of its object.</summary>
public class TweenColor : UITweener
{
	Color mFrom, mTo;
	float mDuration, mTime;

	/// <summary>The widget's colour now (the target colour when the object has no widget).</summary>
	public Color color
	{
		get
		{
			UIWidget widget = Engine.GetExisting<UIWidget>(gameObject);
			return widget != null ? widget.color : mTo;
		}
		set
		{
			UIWidget widget = Engine.GetExisting<UIWidget>(gameObject);
			if (widget != null) widget.color = value;
		}
	}

	/// <summary>Starts tweening the object's widget colour to the colour over duration seconds.</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>();
		tween.mFrom = tween.color;
		tween.mTo = color;
		tween.mDuration = duration;
		tween.mTime = 0f;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		mTime += Time.deltaTime;
		float f = mDuration > 0f ? Mathf.Clamp(mTime / mDuration, 0f, 1f) : 1f;
		color = Color.Lerp(mFrom, mTo, f);
		if (f >= 1f) enabled = false;
	}
}
