// Stand-in for NGUI's NGUITools (NGUI cannot be had here): the two helpers the code uses.
using UnityEngine;

/// <summary>NGUI helpers.</summary>
public static class NGUITools
{
	/// <summary>Activates or deactivates the object.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>A whole number from min to max, both included (UnityEngine.Random, so Random.seed repeats it).</summary>
	public static int RandomRange(int min, int max)
	{
		return min == max ? min : Random.Range(min, max + 1);
	}
}
