using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the host's own command handling, one test at a time (the game's state
/// is static), and hands back what the session printed.
/// </summary>
public static class CSession
{
	/// <summary>
	/// Boots the game as the host does, on a new PlayerPrefs file unless bKeepPrefs is set (a
	/// restart of the program), and returns what the boot printed.
	/// </summary>
	public static string Boot(bool bKeepPrefs = false, int? nSeed = 1)
	{
		if (!bKeepPrefs)
		{
			Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		}
		// A new run of the program starts with no sounds registered, no analytics listener, no
		// game and the default difficulty: the sound manager registers its sounds and the listener
		// keeps its first object once per run, and the game and its difficulty live in statics.
		typeof(CSoundManager).GetField("mSFX", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(FlurryAnalyticsListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		CGameManager.mpGame = null;
		CGameManager.meGameDifficulty = EGameDifficulty.GD_Easy;
		return Capture(() => CHost.Boot(nSeed));
	}

	/// <summary>
	/// Runs the command lines and returns what they printed.
	/// </summary>
	public static string Do(params string[] lines)
	{
		return Capture(() =>
		{
			foreach (string sLine in lines)
			{
				CHost.Execute(sLine);
			}
		});
	}

	private static string Capture(Action pAction)
	{
		TextWriter pOld = Console.Out;
		StringWriter pOut = new StringWriter();
		Console.SetOut(pOut);
		try
		{
			pAction();
		}
		finally
		{
			Console.SetOut(pOld);
		}
		return pOut.ToString();
	}
}
