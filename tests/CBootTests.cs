using Xunit;

/// <summary>
/// The boot and the screen manager, as the host starts them.
/// </summary>
public class CBootTests
{
	[Fact]
	public void MenuScreensAreMadeAndSwitched()
	{
		CSession.Boot();
		string sShown = CSession.Do("show", "wait 6", "show", "click MainMenu/Button_About", "show");

		int nSplash = sShown.IndexOf("screen: GTN");
		int nMenu = sShown.IndexOf("screen: MainMenu");
		int nAbout = sShown.IndexOf("screen: About");
		Assert.True(nSplash >= 0 && nSplash < nMenu && nMenu < nAbout, sShown);
		// The main menu's OnEnable ran when it was entered: without a save, Continue is disabled.
		Assert.Contains("disabled MainMenu/GUILayer/Anchor - Left/Button_Continue", sShown);
		Assert.Equal("About", CUIManager.ActiveScreen);
	}
}
