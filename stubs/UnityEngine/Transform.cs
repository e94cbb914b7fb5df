// Stand-in for Unity's Transform (Unity cannot be had here): place and parent of a GameObject. FindChild with
// '/' paths finds a child, active or not, or makes the empty one that the absent scene would have held.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Place, parent and children of a GameObject.</summary>
	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized] internal Transform mParent;
		[System.NonSerialized] internal List<Transform> mChildren = new List<Transform>();

		/// <summary>Position relative to the parent.</summary>
		public Vector3 localPosition { get; set; }

		/// <summary>Rotation relative to the parent.</summary>
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		/// <summary>Scale relative to the parent.</summary>
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>World position: the parent's plus the local one.</summary>
		public Vector3 position
		{
			get { return mParent is null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent is null ? value : value - mParent.position; }
		}

		/// <summary>Rotation (kept as the local one).</summary>
		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		/// <summary>The parent (null: a scene root). A change may activate or deactivate the object.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent)) return;
				GameObject go = gameObject;
				bool was = go.ActiveInHierarchy;
				if (mParent is null) Engine.mRoots.Remove(go);
				else mParent.mChildren.Remove(this);
				mParent = value;
				if (value is null) Engine.mRoots.Add(go);
				else value.mChildren.Add(this);
				if (was != go.ActiveInHierarchy) go.Propagate(!was);
			}
		}

		/// <summary>The child at that '/' path, active or not; missing parts are made as empty children.</summary>
		public Transform FindChild(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = found.mChildren.Find(t => t.gameObject.name == part);
				if (next is null)
				{
					next = new GameObject(part).transform;
					next.parent = found;
				}
				found = next;
			}
			return found;
		}

		/// <summary>The child at that index.</summary>
		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		/// <summary>The children.</summary>
		public IEnumerator GetEnumerator()
		{
			return mChildren.ToArray().GetEnumerator();
		}

		/// <summary>Turns the object about its own axes by the angles in degrees.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z));
		}
	}
}
