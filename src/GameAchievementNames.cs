/// <summary>
/// Names of the store platform's achievements.
/// </summary>
public static class GameAchievementNames
{
	public const string TheCompletionist = "TheCompletionist";
	public const string MidnightMaster = "MidnightMaster";
}
