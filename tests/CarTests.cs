using UnityEngine;
using Xunit;

public class CarTests : World
{
	static Color MaterialColor(int id)
	{
		return Resources.Load<Material>("Materials/" + CarColorStrings.carColors[id]).color;
	}

	[Fact]
	public void LoadCarColorShowsSavedReplayOrNewRandomColour()
	{
		SaveGame.SetInt(PlayerPrefsConstants.SELECTED_COLOR, 1);
		GameObject car = new GameObject("Car");
		MeshRenderer body = car.AddComponent<MeshRenderer>();
		LoadCarColor color = car.AddComponent<LoadCarColor>();
		// One frame lets the component apply the saved colour before the check.
		Frames(1);
		Assert.Equal(new Color(0.1f, 0.2f, 0.8f, 1), body.material.color);

		// In playback the replay's recorded colour overrides the saved one.
		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Playback;
		ReplayManager.Instance().currentReplayData = new ReplayManager.ReplayData { carColor = 4 };
		color.Load();
		Assert.Equal(MaterialColor(4), body.material.color);

		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Idle;
		// Thirty draws: each random colour must differ from the previous one, be saved, and be
		// shown.
		for (int i = 0; i < 30; i++)
		{
			int last = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR, 0);
			color.LoadAndSaveRandomColor();
			int id = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR, 0);
			Assert.NotEqual(last, id);
			Assert.Equal(MaterialColor(id), body.material.color);
		}

		MeshRenderer ghostBody = new GameObject("Ghost").AddComponent<MeshRenderer>();
		// Ghost cars ignore the saved colour and stay white.
		ghostBody.gameObject.AddComponent<LoadCarColor>().isGhost = true;
		Frames(1);
		Assert.Equal(Color.white, ghostBody.material.color);
	}

	[Fact]
	public void LoadLiveryShowsOnlyTheSavedReplayOrNewLivery()
	{
		SaveGame.SetInt(PlayerPrefsConstants.SELECTED_LIVERY, 2);
		GameObject car = new GameObject("Car");
		// Slot 0 stays null so livery numbers match array indexes 1 to 3.
		GameObject[] liveries = new GameObject[4];
		for (int i = 1; i <= 3; i++)
		{
			liveries[i] = new GameObject("Livery" + i);
			liveries[i].transform.parent = car.transform;
		}
		LoadLivery livery = car.AddComponent<LoadLivery>();
		Assert.Equal(new[] { false, true, false }, new[] { liveries[1].activeSelf, liveries[2].activeSelf, liveries[3].activeSelf });

		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Playback;
		ReplayManager.Instance().currentReplayData = new ReplayManager.ReplayData { carLivery = 3 };
		// Toggling the car reloads the livery, which must now come from the replay.
		car.SetActive(false);
		car.SetActive(true);
		Assert.Equal(new[] { false, false, true }, new[] { liveries[1].activeSelf, liveries[2].activeSelf, liveries[3].activeSelf });

		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Idle;
		livery.LoadAndSaveRandomLivery();
		int saved = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0);
		// A new random livery must differ from the one saved before it.
		Assert.NotEqual(2, saved);
		for (int i = 1; i <= 3; i++) Assert.Equal(i == saved, liveries[i].activeSelf);
	}

	[Fact]
	public void HiddenSwagSpinsAndIsCollected()
	{
		GameObject swag = new GameObject("Swag");
		swag.AddComponent<HiddenSwagScript>();
		// Two 0.25 s frames make 0.5 s, which must leave the swag turned 50 degrees, checked to
		// three places.
		Frames(2, 0.25f);
		Assert.Equal(50f, swag.transform.eulerAngles.y, 3);

		// Any collider entering the trigger collects the swag and hides it.
		swag.SendMessage("OnTriggerEnter", new GameObject("Car").AddComponent<Collider>());
		Assert.False(swag.activeSelf);
	}
}
