// Stand-in for the Twitter plug-in for Android (a sign-in service; it cannot be had here): each call is
// recorded in Calls and printed as one line (the consumer secret is not printed).
using System;
using System.Collections.Generic;

/// <summary>Twitter sign-in: calls are recorded and printed.</summary>
public class TwitterAndroid
{
	/// <summary>The calls made, in order.</summary>
	public static List<string> Calls = new List<string>();

	/// <summary>Starts the plug-in with the app's keys.</summary>
	public static void init(string consumerKey, string consumerSecret)
	{
		string call = "TwitterAndroid.init(" + consumerKey + ")";
		Calls.Add(call);
		Console.Out.WriteLine(call);
	}
}
