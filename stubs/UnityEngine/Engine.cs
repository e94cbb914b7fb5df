// Stand-in for the Unity player loop (Unity cannot be had here): the host's hooks (frames, input, the scene
// table), and the engine stand-in's own bookkeeping: scene roots, pending destroys, coroutines and the
// messages (Awake, Start, Update...) found by reflection. Not a Unity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>Stand-in hooks: what the Unity player loop and the OS do for a real build.</summary>
	public static class Engine
	{
		/// <summary>Scene table: Application.LoadLevel(name) builds the scene by calling Scenes[name]() at the frame's end.</summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Set by Application.Quit (which also saves PlayerPrefs); the host reads it and ends.</summary>
		public static bool QuitRequested;

		/// <summary>The device's screen that Screen answers: pixels, and dots per inch (0: unknown, a desktop).</summary>
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		public static float ScreenDpi;

		/// <summary>Live scene roots, active or not (prefab templates are not among them).</summary>
		internal static List<GameObject> mRoots = new List<GameObject>();
		/// <summary>Frames run so far, and the game time they covered.</summary>
		internal static int mFrame;
		internal static double mTime;
		/// <summary>The level that Application.LoadLevel asked for, built at the frame's end.</summary>
		internal static string mPendingLevel;
		/// <summary>The object under the pointer.</summary>
		internal static GameObject mPointed;

		/// <summary>A running coroutine: its owner, its place, and the frame and time it may resume at.</summary>
		class Routine
		{
			public MonoBehaviour mOwner;
			public IEnumerator mRoutine;
			public int mFrame;
			public double mResume;
		}

		static List<Routine> mRoutines = new List<Routine>();
		static List<KeyValuePair<Object, double>> mDestroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<(Type, string, int), MethodInfo> mMethods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The NGUI stand-in types (the engine's own are those in namespace UnityEngine).</summary>
		static readonly HashSet<Type> mNgui = new HashSet<Type>
		{
			typeof(UIWidget), typeof(UILabel), typeof(UISprite), typeof(UISlicedSprite), typeof(UITexture),
			typeof(UIButtonColor), typeof(UITweener), typeof(TweenColor), typeof(TweenAlpha), typeof(UIButtonSound),
			typeof(UICheckbox), typeof(UISlider), typeof(UIEventListener), typeof(UIPopupList), typeof(UIAtlas),
			typeof(UIFont), typeof(Localization), typeof(UICamera),
		};

		/// <summary>Runs one frame: input edges, Start, Update, coroutines, LateUpdate, OnGUI, animation and
		/// audio clocks, pending destroys, then a pending LoadLevel.</summary>
		public static void Frame()
		{
			mFrame++;
			Time.deltaTime = Time.timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			mTime += Time.deltaTime;
			Input.NextFrame();
			GUI.mPressed = GUI.mPending;
			GUI.mPending = null;

			List<Component> all = AllComponents();
			foreach (Component c in all)
			{
				if (!c.mStartDone && Live(c))
				{
					c.mStartDone = true;
					Call(c, "Start");
				}
			}
			Each(all, "Update");
			StepRoutines();
			Each(all, "LateUpdate");
			Each(all, "OnGUI");
			GUI.mPressed = null;

			foreach (Component c in all)
			{
				if (c.mDestroyed) continue;
				if (c is Animation) ((Animation)c).Tick();
				else if (c is AudioSource) ((AudioSource)c).Tick();
			}

			List<KeyValuePair<Object, double>> due = mDestroys.FindAll(d => d.Value <= mTime + 1e-6);
			mDestroys.RemoveAll(d => d.Value <= mTime + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);

			if (mPendingLevel != null)
			{
				string level = mPendingLevel;
				mPendingLevel = null;
				LoadNow(level);
			}
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) at once, without messages, and forgets
		/// all pending work, input and loaded PlayerPrefs. Scenes stays.</summary>
		public static void Reset()
		{
			foreach (GameObject go in mRoots) Bury(go);
			mRoots.Clear();
			Resources.Forget();
			mRoutines.Clear();
			mDestroys.Clear();
			mPendingLevel = null;
			mPointed = null;
			Input.Forget();
			GUI.mPending = GUI.mPressed = null;
			Time.timeScale = 1f;
			Application.targetFrameRate = 0;
			QuitRequested = false;
			PlayerPrefs.Forget();
		}

		/// <summary>The object under the pointer (null: nothing).</summary>
		public static void Point(GameObject target)
		{
			mPointed = target;
		}

		/// <summary>Mouse button 0 held (true) or released (false) from the next frame on.</summary>
		public static void SetMouse(bool held)
		{
			Input.mMouseNext = held;
		}

		/// <summary>A key held or released from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) Input.mKeysNext.Add(key);
			else Input.mKeysNext.Remove(key);
		}

		/// <summary>During the next frame's OnGUI, GUI.Button(rect, text) returns true for this text (once).</summary>
		public static void PressGui(string text)
		{
			GUI.mPending = text;
		}

		/// <summary>The component of type T already on go, or null; never adds one.</summary>
		public static T GetExisting<T>(GameObject go) where T : Component
		{
			return (T)GetExisting(go, typeof(T));
		}

		/// <summary>The component of the given type already on go, or null; never adds one.</summary>
		public static Component GetExisting(GameObject go, Type type)
		{
			foreach (Component c in go.mComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>Every live root object, active or not.</summary>
		public static List<GameObject> Roots()
		{
			return new List<GameObject>(mRoots);
		}

		/// <summary>Whether a type is one of the stand-in types (engine or NGUI) rather than the game's own.</summary>
		internal static bool IsStandIn(Type type)
		{
			return type.Namespace == "UnityEngine" || mNgui.Contains(type);
		}

		/// <summary>Whether GetComponent may add the type: a stand-in type, or one derived from a stand-in type
		/// below MonoBehaviour (such as UIButton).</summary>
		internal static bool IsWidget(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (IsStandIn(t)) return true;
			}
			return false;
		}

		/// <summary>Gives a new component of the game's own classes what the scene would have set: each null
		/// public field of an engine object type gets a child named after the field, the component on such a
		/// child, or a blank asset named after the field.</summary>
		internal static void FillReferences(Component c)
		{
			for (Type t = c.GetType(); !IsStandIn(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					Type type = f.FieldType;
					if (!typeof(Object).IsAssignableFrom(type) || !(f.GetValue(c) is null)) continue;
					object value;
					if (type == typeof(GameObject)) value = c.transform.FindChild(f.Name).gameObject;
					else if (type == typeof(Transform)) value = c.transform.FindChild(f.Name);
					else if (typeof(Component).IsAssignableFrom(type))
					{
						GameObject child = c.transform.FindChild(f.Name).gameObject;
						value = GetExisting(child, type) ?? child.AddComponent(type);
					}
					else
					{
						Object asset = (Object)Activator.CreateInstance(type);
						asset.name = f.Name;
						value = asset;
					}
					f.SetValue(c, value);
				}
			}
		}

		/// <summary>Every component under the live roots, active or not.</summary>
		internal static List<Component> AllComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in mRoots) Collect(go, list);
			return list;
		}

		static void Collect(GameObject go, List<Component> list)
		{
			list.AddRange(go.mComponents);
			foreach (Transform t in go.transform.mChildren) Collect(t.gameObject, list);
		}

		/// <summary>A MonoBehaviour that takes part in the frame: alive, enabled, on an active object.</summary>
		static bool Live(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			return mb is not null && !mb.mDestroyed && mb.enabled && mb.gameObject.ActiveInHierarchy;
		}

		static void Each(List<Component> all, string message)
		{
			foreach (Component c in all)
			{
				if (c.mStartDone && Live(c)) Call(c, message);
			}
		}

		/// <summary>Calls the named method on a component (any visibility, base classes included), with the
		/// arguments, or with none if the method takes none. False when there is no such method.</summary>
		internal static bool Call(Component c, string method, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), method, args.Length);
			if (m is null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		/// <summary>The method of that name taking argc arguments (else one taking none), looked up from the
		/// type through its bases.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			MethodInfo found;
			if (mMethods.TryGetValue((type, name, argc), out found)) return found;
			MethodInfo bare = null;
			for (Type t = type; t != null && found is null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int count = m.GetParameters().Length;
					if (count == argc) { found = m; break; }
					if (count == 0 && bare is null) bare = m;
				}
			}
			found = found ?? bare;
			mMethods[(type, name, argc)] = found;
			return found;
		}

		/// <summary>SendMessage: calls the method on every component of the object.</summary>
		internal static void Send(GameObject go, string method, SendMessageOptions options, params object[] args)
		{
			bool received = false;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!c.mDestroyed && Call(c, method, args)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Console.Out.WriteLine("SendMessage " + method + " has no receiver!");
			}
		}

		/// <summary>SendMessageUpwards: the object, then each of its parents.</summary>
		internal static void SendUpwards(GameObject go, string method)
		{
			for (Transform t = go.transform; t is not null; t = t.mParent)
			{
				Send(t.gameObject, method, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>Starts a coroutine: it runs at once to its first yield.</summary>
		internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { mOwner = owner, mRoutine = routine };
			if (Advance(r)) mRoutines.Add(r);
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			mRoutines.RemoveAll(r => ReferenceEquals(r.mOwner, owner));
		}

		/// <summary>Runs a coroutine to its next yield; null waits a frame, WaitForSeconds waits scaled time.</summary>
		static bool Advance(Routine r)
		{
			if (!r.mRoutine.MoveNext()) return false;
			WaitForSeconds wait = r.mRoutine.Current as WaitForSeconds;
			r.mFrame = mFrame;
			r.mResume = mTime + (wait is null ? 0.0 : wait.mSeconds);
			return true;
		}

		static void StepRoutines()
		{
			foreach (Routine r in mRoutines.ToArray())
			{
				if (!mRoutines.Contains(r)) continue;
				if (!r.mOwner || !r.mOwner.gameObject.ActiveInHierarchy) mRoutines.Remove(r);
				else if (mFrame > r.mFrame && mTime + 1e-6 >= r.mResume && !Advance(r)) mRoutines.Remove(r);
			}
		}

		/// <summary>Object.Destroy: the object goes at the end of the frame that is t seconds on.</summary>
		internal static void DestroyLater(Object o, float t)
		{
			mDestroys.Add(new KeyValuePair<Object, double>(o, mTime + t));
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy, then the object is gone (== null).</summary>
		internal static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go is not null)
			{
				Transform parent = go.transform.mParent;
				if (parent is null) mRoots.Remove(go);
				else parent.mChildren.Remove(go.transform);
				Destroyed(go);
			}
			else if (c is not null)
			{
				if (c is Transform) return;
				c.Sleep(true);
				if (c.mAwakeDone) Call(c, "OnDestroy");
				c.gameObject.mComponents.Remove(c);
				c.mDestroyed = true;
			}
			else o.mDestroyed = true;
		}

		static void Destroyed(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				c.Sleep(true);
				if (c.mAwakeDone) Call(c, "OnDestroy");
			}
			foreach (Transform t in go.transform.mChildren.ToArray()) Destroyed(t.gameObject);
			go.mDestroyed = true;
			foreach (Component c in go.mComponents) c.mDestroyed = true;
		}

		/// <summary>Marks an object and everything under it destroyed, without messages.</summary>
		internal static void Bury(Object o)
		{
			o.mDestroyed = true;
			GameObject go = o as GameObject;
			if (go is null) return;
			foreach (Component c in go.mComponents) c.mDestroyed = true;
			foreach (Transform t in go.transform.mChildren) Bury(t.gameObject);
		}

		/// <summary>Application.LoadLevel at the frame's end: every root not kept by DontDestroyOnLoad goes,
		/// then the scene table builds the level.</summary>
		static void LoadNow(string level)
		{
			Action build;
			if (!Scenes.TryGetValue(level, out build))
			{
				Console.Out.WriteLine("Level '" + level + "' couldn't be loaded: it is not in the scene table.");
				return;
			}
			foreach (GameObject go in mRoots.ToArray())
			{
				if (!go.mKeep) DestroyNow(go);
			}
			build();
		}
	}
}
