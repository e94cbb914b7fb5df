// Stand-in for Unity's Ray (Unity cannot be had here): a plain value; Physics.Raycast hits the pointed object.
namespace UnityEngine
{
	/// <summary>A ray from the camera through the pointer.</summary>
	public struct Ray
	{
	}
}
