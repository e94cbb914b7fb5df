// Stand-in for Unity's Component (Unity cannot be had here): a part of a GameObject, with the shortcuts to its
// siblings and SendMessage. It also keeps the stand-in's record of which messages it has had.
namespace UnityEngine
{
	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		[System.NonSerialized] internal GameObject mGameObject;
		/// <summary>Awake, OnEnable (without a matching OnDisable since) and Start have run.</summary>
		[System.NonSerialized] internal bool mAwakeDone, mEnableDone, mStartDone;

		/// <summary>The object this component is on.</summary>
		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		/// <summary>The object's Transform.</summary>
		public Transform transform
		{
			get { return mGameObject.transform; }
		}

		/// <summary>The object's name.</summary>
		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		/// <summary>The object's Animation (made on demand).</summary>
		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>The object's AudioSource (made on demand).</summary>
		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		/// <summary>The object's Camera (made on demand).</summary>
		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		/// <summary>The object's Collider (made on demand, enabled).</summary>
		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		/// <summary>See GameObject.GetComponent.</summary>
		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		/// <summary>Calls the named method on every component of this object.</summary>
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(mGameObject, methodName, options);
		}

		/// <summary>Calls the named method with the value on every component of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(mGameObject, methodName, options, value);
		}

		/// <summary>Awake once, then OnEnable if enabled and still active.</summary>
		internal void Wake()
		{
			if (!mAwakeDone)
			{
				mAwakeDone = true;
				Engine.Call(this, "Awake");
			}
			Behaviour behaviour = this as Behaviour;
			if (!mEnableDone && !mDestroyed && (behaviour is null || behaviour.enabled) && mGameObject.ActiveInHierarchy)
			{
				mEnableDone = true;
				Engine.Call(this, "OnEnable");
			}
		}

		/// <summary>OnDisable if OnEnable ran; on deactivation its coroutines stop too.</summary>
		internal void Sleep(bool deactivated)
		{
			if (mEnableDone)
			{
				mEnableDone = false;
				Engine.Call(this, "OnDisable");
			}
			if (deactivated && this is MonoBehaviour) Engine.StopRoutines((MonoBehaviour)this);
		}
	}
}
