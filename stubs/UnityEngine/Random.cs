// Stand-in for Unity's Random (Unity cannot be had here): one System.Random; seed restarts it so a run repeats.
namespace UnityEngine
{
	/// <summary>Random numbers.</summary>
	public class Random
	{
		static System.Random mRandom = new System.Random();
		static int mSeed;

		/// <summary>The seed; setting it restarts the sequence.</summary>
		public static int seed
		{
			get { return mSeed; }
			set
			{
				mSeed = value;
				mRandom = new System.Random(value);
			}
		}

		/// <summary>A whole number from min up to but not including max (min when max is not above it).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : mRandom.Next(min, max);
		}

		/// <summary>A number from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(mRandom.Next(int.MaxValue) / (double)(int.MaxValue - 1));
		}
	}
}
