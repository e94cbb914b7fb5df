/// <summary>
/// Outcome of using an item.
/// </summary>
public enum EItemUseage
{
	IU_None,
	IU_Succeed,
	IU_Used,
	IU_Failed
}
