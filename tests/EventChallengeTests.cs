/*
 * Tests the event-challenge manager by simulating races. StartRace builds the race scene's
 * managers and the player's car, then starts an event on a manager made from a registered prefab.
 * Drive sets the car's throttle and the drift and score state in PointsManager, then runs
 * one-second frames. The tests check the descriptions, the per-frame status strings, the
 * notifications, the completion counts saved across an engine reset, that replay playback is
 * ignored, that custom challenges belong to one event, and the achievements earned when every
 * challenge is done.
 */
using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventChallengeTests : World
{
	/// <summary>
	/// StartRace sets these so a test can change the score, the car's input and the night-event
	/// flag of the race it started.
	/// </summary>
	PointsManager points;
	CarController car;
	ScreenManager screen;

	// The engine's prefab, built as its file would hold it.
	public static EventChallengeManager RegisterManager()
	{
		GameObject prefab = new GameObject("EventChallengeManager");
		// Loads the same EventChallenges resource whose XML file the completionist test reads
		// straight from disk.
		prefab.AddComponent<EventChallengeManager>().itemDefs = Resources.Load<TextAsset>("EventChallenges/EventChallenges");
		// The prefab is registered before Instance() is called, and the save test registers it
		// again after Engine.Reset to get a new manager.
		Engine.RegisterAsset("EventChallenges/EventChallengeManager", prefab);
		return EventChallengeManager.Instance();
	}

	// The race scene's managers and the player's car, which the race would drive.
	EventChallengeManager StartRace(Leaderboard eventID)
	{
		AddLocalization();
		GameObject race = new GameObject("Race");
		// The object stays inactive while components are added and wired, so the fields are set
		// before Awake runs when it is activated.
		race.SetActive(false);
		LevelManager level = race.AddComponent<LevelManager>();
		level.playerManager = race.AddComponent<PlayerManager>();
		level.pointsManager = points = race.AddComponent<PointsManager>();
		level.screenManager = screen = race.AddComponent<ScreenManager>();
		race.AddComponent<GameEntryPoint>();
		car = new GameObject("Car").AddComponent<CarController>();
		level.playerManager.PlayerObject = car.gameObject;
		race.SetActive(true);
		EventChallengeManager manager = RegisterManager();
		manager.NotifyEventStarted(eventID);
		return manager;
	}

	// Seconds of racing at full throttle, drifting all the way.
	void Drive(int seconds, int score)
	{
		car.throttleInput = 1;
		points.currentDriftDuration = 1;
		// Banked points plus the combo make the score: Drive(20, 50000) gives 49,000 + 1,000 =
		// 50,000.
		points.bankedPoints = score - 1000;
		points.currentComboPoints = 1000;
		// Each frame lasts one second, so twenty frames give "20 s" of drifting and "00:20" of
		// race time.
		Frames(seconds, 1);
	}

	[Fact]
	public void DescriptionsComeFromTheXmlAndTable()
	{
		AddLocalization();
		EventChallengeManager manager = RegisterManager();
		Assert.Equal(new[] { "Score 50,000 points", "Reach a x3 multiplier", "Drift 10 times", "Drift for 30 seconds in total", "Finish in under 02:30" },
			manager.GetChallengeDescriptions(Leaderboard.Event1));
		Assert.Equal("Find 1 hidden swag", manager.GetChallengeDescriptions(Leaderboard.Event2)[4]);
		// An event with no definitions gets one placeholder line, not an empty array.
		Assert.Equal(new[] { "No Challenges Found!" }, manager.GetChallengeDescriptions((Leaderboard)99));
	}

	[Fact]
	public void ARaceCompletesShowsAndSavesChallenges()
	{
		EventChallengeManager manager = StartRace(Leaderboard.Event1);
		Text progress = new GameObject("Progress").AddComponent<Text>();
		progress.gameObject.AddComponent<EventChallengeProgress>().progressText = progress;
		points.multiplier = 3;
		points.numDrifts = 10;
		Drive(20, 50000);
		// The status strings, in order: score, multiplier, drift count, total drift time and
		// elapsed time.
		Assert.Equal(new[] { "50,000", "x3", "10", "20 s", "00:20" }, manager.GetChallengeStatusDescriptions());
		// Only the three goals already met send notifications: 20 s is short of the 30 s drift
		// goal, and the finish goal needs the event to end.
		Assert.Equal(new[] { "Score 50,000 points", "Reach a x3 multiplier", "Drift 10 times" }, EventNotification.messages);
		Assert.Equal("0/5", progress.text);

		manager.NotifyEventEnded(true);
		// Ending the finished race adds the under-02:30 finish to the three goals met, making 4,
		// while the drift-time goal stays missed.
		Assert.Equal("4/5", progress.text);
		// The player drifted the whole time, so no NoDrifting hint is set.
		Assert.Null(HintManager.instance.specialCircumstance);
		Engine.Reset();
		int total, done;
		// This is a new manager after the reset, so the 4 of 5 can only come from saved
		// PlayerPrefs.
		RegisterManager().GetEventChallengeInfo(Leaderboard.Event1, out total, out done);
		Assert.Equal(5, total);
		Assert.Equal(4, done);
	}

	[Fact]
	public void FinishOnlyGoalsNeedTheEventFinished()
	{
		EventChallengeManager manager = StartRace(Leaderboard.Event1);
		Frames(3);
		// The race ends unfinished after three frames with no drifting, so the finish goal fails
		// and no loading hint is flagged.
		manager.NotifyEventEnded(false);
		Assert.False(manager.GetChallengeCompletionStates(Leaderboard.Event1)[4]);
		Assert.False(GUI_LoadingScreenHint.showHintOnLoad);

		manager.NotifyEventStarted(Leaderboard.Event1);
		Frames(3);
		manager.NotifyEventEnded(true);
		Assert.True(manager.GetChallengeCompletionStates(Leaderboard.Event1)[4]);
		// The same run ended finished completes the finish goal and sets the NoDrifting hint.
		Assert.Equal(HintManager.HintSpecialType.NoDrifting, HintManager.instance.specialCircumstance);
		Assert.True(GUI_LoadingScreenHint.showHintOnLoad);

		// An event with no challenges after one that had them.
		manager.NotifyEventStarted((Leaderboard)99);
		// The test passes only if ending this empty event throws nothing.
		manager.NotifyEventEnded(true);
	}

	[Fact]
	public void ReplayPlaybackChangesNothing()
	{
		EventChallengeManager manager = StartRace(Leaderboard.Event2);
		// In playback, every notification, the custom completion and the driving below leave the
		// status at zero and complete nothing.
		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Playback;
		Action notify = () =>
		{
			manager.NotifyDonut();
			manager.NotifyClippingPoint(2500);
			manager.NotifyCrashed();
			manager.CompleteCustomChallenge("Event2", "c5");
		};
		notify();
		Drive(5, 40000);
		Assert.Equal(new[] { "0", "0", "0", "crashes: 0", "" }, manager.GetChallengeStatusDescriptions());
		manager.NotifyEventEnded(true);
		Assert.Equal(0, manager.GetNumChallengesComplete(Leaderboard.Event2));

		ReplayManager.Instance().CurrentState = ReplayManager.ReplayState.Idle;
		manager.NotifyEventStarted(Leaderboard.Event2);
		notify();
		// Back in Idle the same calls count: one donut, 2500 clipping points in two columns and
		// one crash.
		Assert.Equal(new[] { "1", "2500", "2500", "crashes: 1", "" }, manager.GetChallengeStatusDescriptions());
		// Completion is checked only after a frame has run.
		Frames(1);
		Assert.Equal(new[] { false, true, false, false, true }, manager.GetChallengeCompletionStates(Leaderboard.Event2));
	}

	[Fact]
	public void CustomChallengeCompletesOnlyInItsEvent()
	{
		EventChallengeManager manager = StartRace(Leaderboard.Event2);
		Frames(1);
		// The event id must match the running event, so Event1's c5 changes nothing in Event2.
		manager.CompleteCustomChallenge("Event1", "c5");
		Assert.False(manager.GetChallengeCompletionStates(Leaderboard.Event2)[4]);
		manager.CompleteCustomChallenge("Event2", "c5");
		Assert.True(manager.GetChallengeCompletionStates(Leaderboard.Event2)[4]);
		Assert.Equal(new[] { "Find 1 hidden swag" }, EventNotification.messages);
	}

	[Fact]
	public void CompletingEverythingUnlocksAchievementsAndTheNightEvent()
	{
		XDocument xml = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources/EventChallenges/EventChallenges.xml"));
		foreach (XElement e in xml.Root.Elements("events"))
		{
			// Saved keys join the event id and the challenge id, for example "Event1" + "c5" gives
			// "Event1c5".
			foreach (XElement c in e.Elements("challenge")) PlayerPrefs.SetInt((string)e.Attribute("eventID") + (string)c.Attribute("id"), 1);
		}
		// Clears one Event1 challenge so that only the finished race can complete the full set.
		PlayerPrefs.SetInt("Event1c5", 0);
		EventChallengeManager manager = StartRace(Leaderboard.Event1);
		screen.nightEvent = true;
		Frames(1);
		// One frame while the challenge is still open unlocks nothing.
		Assert.Empty(Platform.Get().unlockedAchievements);

		manager.NotifyEventEnded(true);
		// The night event and the full set each give an achievement, in this order, and the night
		// event is saved as unlocked for Event1.
		Assert.Equal(new[] { GameAchievementNames.MidnightMaster, GameAchievementNames.TheCompletionist }, Platform.Get().unlockedAchievements);
		Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.NIGHT_EVENT_UNLOCKED + "Event1", 0));
	}
}
