/// <summary>
/// Difficulty of a game; saved as an int, so the order is fixed. The names are the leaderboard ids.
/// </summary>
public enum EGameDifficulty
{
	GD_Easy,
	GD_Medium,
	GD_Classic
}
