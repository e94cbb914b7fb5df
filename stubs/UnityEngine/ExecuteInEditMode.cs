// Stand-in for Unity's ExecuteInEditMode attribute (Unity cannot be had here): there is no editor here.
using System;

namespace UnityEngine
{
	/// <summary>The script also runs in the editor.</summary>
	public class ExecuteInEditMode : Attribute
	{
	}
}
