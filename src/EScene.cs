/// <summary>
/// The scenes whose screens CUIManager makes.
/// </summary>
public enum EScene
{
	S_Menu,
	S_Game,
	S_MotionGraphic
}
