using System;
using System.IO;
using Xunit;

/// <summary>
/// The host's session, as a new user starts it: the boot, the screen manager and the commands.
/// </summary>
public class CHostTests
{
	[Fact]
	public void SessionShowsSplashMenuAboutAndQuits()
	{
		CSession.Boot();
		string sShown = CSession.Do("show", "key Space", "show", "click MainMenu/Button_About", "show", "click About/Button_Back", "show");

		int nSplash = sShown.IndexOf("screen: GTN");
		int nMenu = sShown.IndexOf("screen: MainMenu");
		int nAbout = sShown.IndexOf("screen: About");
		Assert.True(nSplash >= 0 && nSplash < nMenu && nMenu < nAbout && sShown.LastIndexOf("screen: MainMenu") > nAbout, sShown);
		// The main menu's OnEnable ran when it was entered: without a save, Continue and Load are disabled.
		Assert.Contains("disabled MainMenu/GUILayer/Anchor - Left/Button_Continue", sShown);
		Assert.Contains("disabled MainMenu/GUILayer/Anchor - Left/Button_Load", sShown);

		string sPrefs = Environment.GetEnvironmentVariable("GAME_PREFS");
		Assert.False(CHost.Execute("quit"));
		Assert.True(File.Exists(sPrefs));
	}
}
