// Stand-in for the Flurry analytics plug-in (an analytics service; it cannot be had here): each call is recorded
// in Calls and printed as one line.
using System;
using System.Collections.Generic;

/// <summary>Flurry analytics: calls are recorded and printed.</summary>
public class FlurryAnalytics
{
	/// <summary>The calls made, in order.</summary>
	public static List<string> Calls = new List<string>();

	static FlurryAnalytics mInstance;

	/// <summary>The one analytics session (started on first call).</summary>
	public static FlurryAnalytics Instance()
	{
		if (mInstance == null) mInstance = new FlurryAnalytics();
		Record("FlurryAnalytics.Instance()");
		return mInstance;
	}

	/// <summary>Logs an event by name.</summary>
	public void LogEvent(string eventName)
	{
		Record("FlurryAnalytics.LogEvent(" + eventName + ")");
	}

	static void Record(string call)
	{
		Calls.Add(call);
		Console.Out.WriteLine(call);
	}
}
