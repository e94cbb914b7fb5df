// Stand-in for Unity's Quaternion (Unity cannot be had here): a plain rotation value (nothing is drawn, so
// only the code's own writes use it).
using System;

namespace UnityEngine
{
	/// <summary>A rotation.</summary>
	public struct Quaternion
	{
		internal float x, y, z, w;

		internal Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>No rotation.</summary>
		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		/// <summary>The rotation by z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return Mul(Mul(Axis(y, 0f, 1f, 0f), Axis(x, 1f, 0f, 0f)), Axis(z, 0f, 0f, 1f));
		}

		/// <summary>The rotation that turns the forward axis (0, 0, 1) to the direction.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			float length = forward.magnitude;
			if (length == 0f) return identity;
			Vector3 to = forward * (1f / length);
			if (to.z < -0.999999f) return Axis(180f, 0f, 1f, 0f);
			Vector3 axis = new Vector3(-to.y, to.x, 0f);
			float sine = axis.magnitude;
			if (sine < 1e-6f) return identity;
			float angle = (float)(Math.Atan2(sine, to.z) * 180.0 / Math.PI);
			return Axis(angle, axis.x / sine, axis.y / sine, 0f);
		}

		/// <summary>The rotation b, then a (as Unity's a * b).</summary>
		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}
	}
}
