// Stand-in for Unity's RaycastHit (Unity cannot be had here): what Physics.Raycast hit.
namespace UnityEngine
{
	/// <summary>What a ray hit.</summary>
	public struct RaycastHit
	{
		internal Collider mCollider;

		/// <summary>The collider hit.</summary>
		public Collider collider
		{
			get { return mCollider; }
		}
	}
}
