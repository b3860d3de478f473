using UnityEngine;

public class ScreenManager : MonoBehaviour
{
	/// <summary>
	/// Public, so the scene or a test can mark a race as a night event.
	/// </summary>
	public bool nightEvent;

	public bool IsNightEvent()
	{
		return nightEvent;
	}
}
