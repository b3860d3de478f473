using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event menu's progress display: "done/total" of its event's challenges.
/// </summary>
public class EventChallengeProgress : MonoBehaviour
{
	public Leaderboard eventID;
	public Text progressText;

	void Start()
	{
		UpdateText();
	}

	void UpdateText()
	{
		int numChallenges, numComplete;
		EventChallengeManager.Instance().GetEventChallengeInfo(eventID, out numChallenges, out numComplete);
		progressText.text = numComplete + "/" + numChallenges;
	}

	// Refreshes every progress display shown.
	public static void RefreshCompletedStates()
	{
		foreach (EventChallengeProgress p in FindObjectsOfType<EventChallengeProgress>())
		{
			p.UpdateText();
		}
	}

	// Once all the event's challenges are done, its night event is unlocked for good.
	public static void CheckNightEventUnlock(Leaderboard eventID, bool unlockAchievement)
	{
		int numChallenges, numComplete;
		EventChallengeManager.Instance().GetEventChallengeInfo(eventID, out numChallenges, out numComplete);
		if (unlockAchievement && numComplete == numChallenges)
		{
			SaveGame.SetInt(PlayerPrefsConstants.NIGHT_EVENT_UNLOCKED + eventID, 1);
			SaveGame.Save();
		}
	}
}
