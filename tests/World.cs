using UnityEngine;
using Xunit;

// The stand-in engine is one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in an empty world with nothing saved, as a new player's first run.
public abstract class World
{
	protected World()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Idle;
		GUI_LoadingScreenHint.showHintOnLoad = false;
		HintManager.instance.specialCircumstance = null;
		EventNotification.messages.Clear();
		Platform.Get().unlockedAchievements.Clear();
	}

	// The first scene's Localization with its FontHolder, as the scene file sets them up.
	protected static FontHolder AddLocalization(TextAsset table = null)
	{
		GameObject go = new GameObject("Localization");
		go.SetActive(false);
		go.AddComponent<Localization>().textCSV = table ?? Resources.Load<TextAsset>("Localization");
		FontHolder fonts = go.AddComponent<FontHolder>();
		foreach (var field in typeof(FontHolder).GetFields())
		{
			if (field.FieldType == typeof(Font)) field.SetValue(fonts, new Font { name = field.Name });
		}
		go.SetActive(true);
		return fonts;
	}

	protected static void Frames(int count, float deltaTime = 0.1f)
	{
		for (int i = 0; i < count; i++) Engine.RunFrame(deltaTime);
	}
}
