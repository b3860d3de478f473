using UnityEngine;
using System.Collections;

/// <summary>
/// The screen fader; it lasts across scenes and holds the scene that the loading screen goes to.
/// </summary>
public class AutoFade : MonoBehaviour
{
	public static AutoFade m_Instance;

	// Build index of the scene to go to, -1 for none.
	public int NavigateToScene = -1;
	// Name of the scene to go to, null for none.
	public string NavigateToSceneName;

	// What a renderer draws over the screen: the colour, and how opaque it is (0 to 1).
	Color m_FadeColor;
	float m_FadeAmount = 0f;

	void Awake()
	{
		// The first AutoFade to wake is the one kept across loads.
		if (m_Instance == null)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	// Fades out to the colour and back in, over those seconds; no scene is loaded. The depth it
	// draws at is the renderer's.
	public static void FadeForFun(int drawDepth, float fadeOutTime, float fadeInTime, Color color)
	{
		m_Instance.m_FadeColor = color;
		m_Instance.StartCoroutine(m_Instance.Fade(fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(float fadeOutTime, float fadeInTime)
	{
		for (float t = 0f; t < fadeOutTime; t += Time.deltaTime)
		{
			m_FadeAmount = t / fadeOutTime;
			yield return null;
		}
		for (float t = 0f; t < fadeInTime; t += Time.deltaTime)
		{
			m_FadeAmount = 1f - t / fadeInTime;
			yield return null;
		}
		m_FadeAmount = 0f;
	}

	// True while a scene to go to is set and the loading screen has not taken it yet.
	public static bool IsLoadingAScene()
	{
		return m_Instance != null && (m_Instance.NavigateToScene != -1 || !string.IsNullOrEmpty(m_Instance.NavigateToSceneName));
	}
}
