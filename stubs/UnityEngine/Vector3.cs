// Stand-in for Unity's Vector3 (Unity cannot be had here): a plain 3D value with the arithmetic the code uses.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 3D point or direction.</summary>
	public struct Vector3
	{
		/// <summary>The components.</summary>
		public float x, y, z;

		/// <summary>A vector of the three components.</summary>
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>(0, 0, 0).</summary>
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		/// <summary>(1, 1, 1).</summary>
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		/// <summary>(0, 1, 0).</summary>
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		/// <summary>(0, -1, 0).</summary>
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		/// <summary>(-1, 0, 0).</summary>
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		/// <summary>(1, 0, 0).</summary>
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		/// <summary>(0, 0, 1).</summary>
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		/// <summary>(0, 0, -1).</summary>
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		/// <summary>The length.</summary>
		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		/// <summary>The distance between two points.</summary>
		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>The point a fraction t (kept to 0..1) of the way from one point to another.</summary>
		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			return from + (to - from) * Mathf.Clamp(t, 0f, 1f);
		}

		/// <summary>The sum.</summary>
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>The difference.</summary>
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		/// <summary>The vector scaled by d.</summary>
		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>A 2D value as a 3D one with z 0.</summary>
		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		/// <summary>"(x, y, z)" with one decimal, as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
