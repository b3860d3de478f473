public static class GameStates
{
	public enum CURRENT_STATE
	{
		RUNNING,
		PAUSED
	}

	/// <summary>
	/// Static, so it outlives scene loads; every run starts as RUNNING.
	/// </summary>
	public static CURRENT_STATE currentState = CURRENT_STATE.RUNNING;
}
