// Stand-in for Unity's Debug (Unity cannot be had here): Log prints one line to standard output.
using System;

namespace UnityEngine
{
	/// <summary>Logging.</summary>
	public class Debug
	{
		/// <summary>Prints the message as one line on standard output.</summary>
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}
	}
}
