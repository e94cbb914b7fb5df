// Stand-in for Unity's Vector2 (Unity cannot be had here): a plain 2D value.
namespace UnityEngine
{
	/// <summary>A 2D point or direction.</summary>
	public struct Vector2
	{
		internal float x, y;

		/// <summary>(0, 0).</summary>
		public static Vector2 zero
		{
			get { return new Vector2(); }
		}
	}
}
