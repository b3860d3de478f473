/*
 * Starts loading the scene at build index 5 in the background and logs when that load completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(5);
		yield return async;
		Debug.Log("Loading complete");
		if (async != null)
			async.allowSceneActivation = true;
	}
}
