using UnityEngine;

/// <summary>
/// The player's inputs on a car, 0 to 1.
/// </summary>
public class CarController : MonoBehaviour
{
	public float throttleInput;
	public float handbrakeInput;
}
