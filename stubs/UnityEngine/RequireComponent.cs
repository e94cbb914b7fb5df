// Stand-in for Unity's RequireComponent attribute (Unity cannot be had here): a component the script needs
// beside it (GetComponent makes widget types on demand here).
using System;

namespace UnityEngine
{
	/// <summary>A component needed beside the script.</summary>
	public class RequireComponent : Attribute
	{
		/// <summary>The needed type.</summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}
