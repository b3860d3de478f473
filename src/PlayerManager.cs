using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	static string[] carNames = { "Hatchback", "Coupe", "Roadster", "Pickup", "Muscle Car" };

	// The player's car.
	public GameObject PlayerObject;

	// The name of the car at that index.
	public static string GetCurrentCarString(int carIndex)
	{
		return carNames[carIndex];
	}
}
