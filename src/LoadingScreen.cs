/*
 * Loads the scene queued in AutoFade in the background with activation held back. It activates the
 * scene once loading is nearly done and, when a hint is shown, at least 4.5 seconds have passed.
 * The static isLoading flag, combined with AutoFade's own, tells other code that a load is in
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class LoadingScreen : MonoBehaviour {

	AsyncOperation async;

	// to ensure loading screen shows up for at least n seconds
	float loadTime = 0f;
	static float LOAD_TIME_MIN_FOR_HINT = 4.5f;


	static bool isLoading = false;

	void Start()
	{
		print ("---------------------Loading Screen---------------------");
		StartCoroutine(Load());
	}

	void Update()
	{
		if (async != null)
		{
			loadTime += Time.deltaTime;

			// Unity stops progress at 0.9 while activation is held back, and ActivateScene ends
			// this branch by allowing activation. With a hint shown, a scene ready after 2 s still
			// waits until loadTime passes 4.5.
			if(async.progress >= 0.9f && !async.allowSceneActivation)
			{
				if (GUI_LoadingScreenHint.showHintOnLoad &&
					loadTime <= LOAD_TIME_MIN_FOR_HINT)
				{
					// not loaded, loading threshold has not passed
				}
				else
				{
					ActivateScene();
				}
			}
		}
		else
		{
			print ("error: async is null");
		}
	}

	IEnumerator Load()
	{
		yield return StartCoroutine( LoadNextLevel());

		print ("loading finished");
	}
	
	IEnumerator LoadNextLevel()
	{
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		isLoading = true;
		// A scene name takes precedence over the build index; both are cleared afterwards so a
		// later load does not reuse them.
		if (!string.IsNullOrEmpty(AutoFade.m_Instance.NavigateToSceneName)) 
		{
			if (Debug.isDebugBuild) 
			{
				Debug.Log("Loading scene: " + AutoFade.m_Instance.NavigateToSceneName);
			}
			async = SceneManager.LoadSceneAsync(AutoFade.m_Instance.NavigateToSceneName);
		}
		else 
		{
			async = SceneManager.LoadSceneAsync(AutoFade.m_Instance.NavigateToScene);
		}
		
		AutoFade.m_Instance.NavigateToScene = -1;
		AutoFade.m_Instance.NavigateToSceneName = null;

		async.allowSceneActivation = false;
		
		yield return async;
	}
	
	public void ActivateScene()
	{	
		AutoFade.FadeForFun(999, 0.1f, 1f, Color.white);
		async.allowSceneActivation = true;

		isLoading = false;
	}

	public static bool IsLoading()
	{
		return AutoFade.IsLoadingAScene() || isLoading;
	}
}
