// Stand-in for Unity's RuntimePlatform (Unity cannot be had here): the platforms the code tells apart.
namespace UnityEngine
{
	/// <summary>A platform a build runs on.</summary>
	public enum RuntimePlatform
	{
		WindowsPlayer,
		IPhonePlayer,
	}
}
