// Stand-in for NGUI's UITweener (NGUI cannot be had here): the base of the tweens; enabled runs a tween.
using UnityEngine;

/// <summary>The base of tweens: a tween runs while enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
}
