/*
 * Tracks per-race challenge progress for events defined in an XML asset, and stores which
 * challenges are complete through SaveGame. Instance() creates the singleton from a Resources
 * prefab and deserializes the definitions once. NotifyEventStarted finds the event, creates fresh
 * EventInstanceData and loads the saved completion states. During the race, gameplay code calls
 * the Notify methods to bump counters, while Update samples car input and points each frame and
 * marks any challenge whose condition holds. NotifyEventEnded sets roundFinished, runs one last
 * Update so end-of-race challenges can pass, then saves the states and checks hints and
 * achievements; replay playback is ignored throughout.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour so that Unity calls Update every frame; Instance() keeps its object alive across
/// scene loads.
/// </summary>
public class EventChallengeManager : MonoBehaviour
{
    // event types
    public enum EventChallengeType
    {
        /// <summary>
        /// XmlSerializer reads the XML type attribute by these member names, so renaming a member
        /// changes which XML text parses.
        /// </summary>
        score = 0,                      // achieve x score
        multiplier = 1,                 // reach x multiplier
        clipping_points = 2,            // achieve x clipping points
        bonus_blocks = 3,               // smash x bonus blocks
        spin_zones = 4,                 // complete x spin zones
        donuts = 5,                     // complete x donuts
        clipping_point_bonus = 6,       // get a bonus of x from clipping points
        clipping_point_bonus_total = 7, // get x points from clipping points
        score_no_collisions = 8,        // get x score with no collisions
        drift_time_total = 9,           // drift x seconds total
        drift_time_single = 10,         // drift x seconds in a single drift
        num_drifts = 11,                // complete x drifts
        handbrake_uses = 12,            // use x handbrakes
        score_no_handbrake = 13,        // get x score without using any handbrakes
        fall_into_water = 14,           // fall into water x times
        use_x_vehicle = 15,             // complete event with car x
        complete_full_throttle = 16,    // complete event with full throttle
        full_throttle_with_points = 17, // complete event with full throttle + x score
        track_time = 18,                // achieve a track time of x seconds
        track_time_no_crash = 19,       // achieve a track time of x seconds while not crashing.
        points_from_drift_lines = 20,   // get x points from drift lines,
        execute_x_perfect_drift_lines = 21,     // execute x perfect drift lines
        custom = 22                    // special challenges for certain events
    };

    // set this to allow a little wiggle room for not hitting the throttle exactly in theory due to input manager issues
    static float FULL_THROTTLE_THRESHOLD = 0.85f;
    /// <summary>
    /// A race still counts as full throttle while fewer than 10 frames had throttle below 0.85: 9
    /// such frames pass, 10 fail. Because this is a frame count, the allowed time shrinks at higher
    /// frame rates.
    /// </summary>
    static int FULL_THROTTLE_GRACE_FRAMES = 10;

    //these classes are the data format used in the events.xml file	
    public class ChallengeDef
    {
        /// <summary>
        /// If the type attribute is absent, the initializer stays and the challenge is a score
        /// challenge.
        /// </summary>
        [XmlAttribute("type")]
        public EventChallengeType challengeType = 0;

        /// <summary>
        /// This is joined to the event name to form the save key, and CompleteCustomChallenge
        /// matches against it, so it must be unique within one event.
        /// </summary>
        [XmlAttribute("id")]
        public string challengeID;

        /// <summary>
        /// The meaning depends on the type: points, a count, seconds, or a car index for
        /// use_x_vehicle.
        /// </summary>
        [XmlAttribute("goal")]
        public int goal = 0;

        /// <summary>
        /// Only custom challenges read this; it is used as a format string, with goal passed as
        /// {0}.
        /// </summary>
        [XmlAttribute("desc")]
        public string customDescription;
    }

    [System.Serializable]
    public class EventDef
    {
        /// <summary>
        /// Parsed by Leaderboard member name. Its ToString is the save-key prefix and is what
        /// CompleteCustomChallenge compares against.
        /// </summary>
        [XmlAttribute("eventID")]
        public Leaderboard eventID = 0;

        /// <summary>
        /// With XmlElement, each challenge element sits directly inside its event element with no
        /// wrapper, under the field name challenge.
        /// </summary>
        [XmlElement]
        public ChallengeDef[] challenge;
    }

    [System.Serializable]
    public class EventChallengeDefinitions
    {
        /// <summary>
        /// The root element takes the class name, and each event appears as a direct events child
        /// element.
        /// </summary>
        [XmlElement]
        public EventDef[] events;
    }

    //this class is used to store the state of the event variables while the event is in progress.
    public class EventInstanceData
    {
        public int numClippingPoints = 0;
        public int numBonusBlocks = 0;
        public int numSpinZones = 0;
        public int numDonuts = 0;
        public int bestClippingPointBonus = 0;
        public int pointsFromClippingPoints = 0;
        public int numCrashes = 0;
        public float longestDrift = 0;
        public float totalDriftTime = 0;
        public int numHandbrakeUses = 0;
        /// <summary>
        /// Edge detection: only a frame where the handbrake goes from released to pressed adds a
        /// use.
        /// </summary>
        public bool lastFrameUsingHandbrake = false;
        /// <summary>
        /// Starts at 1, so a multiplier goal of 1 is met on the first running frame.
        /// </summary>
        public int highestMultiplier = 1;
        public float maxThrottle = 0;
        /// <summary>
        /// Counts running frames with throttle below FULL_THROTTLE_THRESHOLD; the full-throttle
        /// challenges compare it with FULL_THROTTLE_GRACE_FRAMES.
        /// </summary>
        public int nonFullThrottleFrames = 0;
        public int score = 0;
        public int numDrifts = 0;
        public int numFallsIntoWater = 0;
        /// <summary>
        /// Read once, at event start, from the selected-car setting.
        /// </summary>
        public int carIndex = 0;
        /// <summary>
        /// Summed from Time.deltaTime only on frames where Update evaluates challenges.
        /// </summary>
        public float trackTime = 0;

        public int pointsFromDriftLines = 0;
        public int perfectDriftLines = 0;

        /// <summary>
        /// Set by NotifyEventEnded before the final Update, so the end-only challenges can refuse a
        /// quit race.
        /// </summary>
        public bool quitEventEarly = false;
        public bool finishedAnyChallenges = false;
    };


    // singleton instance.
    private static EventChallengeManager instance;
    /// <summary>
    /// The XML asset set on the prefab. LoadData reads it once, and when it is unassigned no events
    /// are defined.
    /// </summary>
    public TextAsset itemDefs;

    // variables relating to what's happening in the current event.
    EventDef currentEvent;
    /// <summary>
    /// Holds one entry per challenge, in the same order as currentEvent.challenge, so index i means
    /// the same challenge in both. GetChallengeCompletionStates hands out this same list for the
    /// running event.
    /// </summary>
    List<bool> currentEventCompletionStates;
    EventInstanceData currentEventData;
    /// <summary>
    /// Set by NotifyEventEnded. It lets the vehicle, full-throttle and track-time challenges pass.
    /// </summary>
    bool roundFinished = false;
    /// <summary>
    /// Update evaluates challenges only while this is true. It is cleared after the end-of-race
    /// save, so later frames do nothing.
    /// </summary>
    bool challengesActive = false;

    // these are the read-only data values - they shouldn't change while the game is running.
    EventChallengeDefinitions challengeDefinitions;



    /// <summary>
    /// Singleton accessor
    /// </summary>
    public static EventChallengeManager Instance()
    {
        // Unity's bool conversion treats a destroyed component as false, so a destroyed instance
        // is replaced as well as a missing one.
        if (!instance)
        {
            GameObject prefab = (GameObject)Resources.Load("EventChallenges/EventChallengeManager");
            instance = Instantiate(prefab).GetComponent<EventChallengeManager>();
            // DontDestroyOnLoad on a component keeps its whole GameObject across scene loads,
            // along with the loaded definitions and race state.
            DontDestroyOnLoad(instance);
            // Runs after instantiation because itemDefs comes from the prefab's serialized field.
            instance.LoadData();
        }

        return instance;
    }



    /// <summary>
    /// Returns one localized goal text per challenge, in XML order. For an unknown event it returns
    /// a single error line instead of an empty list.
    /// </summary>
    public List<string> GetChallengeDescriptions(Leaderboard eventID)
    {
        EventDef @event = FindEvent(eventID);
        if (@event != null)
        {
            List<string> challengeDescriptions = new List<string>(@event.challenge.Length);
            for (int i = 0; i < @event.challenge.Length; ++i)
            {
                challengeDescriptions.Add(GetDescriptionForChallenge(@event.challenge[i]));
            }
            return challengeDescriptions;
        }
        List<string> errDesc = new List<string>(1);

        errDesc.Add("No Challenges Found!");
        return errDesc;
    }

    /// <summary>
    /// Returns progress text for the running event, or null before any event has started.
    /// currentEventData is not cleared at the end of a race, so after NotifyEventEnded this still
    /// reports the last race.
    /// </summary>
    public List<string> GetChallengeStatusDescriptions()
    {
        if (currentEvent != null && currentEventData != null)
        {
            List<string> challengeDescriptions = new List<string>(currentEvent.challenge.Length);
            for (int i = 0; i < currentEvent.challenge.Length; ++i)
            {
                challengeDescriptions.Add(GetChallengeProgressDescription(currentEvent.challenge[i]));
            }
            return challengeDescriptions;
        }

        return null;
    }

    public void GetEventChallengeInfo(Leaderboard eventID, out int numChalleges, out int numComplete)
    {

        // An unknown event yields an empty list here, so it reports 0 challenges and 0 complete.
        List<bool> challengesComplete = GetChallengeCompletionStates(eventID);
        numChalleges = challengesComplete.Count;
        numComplete = 0;

        for (int i = 0; i < numChalleges; ++i)
        {
            if (challengesComplete[i] == true)
            {
                numComplete++;
            }
        }


    }


    /// <summary>
    /// For the running event, this returns the live list, so completions made during the race show
    /// before they are saved. Other events are read fresh from SaveGame on every call.
    /// </summary>
    public List<bool> GetChallengeCompletionStates(Leaderboard eventID)
    {
        if (currentEvent != null && currentEvent.eventID == eventID)
        {
            return currentEventCompletionStates;
        }

        EventDef @event = FindEvent(eventID);
        if (@event != null)
        {
            return LoadCompletionStates(@event);
        }

        // if all else fails, send back an empty list.
        Debug.LogWarning("ERROR: couldn't find event challenge completion states for: " + eventID);
        // The argument sets capacity, not count, so this list has Count 0.
        return new List<bool>(1);
    }

    /// <summary>
    /// Counts the true entries; for example, states true, false, true, false, false give 2.
    /// </summary>
    public int GetNumChallengesComplete(Leaderboard eventID)
    {
        List<bool> challengeCompletionStates = GetChallengeCompletionStates(eventID);
        int numChallenges = challengeCompletionStates.Count;

        int num = 0;
        for (int i = 0; i < numChallenges; ++i)
        {
            if (challengeCompletionStates[i])
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// This is the number of challenges the event defines, or 0 for an unknown event.
    /// </summary>
    public int GetNumChallenges(Leaderboard eventID)
    {
        List<bool> challengeCompletionStates = GetChallengeCompletionStates(eventID);
        return challengeCompletionStates.Count;
    }




    /// <summary>
    /// Notification that a race has begun - sets up event state for this race if it had configured event challenges.
    /// </summary>
    public void NotifyEventStarted(Leaderboard eventID)
    {
        // Set before the lookup, so they are reset even when the event has no definition.
        challengesActive = true;
        roundFinished = false;
        this.currentEvent = FindEvent(eventID);

        // With no definition, currentEvent and currentEventData are cleared, and Update and the
        // notify methods then do nothing for this race.
        if (this.currentEvent == null)
        {
            Debug.LogWarning("Couldn't find Challenge event definition for: " + eventID);
            currentEventData = null;
            return;
        }

        // A fresh object resets every counter from the previous race.
        currentEventData = new EventInstanceData();
        // Challenges already saved as complete start out true, so Update skips them and does not
        // announce them again.
        currentEventCompletionStates = LoadCompletionStates(this.currentEvent);

        // Defaults to car 0 when nothing is saved. use_x_vehicle compares this against goal at the
        // end.
        currentEventData.carIndex = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_CAR, 0);

    }

    /// <summary>
    /// Notification that a race has ended - updates event state completion values if this race had configured event challenges.
    /// </summary>
    public void NotifyEventEnded(bool finishedEvent)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("EventChallengeManager.NotifyEventEnded");
        }

        // Set before the replay check, so it becomes true even when playback returns early below.
        roundFinished = true;

        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        // This is null when the event had no definition or no event was started, and nothing is
        // saved in that case.
        if (currentEventData == null)
        {
            Debug.LogError("CurrentEventData was null in EventChallengeManager.NotifyEventEnded!");
            return;
        }

        // This must be set before the Update call below, because the end-only checks read it.
        currentEventData.quitEventEarly = !finishedEvent;

        // do this before everything else so we don't have to duplicate completion logic for this state.
        Update();

        if (currentEvent != null)
        {
            if (currentEventCompletionStates != null)
            {
                // This writes every state, including ones that were already true, then refreshes
                // EventChallengeProgress.
                SaveCompletionStates(currentEvent, currentEventCompletionStates);
            }
        }

        // Cleared only after the final Update and the save, so those still see active challenges.
        challengesActive = false;

        // have we earned any hints?
        if (finishedEvent)
        {
            // Finishing with under 7 seconds of total drift time triggers the no-drifting hint.
            if (currentEventData.totalDriftTime < 7.0f)
            {
                HintManager.instance.ActivateSpecialCircumstance(HintManager.HintSpecialType.NoDrifting);
            }

            // A score over 200000 on difficulty setting 0 triggers the hint. An unset difficulty
            // reads as 1, so it never triggers the hint.
            if (currentEventData.score > 200000 && SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, 1) == 0)
            {
                HintManager.instance.ActivateSpecialCircumstance(HintManager.HintSpecialType.DifficultyTooLow);
            }

        }


        if (currentEventData != null)
        {
            bool successfulNightEvent = true;
            
            if (successfulNightEvent)
            {
                // Runs after the save. For this event, GetNumChallengesComplete still returns the
                // live list because currentEvent remains set.
                CheckCompletionistAchievement();
            }

            CheckNightEventUnlock(currentEvent.eventID, successfulNightEvent);
        }
    }

    /// <summary>
    /// Forwards to EventChallengeProgress without changing any state here.
    /// </summary>
    private void CheckNightEventUnlock(Leaderboard eventID, bool unlockAchievement)
    {
        EventChallengeProgress.CheckNightEventUnlock(eventID, unlockAchievement);
    }

    /// <summary>
    /// Completes the running event's custom challenge challengeID, when eventID names that event.
    /// </summary>
    public void CompleteCustomChallenge(string eventID, string challengeID)
    {
        // Completions are ignored during replay playback, so playing back a race cannot mark
        // custom challenges.
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        // eventID is a string compared with the Leaderboard member name. Calls made after the race
        // ends fail the challengesActive check and are dropped.
        if (currentEvent != null && currentEventData != null && challengesActive && currentEvent.eventID.ToString() == eventID)
        {
            for (int i = 0; i < currentEvent.challenge.Length; ++i)
            {
                // Only custom challenges match, and already-complete ones are skipped, so the
                // notification is not repeated. Every custom challenge sharing the id completes.
                if (currentEvent.challenge[i].challengeType == EventChallengeType.custom &&
                    currentEvent.challenge[i].challengeID == challengeID && !currentEventCompletionStates[i])
                {
                    CompleteChallenge(i);
                }
            }
        }
    }


    /// <summary>
    /// Reads challenge completion states for all challenges in event eventName from Player Prefs.
    /// </summary>
    private List<bool> LoadCompletionStates(EventDef eventDef)
    {
        // The list's size matches the event's challenge array, in the same order, which
        // SaveCompletionStates checks.
        List<bool> completionStates = new List<bool>(eventDef.challenge.Length);
        for (int i = 0; i < eventDef.challenge.Length; ++i)
        {
            // The key is the event's enum name followed directly by the challenge id, with no
            // separator.
            string completionStatePlayerPrefID = eventDef.eventID.ToString() + eventDef.challenge[i].challengeID;
            // Only a stored 1 counts as complete. A missing key reads as 0, so the result is
            // false.
            completionStates.Add(SaveGame.GetInt(completionStatePlayerPrefID, 0) == 1);
        }

        return completionStates;
    }

    private void SaveCompletionStates(EventDef eventDef, List<bool> completionStates)
    {
        // If the counts differ, nothing is written and the refresh below is skipped as well.
        if (completionStates.Count != eventDef.challenge.Length)
        {
            Debug.LogWarning("SaveCompletionStates failed because eventDef challenges doesn't match completion states list.");
            return;
        }

        for (int i = 0; i < eventDef.challenge.Length; ++i)
        {
            string completionStatePlayerPrefID = eventDef.eventID.ToString() + eventDef.challenge[i].challengeID;
            SaveGame.SetInt(completionStatePlayerPrefID, completionStates[i] ? 1 : 0);
        }

        // The values are flushed to storage before EventChallengeProgress re-reads them.
        SaveGame.Save();

        EventChallengeProgress.RefreshCompletedStates();
    }

    /// <summary>
    /// A linear scan that returns the first event with a matching eventID, so later duplicates are
    /// never found. Null entries are skipped, and null is returned when nothing matches or nothing
    /// loaded.
    /// </summary>
    private EventDef FindEvent(Leaderboard eventID)
    {
        if (this.challengeDefinitions == null)
        {
            Debug.Log("EventChallengeManager.findEent called when challengeDefinitions was null!");
            return null;
        }

        if (this.challengeDefinitions.events == null)
        {
            Debug.Log("challengeDefinitions.events was null!");
            return null;
        }

        for (int i = 0; i < challengeDefinitions.events.Length; ++i)
        {
            if (this.challengeDefinitions.events[i] != null && this.challengeDefinitions.events[i].eventID == eventID)
            {
                return this.challengeDefinitions.events[i];
            }
        }

        return null;
    }


    //---------------------------------------------
    // Data Loading.
    //---------------------------------------------
    private void LoadData()
    {
        TextAsset xmlDoc = itemDefs;

        // A TextAsset reads as false when unassigned, which leads to the empty fallback.
        if (xmlDoc)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream(xmlDoc.bytes);
            XmlSerializer deserializer = new XmlSerializer(typeof(EventChallengeDefinitions));
            try
            {
                // On success, this returns before the fallback below overwrites the result.
                this.challengeDefinitions = (EventChallengeDefinitions)deserializer.Deserialize(stream);
                return;
            }
            catch (System.Exception e)
            {
                Debug.LogError("Error loading xml stream from EventChallenges.xml:" + e.Message);
            }
        }

        // A new definitions object has null events, so FindEvent returns null for every event
        // afterwards.
        this.challengeDefinitions = new EventChallengeDefinitions();
    }

    //---------------------------------------------
    // Event Handling.
    //---------------------------------------------

    private GameObject GetPlayerObject()
    {
        // Prefers WorldManager's player and falls back to the level manager's; the result is null
        // when neither manager exists.
        GameObject player = null;
        if (WorldManager.playerManager != null)
        {
            player = WorldManager.playerManager.PlayerObject;
        }
        else if (GameEntryPoint.levelManager != null)
        {
            player = GameEntryPoint.levelManager.playerManager.PlayerObject;
        }
        return player;
    }

    void Update()
    {
        // During replay playback nothing is sampled, so replayed frames never change the stats.
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        GameObject player = GetPlayerObject();
        // Without an event definition, a player and a level manager, this frame does nothing.
        if (currentEvent != null && player != null && GameEntryPoint.levelManager != null)
        {
            CarController playerCarController = player ? player.GetComponent<CarController>() : null;
            // In any game state other than RUNNING, the counters and trackTime are frozen.
            bool isPlaying = GameStates.currentState == GameStates.CURRENT_STATE.RUNNING && challengesActive;

            if (playerCarController && isPlaying)
            {
                // book-keeping for stat tracking.
                if (playerCarController.handbrakeInput != 0.0f && !currentEventData.lastFrameUsingHandbrake)
                {
                    currentEventData.numHandbrakeUses++;
                }
                currentEventData.lastFrameUsingHandbrake = (playerCarController.handbrakeInput != 0.0f);

                if (playerCarController.throttleInput > currentEventData.maxThrottle)
                {
                    currentEventData.maxThrottle = playerCarController.throttleInput;
                }

                if (playerCarController.throttleInput < FULL_THROTTLE_THRESHOLD)
                {
                    currentEventData.nonFullThrottleFrames++;
                }

                // trackTime is the sum of running frame times, not wall-clock time since the
                // start.
                currentEventData.trackTime += Time.deltaTime;


                // While a drift is in progress, totalDriftTime grows by each frame's time.
                // longestDrift keeps the largest duration reported, so a drift reported at 1.2 s,
                // then 2.5 s, then 0 leaves 2.5.
                float driftTime = GameEntryPoint.levelManager.pointsManager.currentDriftDuration;
                if (driftTime > 0.0f)
                {
                    currentEventData.totalDriftTime += Time.deltaTime;
                    if (driftTime > currentEventData.longestDrift)
                    {
                        currentEventData.longestDrift = driftTime;
                    }
                }
                // Score, multiplier and drift count are copied from the points manager rather than
                // counted here; the multiplier is kept as a running maximum.
                currentEventData.score = GameEntryPoint.levelManager.pointsManager.getTotalPointsIncludingCurrentCombo();
                currentEventData.highestMultiplier = Mathf.Max(currentEventData.highestMultiplier, GameEntryPoint.levelManager.pointsManager.GetMultiplier());
                currentEventData.numDrifts = GameEntryPoint.levelManager.pointsManager.numDrifts;


                // Only incomplete challenges are tested, so each completion fires once. A
                // challenge saved as complete in an earlier race never fires again.
                for (int i = 0; i < currentEventCompletionStates.Count; ++i)
                {
                    if (currentEventCompletionStates[i] == false)
                    {
                        bool completed = UpdateChallengeCompletion(currentEvent.challenge[i]);
                        if (completed)
                        {
                            CompleteChallenge(i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The completion message and log are produced before the flag is set. Setting the flag before
    /// the achievement check lets the count include this challenge.
    /// </summary>
    private void CompleteChallenge(int i)
    {
        EventNotification.AddMessage(GetDescriptionForChallenge(currentEvent.challenge[i]));
        Debug.Log("Completed Challenge: " + GetDescriptionForChallenge(currentEvent.challenge[i]));
        currentEventCompletionStates[i] = true;

        // these state update calls are required for when the event is exited early.
        currentEventData.finishedAnyChallenges = true;
        CheckNightEventAchievement();
    }

    private void CheckNightEventAchievement()
    {
        int numCompleted = 0;
        for (int i = 0; i < currentEventCompletionStates.Count; ++i)
        {
            if (currentEventCompletionStates[i])
            {
                ++numCompleted;
            }
        }

        // The achievement needs exactly five completed challenges in a night event. Because this
        // runs on every completion, it unlocks at the moment the fifth completes.
        if (numCompleted == 5 && GameEntryPoint.levelManager.screenManager.IsNightEvent())
        {
            Platform.Get().UnlockAchievement(GameAchievementNames.MidnightMaster);
        }
    }


    /// <summary>
    /// The "#,#" format adds group separators for the current culture, so 1500000 shows as
    /// 1,500,000 in en-US. A goal of 0 formats as an empty string.
    /// </summary>
    string GetDescriptionForChallenge(ChallengeDef challenge)
    {
        switch (challenge.challengeType)
        {
            case EventChallengeType.score: return string.Format(Localization.getString("txt_Score8"), challenge.goal.ToString("#,#"));
            case EventChallengeType.multiplier: return string.Format(Localization.getString("txt_Reach1"), challenge.goal);
            case EventChallengeType.clipping_points: return string.Format(Localization.getString("txt_Complete10"), challenge.goal);
            case EventChallengeType.bonus_blocks: return string.Format(Localization.getString("txt_Smash1"), challenge.goal);
            case EventChallengeType.spin_zones: return string.Format(Localization.getString("txt_Complete11"), challenge.goal);
            case EventChallengeType.donuts: return string.Format(Localization.getString("txt_Complete8"), challenge.goal);
            case EventChallengeType.clipping_point_bonus: return string.Format(Localization.getString("txt_Score3"), challenge.goal.ToString("#,#"));
            case EventChallengeType.clipping_point_bonus_total: return string.Format(Localization.getString("txt_Score4"), challenge.goal.ToString("#,#"));
            case EventChallengeType.score_no_collisions: return string.Format(Localization.getString("txt_Score5"), challenge.goal.ToString("#,#"));
            case EventChallengeType.drift_time_total: return string.Format(Localization.getString("txt_Drift5"), challenge.goal);
            case EventChallengeType.drift_time_single: return string.Format(Localization.getString("txt_Do1"), challenge.goal);
            case EventChallengeType.num_drifts: return string.Format(Localization.getString("txt_Drift6"), challenge.goal);
            case EventChallengeType.handbrake_uses: return string.Format(Localization.getString("txt_Use"), challenge.goal);
            case EventChallengeType.score_no_handbrake: return string.Format(Localization.getString("txt_Score6"), challenge.goal.ToString("#,#"));
            case EventChallengeType.fall_into_water: return string.Format(Localization.getString("txt_Fall1"), challenge.goal);
            // Here goal is a car index, which is turned into the car's name.
            case EventChallengeType.use_x_vehicle: return string.Format(Localization.getString("txt_Finish"), PlayerManager.GetCurrentCarString(challenge.goal));
            case EventChallengeType.complete_full_throttle: return Localization.getString("txt_Go");
            case EventChallengeType.full_throttle_with_points: return string.Format(Localization.getString("txt_score1"), challenge.goal.ToString("#,#"));
            // Track-time goals are shown as minutes and seconds via SecondsToMinutesAndSeconds.
            case EventChallengeType.track_time: return string.Format(Localization.getString("txt_Finish1"), SecondsToMinutesAndSeconds(challenge.goal));
            case EventChallengeType.track_time_no_crash: return string.Format(Localization.getString("txt_Finish2"), SecondsToMinutesAndSeconds(challenge.goal));

            case EventChallengeType.points_from_drift_lines: return string.Format(Localization.getString("txt_Score7"), challenge.goal.ToString("#,#"));
            case EventChallengeType.execute_x_perfect_drift_lines: return string.Format(Localization.getString("txt_Complete9"), challenge.goal.ToString());

            // The XML desc is the format string here. A missing desc attribute leaves it null, and
            // string.Format then throws.
            case EventChallengeType.custom: return string.Format(challenge.customDescription, challenge.goal);

            default: return "unknown challenge type!";
        }
    }

    /// <summary>
    /// Minutes are not capped at 60, so 135 gives "02:15" and 3725 gives "62:05".
    /// </summary>
    string SecondsToMinutesAndSeconds(int seconds)
    {
        int minutes = seconds / 60;
        int secsLeft = seconds % 60;

        return string.Format("{0:D2}:{1:D2}", minutes, secsLeft);
    }

    public string GetChallengeProgressDescription(ChallengeDef challenge)
    {
        // Returns "ERROR" when no event is running.
        if (currentEvent == null || currentEventData == null)
        {
            return "ERROR";
        }

        //the text description of progress towards the goal for this challenge.
        switch (challenge.challengeType)
        {
            // Zero is special-cased because "#,#" would format 0 as an empty string.
            case EventChallengeType.score: return string.Format("{0}", (currentEventData.score == 0) ? "0" : currentEventData.score.ToString("#,#"));
            case EventChallengeType.multiplier: return string.Format("x{0}", currentEventData.highestMultiplier);
            case EventChallengeType.clipping_points: return string.Format("{0}", currentEventData.numClippingPoints);
            case EventChallengeType.bonus_blocks: return string.Format("{0}", currentEventData.numBonusBlocks);
            case EventChallengeType.spin_zones: return string.Format("{0}", currentEventData.numSpinZones);
            case EventChallengeType.donuts: return string.Format("{0}", currentEventData.numDonuts);
            case EventChallengeType.clipping_point_bonus: return string.Format("{0}", currentEventData.bestClippingPointBonus);
            case EventChallengeType.clipping_point_bonus_total: return string.Format("{0}", currentEventData.pointsFromClippingPoints);
            // For this type, progress shows the crash count rather than the score, since any crash
            // fails it.
            case EventChallengeType.score_no_collisions: return string.Format("crashes: {0}", currentEventData.numCrashes);
            // Rounded to two places, so 12.3456 shows as 12.35.
            case EventChallengeType.drift_time_total: return string.Format("{0} s", System.Math.Round(currentEventData.totalDriftTime, 2));
            case EventChallengeType.drift_time_single: return string.Format("{0} s", System.Math.Round(currentEventData.longestDrift, 2));
            case EventChallengeType.num_drifts: return string.Format("{0}", currentEventData.numDrifts);
            case EventChallengeType.handbrake_uses: return string.Format("{0}", currentEventData.numHandbrakeUses);
            case EventChallengeType.score_no_handbrake: return string.Format("{0} handbrakes", currentEventData.numHandbrakeUses);
            case EventChallengeType.fall_into_water: return string.Format("{0}", currentEventData.numFallsIntoWater);
            // These three can only be judged when the race ends, so they show no progress.
            case EventChallengeType.use_x_vehicle: return string.Empty;
            case EventChallengeType.complete_full_throttle: return string.Empty;
            case EventChallengeType.full_throttle_with_points: return string.Empty;
            // The cast truncates, so 75.9 seconds shows as "01:15".
            case EventChallengeType.track_time: return string.Format("{0}", SecondsToMinutesAndSeconds((int)currentEventData.trackTime));
            case EventChallengeType.track_time_no_crash: return string.Format("{0}/{1}", SecondsToMinutesAndSeconds((int)currentEventData.trackTime), currentEventData.numCrashes);
            case EventChallengeType.points_from_drift_lines: return string.Format("{0}", (currentEventData.pointsFromDriftLines == 0) ? "0" : currentEventData.pointsFromDriftLines.ToString("#,#"));
            case EventChallengeType.execute_x_perfect_drift_lines: return string.Format("{0}", currentEventData.perfectDriftLines.ToString());
            case EventChallengeType.custom: return string.Empty;
            default: return "ERROR: not defined.";
        }
    }

    /// <summary>
    /// Tests one challenge against the current counters. Update calls it only for challenges not
    /// yet complete.
    /// </summary>
    bool UpdateChallengeCompletion(ChallengeDef challenge)
    {
        bool finishedRound = roundFinished;
        bool quitEarly = currentEventData.quitEventEarly;

        switch (challenge.challengeType)
        {
            case EventChallengeType.score: return (currentEventData.score >= challenge.goal);
            case EventChallengeType.multiplier: return (currentEventData.highestMultiplier >= challenge.goal);
            case EventChallengeType.clipping_points: return (currentEventData.numClippingPoints >= challenge.goal);
            case EventChallengeType.bonus_blocks: return (currentEventData.numBonusBlocks >= challenge.goal);
            case EventChallengeType.spin_zones: return (currentEventData.numSpinZones >= challenge.goal);
            case EventChallengeType.donuts: return (currentEventData.numDonuts >= challenge.goal);
            case EventChallengeType.clipping_point_bonus: return (currentEventData.bestClippingPointBonus >= challenge.goal);
            case EventChallengeType.clipping_point_bonus_total: return (currentEventData.pointsFromClippingPoints >= challenge.goal);
            case EventChallengeType.score_no_collisions: return ((currentEventData.numCrashes == 0) && (currentEventData.score >= challenge.goal));
            // The drift checks use strict greater-than, so a goal of 5 needs more than 5.0
            // seconds.
            case EventChallengeType.drift_time_total: return (currentEventData.totalDriftTime > challenge.goal);
            case EventChallengeType.drift_time_single: return (currentEventData.longestDrift > challenge.goal);
            case EventChallengeType.num_drifts: return (currentEventData.numDrifts >= challenge.goal);
            case EventChallengeType.handbrake_uses: return (currentEventData.numHandbrakeUses >= challenge.goal);
            case EventChallengeType.score_no_handbrake: return ((currentEventData.numHandbrakeUses == 0) && (currentEventData.score >= challenge.goal));
            case EventChallengeType.fall_into_water: return (currentEventData.numFallsIntoWater >= challenge.goal);
            // These require roundFinished and no early quit, so they can pass only once
            // NotifyEventEnded has set both.
            case EventChallengeType.use_x_vehicle: return (finishedRound && !quitEarly && currentEventData.carIndex == challenge.goal);
            case EventChallengeType.complete_full_throttle: return (finishedRound && !quitEarly && currentEventData.nonFullThrottleFrames < FULL_THROTTLE_GRACE_FRAMES);
            case EventChallengeType.full_throttle_with_points: return (finishedRound && !quitEarly && currentEventData.nonFullThrottleFrames < FULL_THROTTLE_GRACE_FRAMES && (currentEventData.score >= challenge.goal));
            // Strictly under the goal: with a goal of 90, a time of 89.99 passes and 90.0 fails.
            case EventChallengeType.track_time: return (finishedRound && !quitEarly && currentEventData.trackTime < challenge.goal);
            case EventChallengeType.track_time_no_crash: return (finishedRound && !quitEarly && currentEventData.trackTime < challenge.goal && currentEventData.numCrashes == 0);
            case EventChallengeType.points_from_drift_lines: return (currentEventData.pointsFromDriftLines >= challenge.goal);
            case EventChallengeType.execute_x_perfect_drift_lines: return (currentEventData.perfectDriftLines >= challenge.goal);
            // Custom challenges never complete here; only CompleteCustomChallenge completes them.
            case EventChallengeType.custom: break;

            default: Debug.LogError("Unhandled challenge type: " + challenge.challengeType); break;
        }

        return false;
    }



    /// <summary>
    /// Adds the points to the drift-line total, and a perfect line also adds to the perfect count;
    /// nothing is recorded during replay or when no event is running.
    /// </summary>
    public void NotifyDriftLine(int points, bool perfect)
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            currentEventData.pointsFromDriftLines += points;
            if (perfect)
            {
                currentEventData.perfectDriftLines++;
            }
        }
    }


    /// <summary>
    /// For example, bonuses of 200, 500 and 300 give a count of 3, a total of 1000 and a best
    /// single bonus of 500.
    /// </summary>
    public void NotifyClippingPoint(int bonusPoints)
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            currentEventData.numClippingPoints++;
            currentEventData.pointsFromClippingPoints += bonusPoints;
            currentEventData.bestClippingPointBonus = Mathf.Max(bonusPoints, currentEventData.bestClippingPointBonus);
        }
    }


    public void NotifyBonusBlock()
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            currentEventData.numBonusBlocks++;
        }
    }


    public void NotifySpinZone()
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            currentEventData.numSpinZones++;
        }
    }


    public void NotifyDonut()
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            if (Debug.isDebugBuild)
            {
                // Logged before the increment, so the value shown is the count before this donut.
                Debug.Log("num donuts: " + currentEventData.numDonuts);
            }

            currentEventData.numDonuts++;
        }
    }


    public void NotifyCrashed()
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            currentEventData.numCrashes++;
            // From the 16th crash onward, every crash triggers the crash hint.
            if (currentEventData.numCrashes > 15)
            {
                HintManager.instance.ActivateSpecialCircumstance(HintManager.HintSpecialType.Crashes);
            }
        }
    }


    public void NotifyFellIntoWater()
    {
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            return;
        }

        if (currentEvent != null && currentEventData != null)
        {
            currentEventData.numFallsIntoWater++;
        }
    }

    private void CheckCompletionistAchievement()
    {
        int numEvents = 33; // hardcoding this because there isn't really a good way to get the data from the xml I don't think..

        // With 33 events of 5 challenges each, the target is 165 completed challenges.
        int numChallengesPerEvent = 5;
        int numTotalChallenges = (numEvents * numChallengesPerEvent);

        int numCompletedChallenges = 0;

        for (int i = 0; i < numEvents; ++i)
        {
            // Treats the values 0 to 32 as Leaderboard events. A value with no definition adds 0,
            // and for the running event the live list is used.
            numCompletedChallenges += GetNumChallengesComplete((Leaderboard)i);
        }

        Debug.Log("Completed event challenges: " + numCompletedChallenges + "/" + numTotalChallenges);

        // Unlocks only when all 165 are complete; completions in events outside 0 to 32 are not
        // counted.
        if (numCompletedChallenges >= numTotalChallenges)
        {
            Platform.Get().UnlockAchievement(GameAchievementNames.TheCompletionist);
        }
    }

}
