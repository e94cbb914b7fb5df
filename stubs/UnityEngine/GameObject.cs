// Stand-in for Unity's GameObject (Unity cannot be had here): an object in the scene with a Transform and
// components. Activation fires OnEnable/OnDisable down the hierarchy; GetComponent adds widget types as the
// absent prefab would hold them; Find makes the empty object a scene would have held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object in the scene: a Transform, components, and an active state.</summary>
	public sealed class GameObject : Object
	{
		/// <summary>The components, the Transform first.</summary>
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal string mTag = "Untagged";
		/// <summary>Kept through Application.LoadLevel (DontDestroyOnLoad).</summary>
		internal bool mKeep;
		Transform mTransform;

		/// <summary>A new active root object.</summary>
		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>A new active root object with that name.</summary>
		public GameObject(string name) : this(name, true)
		{
		}

		/// <summary>A new object; a scene root only when root is true (prefab templates and clones under
		/// construction are not).</summary>
		internal GameObject(string name, bool root)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (root) Engine.mRoots.Add(this);
		}

		/// <summary>The object's Transform.</summary>
		public Transform transform
		{
			get { return mTransform; }
		}

		/// <summary>The object's Animation (made on demand).</summary>
		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>Active itself and under active parents.</summary>
		internal bool ActiveInHierarchy
		{
			get { return mActiveSelf && (mTransform.mParent is null || mTransform.mParent.gameObject.ActiveInHierarchy); }
		}

		/// <summary>Adds a component: it gets its inspector references, then Awake and OnEnable if the object is
		/// active (else on its first activation).</summary>
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			Engine.FillReferences(c);
			if (ActiveInHierarchy) c.Wake();
			return c;
		}

		/// <summary>The first component of type T; when there is none and T is a widget type, a new one.</summary>
		public T GetComponent<T>() where T : Component
		{
			Component c = Engine.GetExisting(this, typeof(T));
			if (c is null && Engine.IsWidget(typeof(T))) c = AddComponent(typeof(T));
			return (T)c;
		}

		/// <summary>Poses the object at a time of the clip: blank clips hold no pose, so nothing changes.</summary>
		public void SampleAnimation(AnimationClip clip, float time)
		{
		}

		/// <summary>Activates or deactivates the object; OnEnable/OnDisable run down the hierarchy.</summary>
		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = ActiveInHierarchy;
			mActiveSelf = value;
			if (was != ActiveInHierarchy) Propagate(value);
		}

		/// <summary>Wakes (Awake, OnEnable) or puts to sleep (OnDisable, coroutines stopped) the components of
		/// this object and of its self-active children.</summary>
		internal void Propagate(bool active)
		{
			foreach (Component c in mComponents.ToArray())
			{
				if (c.mDestroyed || ActiveInHierarchy != active) continue;
				if (active) c.Wake();
				else c.Sleep(true);
			}
			foreach (Transform t in mTransform.mChildren.ToArray())
			{
				if (t.gameObject.mActiveSelf) t.gameObject.Propagate(active);
			}
		}

		/// <summary>An active object with that name, else a new empty root with it.</summary>
		public static GameObject Find(string name)
		{
			return Search(go => go.name == name) ?? new GameObject(name);
		}

		/// <summary>An active object with that tag, else a new empty root with it.</summary>
		public static GameObject FindWithTag(string tag)
		{
			GameObject found = Search(go => go.mTag == tag);
			if (found is null)
			{
				found = new GameObject(tag);
				found.mTag = tag;
			}
			return found;
		}

		static GameObject Search(Func<GameObject, bool> match)
		{
			foreach (GameObject root in Engine.mRoots.ToArray())
			{
				GameObject found = Search(root, match);
				if (found is not null) return found;
			}
			return null;
		}

		static GameObject Search(GameObject go, Func<GameObject, bool> match)
		{
			if (!go.mActiveSelf || go.mDestroyed) return null;
			if (match(go)) return go;
			foreach (Transform t in go.mTransform.mChildren)
			{
				GameObject found = Search(t.gameObject, match);
				if (found is not null) return found;
			}
			return null;
		}
	}
}
