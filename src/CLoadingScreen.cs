/// <summary>
/// A game screen that adds nothing to CGameScreen.
/// </summary>
public class CLoadingScreen : CGameScreen
{
}
