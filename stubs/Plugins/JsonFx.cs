// Stand-in for the JsonFx JSON library (it cannot be had here): three screens import its namespace and use
// nothing from it, so only the namespace has to exist.
namespace Pathfinding.Serialization.JsonFx
{
	/// <summary>Placeholder: a namespace exists only with a type in it. Nothing uses it.</summary>
	internal static class JsonFx
	{
	}
}
