// Stand-in for Unity's AudioSource (Unity cannot be had here): nothing is heard. Clips are blank (length 0):
// Play sets playing, which ends at the end of the next frame (after the delay of PlayDelayed), while a looping
// source plays until Stop.
namespace UnityEngine
{
	/// <summary>Plays a clip; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		[System.NonSerialized] bool mPlaying;
		[System.NonSerialized] int mPlayFrame;
		[System.NonSerialized] float mElapsed;

		/// <summary>The clip Play plays.</summary>
		public AudioClip clip { get; set; }

		/// <summary>Whether Play repeats the clip until Stop.</summary>
		public bool loop { get; set; }

		/// <summary>Loudness, 0 to 1.</summary>
		public float volume { get; set; } = 1f;

		/// <summary>Pitch factor.</summary>
		public float pitch { get; set; } = 1f;

		/// <summary>Whether the clip is playing.</summary>
		public bool isPlaying
		{
			get { return mPlaying; }
		}

		/// <summary>Plays the clip.</summary>
		public void Play()
		{
			mPlaying = true;
			mPlayFrame = Engine.mFrame;
			mElapsed = 0f;
		}

		/// <summary>Plays the clip after delay seconds.</summary>
		public void PlayDelayed(float delay)
		{
			Play();
			mElapsed = -delay;
		}

		/// <summary>Plays another clip over this source's own; nothing is heard and the source's state stays.</summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		/// <summary>Stops playing.</summary>
		public void Stop()
		{
			mPlaying = false;
		}

		/// <summary>The frame's clock: a blank clip that does not loop ends from the frame after Play on.</summary>
		internal void Tick()
		{
			if (!mPlaying || loop || mPlayFrame == Engine.mFrame) return;
			mElapsed += Time.deltaTime;
			if (mElapsed >= 0f) mPlaying = false;
		}
	}
}
