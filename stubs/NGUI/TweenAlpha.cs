// Stand-in for NGUI's TweenAlpha (NGUI cannot be had here): an alpha tween set up in the absent prefab, whose
// range is not known here; enabling and disabling it is all the code does, and nothing is drawn.
using UnityEngine;

/// <summary>Tweens a widget's alpha (its prefab range is not known here).</summary>
public class TweenAlpha : UITweener
{
}
