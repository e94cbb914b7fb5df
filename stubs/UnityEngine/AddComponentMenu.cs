// Stand-in for Unity's AddComponentMenu attribute (Unity cannot be had here): the editor menu place of a script.
using System;

namespace UnityEngine
{
	/// <summary>Where a script shows in the editor's component menu.</summary>
	public class AddComponentMenu : Attribute
	{
		/// <summary>The menu path.</summary>
		public AddComponentMenu(string menuName)
		{
		}
	}
}
