using UnityEngine;

/// <summary>
/// The race scene's entry point.
/// </summary>
public class GameEntryPoint : MonoBehaviour
{
	// The running race's level manager.
	public static LevelManager levelManager;

	void Awake()
	{
		levelManager = GetComponent<LevelManager>();
	}
}
