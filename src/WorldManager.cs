using UnityEngine;

/// <summary>
/// The free-roam world's entry point.
/// </summary>
public class WorldManager : MonoBehaviour
{
	// The free-roam world's player manager.
	public static PlayerManager playerManager;

	void Awake()
	{
		playerManager = GetComponent<PlayerManager>();
	}
}
