// Stand-in for Unity's Color (Unity cannot be had here): a plain RGBA value.
namespace UnityEngine
{
	/// <summary>A colour with alpha, each part 0 to 1.</summary>
	public struct Color
	{
		/// <summary>Red, green and blue.</summary>
		public float r, g, b;
		internal float a;

		/// <summary>An opaque colour.</summary>
		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		/// <summary>A colour with alpha.</summary>
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>Opaque white.</summary>
		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		/// <summary>Opaque mid grey.</summary>
		public static Color grey
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
		}

		/// <summary>The colour a fraction t of the way from one colour to another.</summary>
		internal static Color Lerp(Color from, Color to, float t)
		{
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}
}
