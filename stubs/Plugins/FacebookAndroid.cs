// Stand-in for the Facebook plug-in for Android (a sign-in service; it cannot be had here): each call is
// recorded in Calls and printed as one line.
using System;
using System.Collections.Generic;

/// <summary>Facebook sign-in: calls are recorded and printed.</summary>
public class FacebookAndroid
{
	/// <summary>The calls made, in order.</summary>
	public static List<string> Calls = new List<string>();

	/// <summary>Starts the plug-in.</summary>
	public static void init(bool printKeyHash)
	{
		Record("FacebookAndroid.init(" + (printKeyHash ? "true" : "false") + ")");
	}

	/// <summary>Ends the signed-in session.</summary>
	public static void logout()
	{
		Record("FacebookAndroid.logout()");
	}

	static void Record(string call)
	{
		Calls.Add(call);
		Console.Out.WriteLine(call);
	}
}
