// Stand-in for Unity's Mathf (Unity cannot be had here): the float and int helpers the code uses.
using System;

namespace UnityEngine
{
	/// <summary>Maths helpers.</summary>
	public struct Mathf
	{
		/// <summary>Positive infinity.</summary>
		public const float Infinity = float.PositiveInfinity;

		/// <summary>The absolute value.</summary>
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		/// <summary>The value kept between min and max.</summary>
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>The value kept between min and max.</summary>
		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>The largest whole number not above f.</summary>
		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}
	}
}
