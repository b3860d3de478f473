using UnityEngine;

/// <summary>
/// The hint on the loading screen.
/// </summary>
public class GUI_LoadingScreenHint : MonoBehaviour
{
	// Whether the next loading screen shows a hint; set when one is earned.
	public static bool showHintOnLoad = false;
}
