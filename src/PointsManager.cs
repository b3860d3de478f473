using UnityEngine;

/// <summary>
/// The race's score; the race sets its numbers as the player drifts.
/// </summary>
public class PointsManager : MonoBehaviour
{
	// Seconds of the drift under way, 0 when not drifting.
	public float currentDriftDuration;
	public int numDrifts;
	public int bankedPoints;
	public int currentComboPoints;
	public int multiplier = 1;

	public int getTotalPointsIncludingCurrentCombo()
	{
		return bankedPoints + currentComboPoints;
	}

	public int GetMultiplier()
	{
		return multiplier;
	}
}
