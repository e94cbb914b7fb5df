// Stand-in for Unity's Object (Unity cannot be had here): the base of every engine object. A destroyed object
// equals null and converts to false; Destroy, Instantiate and the look-ups work on the stand-in's scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of every engine object: a name, and null once destroyed.</summary>
	public class Object
	{
		/// <summary>Set when the object is destroyed; from then on it equals null.</summary>
		[NonSerialized] internal bool mDestroyed;
		string mName = "";

		/// <summary>The object's name.</summary>
		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		static bool Dead(Object o)
		{
			return o is null || o.mDestroyed;
		}

		/// <summary>Equal when the same object, or when both are null or destroyed.</summary>
		public static bool operator ==(Object a, Object b)
		{
			return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		}

		/// <summary>Not equal: see ==.</summary>
		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>False for null and for a destroyed object.</summary>
		public static implicit operator bool(Object exists)
		{
			return !Dead(exists);
		}

		/// <summary>Destroys the object at the end of this frame.</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object at the end of the frame t seconds on.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (!Dead(obj)) Engine.DestroyLater(obj, t);
		}

		/// <summary>Destroys the object at once.</summary>
		public static void DestroyImmediate(Object obj)
		{
			if (!Dead(obj)) Engine.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (go is not null) go.mKeep = true;
		}

		/// <summary>The live components of that type on active objects, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.AllComponents().FindAll(c => !c.mDestroyed && type.IsInstanceOfType(c) && c.gameObject.ActiveInHierarchy);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		/// <summary>A clone of a GameObject (or of a component's GameObject) with its hierarchy, components and
		/// their field values; references inside the hierarchy point at the clone's own parts. The clone is an
		/// active root named original.name + "(Clone)", and its components get Awake and OnEnable.</summary>
		public static Object Instantiate(Object original)
		{
			return Clone(original, null, default(Quaternion));
		}

		/// <summary>Instantiate, placed at position with rotation.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.mActiveSelf = true;
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			Engine.mRoots.Add(copy);
			copy.Propagate(true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.mActiveSelf = source.mActiveSelf;
			copy.mTag = source.mTag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.mGameObject = copy;
				copy.mComponents.Add(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.mChildren)
			{
				Transform childCopy = CopyTree(child.gameObject, map).transform;
				childCopy.mParent = copy.transform;
				copy.transform.mChildren.Add(childCopy);
			}
			return copy;
		}

		/// <summary>Copies what Unity would serialise: public fields, and the stand-in types' own state; not
		/// delegates nor [NonSerialized] fields.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || Engine.IsStandIn(t)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o is not null) return map.TryGetValue(o, out Object copy) ? copy : o;
			Array array = value as Array;
			if (array is not null && array.Rank == 1)
			{
				Array copies = (Array)array.Clone();
				for (int i = 0; i < copies.Length; i++) copies.SetValue(Remap(array.GetValue(i), map), i);
				return copies;
			}
			IList list = value as IList;
			if (list is not null && value.GetType().IsGenericType)
			{
				IList copies = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copies.Add(Remap(item, map));
				return copies;
			}
			return value;
		}
	}
}
