// Stand-in for Unity's legacy Animation (Unity cannot be had here): nothing moves. Clips are blank (length 0):
// Play sets playing, and it stops at a frame's end once the clip length has passed (a blank clip at the end of
// the next frame). States are made on demand by name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Plays named clips on an object; the clips are blank.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[System.NonSerialized] Dictionary<string, AnimationState> mStates;
		[System.NonSerialized] AnimationState mPlaying;
		[System.NonSerialized] int mPlayFrame;
		[System.NonSerialized] float mElapsed;

		/// <summary>The default clip.</summary>
		public AnimationClip clip
		{
			get { return this[name].clip; }
		}

		/// <summary>The state of the clip with that name (made on demand).</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (mStates is null) mStates = new Dictionary<string, AnimationState>();
				AnimationState state;
				if (!mStates.TryGetValue(name, out state))
				{
					AnimationClip blank = new AnimationClip();
					blank.name = name;
					state = new AnimationState(blank);
					mStates[name] = state;
				}
				return state;
			}
		}

		/// <summary>Whether a clip is playing.</summary>
		public bool isPlaying
		{
			get { return mPlaying is not null; }
		}

		/// <summary>Whether the clip with that name is playing.</summary>
		public bool IsPlaying(string name)
		{
			return mPlaying is not null && mPlaying.clip.name == name;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			return Play(name);
		}

		/// <summary>Plays the clip with that name.</summary>
		public bool Play(string animation)
		{
			mPlaying = this[animation];
			mPlayFrame = Engine.mFrame;
			mElapsed = 0f;
			return true;
		}

		/// <summary>Stops playing.</summary>
		public void Stop()
		{
			mPlaying = null;
		}

		/// <summary>The clip states.</summary>
		public IEnumerator GetEnumerator()
		{
			if (mStates is null) mStates = new Dictionary<string, AnimationState>();
			return new List<AnimationState>(mStates.Values).GetEnumerator();
		}

		/// <summary>The frame's clock: from the frame after Play on, the clip ends once its length has passed.</summary>
		internal void Tick()
		{
			if (mPlaying is null || mPlayFrame == Engine.mFrame) return;
			mElapsed += Time.deltaTime;
			if (mElapsed >= mPlaying.clip.length) mPlaying = null;
		}
	}
}
