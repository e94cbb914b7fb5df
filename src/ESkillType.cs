/// <summary>
/// The player's skill, picked by a d6 roll as (ESkillType)(roll - 1); saved as an int. The names are text keys.
/// </summary>
public enum ESkillType
{
	ST_Melee,
	ST_Reflexes,
	ST_Marksman,
	ST_Endurance,
	ST_Climbing,
	ST_Hiding
}
