using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leaderboard menu's list of its event's challenges, a line each.
/// </summary>
public class LeaderboardSelectOptions : MonoBehaviour
{
	public Leaderboard selectedEvent;
	public Text challengesText;

	void Start()
	{
		RefreshChallenges();
	}

	public void RefreshChallenges()
	{
		challengesText.text = string.Join("\n", EventChallengeManager.Instance().GetChallengeDescriptions(selectedEvent));
	}
}
