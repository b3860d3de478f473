using UnityEngine;

/// <summary>
/// The race's managers, set in the race scene.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public PlayerManager playerManager;
	public PointsManager pointsManager;
	public ScreenManager screenManager;
}
