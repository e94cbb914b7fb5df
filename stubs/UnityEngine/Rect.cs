// Stand-in for Unity's Rect (Unity cannot be had here): a plain rectangle value.
namespace UnityEngine
{
	/// <summary>A rectangle.</summary>
	public struct Rect
	{
		internal float x, y, width;
		/// <summary>The height.</summary>
		public float height;

		/// <summary>A rectangle from its corner and size.</summary>
		public Rect(float left, float top, float width, float height)
		{
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		/// <summary>Same corner and size.</summary>
		public static bool operator ==(Rect a, Rect b)
		{
			return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		}

		/// <summary>Another corner or size.</summary>
		public static bool operator !=(Rect a, Rect b)
		{
			return !(a == b);
		}
	}
}
