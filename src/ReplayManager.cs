/// <summary>
/// The one replay manager. Whatever plays a replay sets its state and the replay being played.
/// </summary>
public class ReplayManager
{
	public enum ReplayState
	{
		Idle,		// no replay plays
		Playback
	}

	public class ReplayData
	{
		public int carColor;
		public int carLivery;
	}

	static ReplayManager instance = new ReplayManager();

	public ReplayState CurrentState { get; set; }
	public ReplayData currentReplayData;

	public static ReplayManager Instance()
	{
		return instance;
	}

	public ReplayData CurrentReplayData()
	{
		return currentReplayData;
	}
}
