// Stand-in for Unity's Collider (Unity cannot be had here): what Physics.Raycast hits; made on demand, enabled.
namespace UnityEngine
{
	/// <summary>What a ray hits; a disabled collider is not hit.</summary>
	public class Collider : Component
	{
		/// <summary>Whether rays hit it.</summary>
		public bool enabled { get; set; } = true;
	}
}
