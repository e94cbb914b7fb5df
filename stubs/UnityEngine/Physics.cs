// Stand-in for Unity's Physics (Unity cannot be had here): a ray hits the object the host points at
// (Engine.Point) when it is active and its collider (made on demand) is enabled.
namespace UnityEngine
{
	/// <summary>Ray casts.</summary>
	public class Physics
	{
		/// <summary>Whether the ray hits the pointed object; hitInfo tells its collider.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity);
		}

		/// <summary>Whether the ray hits the pointed object; hitInfo tells its collider.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			GameObject pointed = Engine.mPointed;
			if (pointed == null || !pointed.ActiveInHierarchy) return false;
			Collider hit = pointed.GetComponent<Collider>();
			if (!hit.enabled) return false;
			hitInfo.mCollider = hit;
			return true;
		}
	}
}
