/// <summary>
/// Keys of the values kept with SaveGame.
/// </summary>
public static class PlayerPrefsConstants
{
	public const string SELECTED_COLOR = "SELECTED_COLOR";
	public const string SELECTED_LIVERY = "SELECTED_LIVERY";
	public const string SELECTED_CAR = "SELECTED_CAR";
	public const string GAME_SETTINGS_DIFFICULTY = "GAME_SETTINGS_DIFFICULTY";
	// Followed by the event's name; 1 once its night event is unlocked.
	public const string NIGHT_EVENT_UNLOCKED = "NIGHT_EVENT_UNLOCKED_";
}
