/// <summary>
/// Tutorial boxes; each value indexes the game manager's tutorial flags.
/// </summary>
public enum ETutorial
{
	T_Start1,
	T_Start2,
	T_Start3,
	T_Start4,
	T_Start5,
	T_Start6,
	T_Enemy,
	T_Radiation,
	T_Clear,
	T_LuckyShot,
	T_Venom,
	T_DayNight
}
