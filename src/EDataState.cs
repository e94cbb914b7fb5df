/// <summary>
/// Mode of the save/load screen.
/// </summary>
public enum EDataState
{
	DS_Load,
	DS_Save
}
