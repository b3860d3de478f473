using UnityEngine;
using UnityEngine.SceneManagement;

public class HiddenSwagScript : MonoBehaviour 
{

	// Update is called once per frame
	void Update () 
	{
		// Spins about the vertical axis at 100 degrees per second, whatever the frame rate.
		transform.Rotate (Vector3.up * Time.deltaTime * 100);
	}

	void OnTriggerEnter(Collider other) 
	{
		// A car drove into it: collected, it disappears.
		gameObject.SetActive(false);
	}

}
