/// <summary>
/// Remembers which hint the player has earned, for the next loading screen to show.
/// </summary>
public class HintManager
{
	public enum HintSpecialType
	{
		NoDrifting,
		DifficultyTooLow,
		Crashes
	}

	public static HintManager instance = new HintManager();

	// The circumstance whose hint is shown next; null for none.
	public HintSpecialType? specialCircumstance;

	public void ActivateSpecialCircumstance(HintSpecialType type)
	{
		specialCircumstance = type;
		GUI_LoadingScreenHint.showHintOnLoad = true;
	}
}
