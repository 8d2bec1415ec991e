using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the clock-reading minigame: sets up each round, holds the correct and the player's answer
/// time, scores the check and moves to the next round or the end screen.
/// </summary>
public class ClockGame : MonoBehaviour {
#region members

    private static ClockGame m_Instance;

    public ClockGameMenu ClockGameMenuScript;
    public GameObject ClockFaceToDigitalElements;
    public GameObject DigitalToClockFaceElements;

    public ClockGameQuestionType QuestionType;
    public ClockTimeGranularity TimeGranularity;

    public bool OverrideSettings;
    public bool Use24HourMode;
    public int RoundsToPlay;
    public float DelayBetweenRounds;
    private int m_RoundsPlayed = 0;
    private int m_CorrectAnswers = 0;

    private ClockTime m_CorrectTime;

    private bool m_RandomQuestionType = false;

    private List<string> m_LocationStrings = new List<string>();
    private List<string> m_EventStrings = new List<string>();
    private List<string> m_ActivityStrings = new List<string>();
#endregion members

    #region public properties

    public bool SyncHands = true;

    /// <summary>
    /// The active clock game instance.
    /// </summary>
    public static ClockGame Instance {
        get { return m_Instance; }
    }

    #endregion

    private ClockTime m_AnswerTime = new ClockTime(0, 0);
    #region public methods / behaviours

    /// <summary>
    /// Initializes the framework and loads all the time string data.
    /// </summary>
    private void Awake() {
        // Only one instance is kept; a second copy destroys its own GameObject and returns before
        // it can replace the static instance or load strings again.
        if (m_Instance != null && m_Instance != this) {
            Destroy(gameObject);
            return;
        }

        m_Instance = this;
        // setup the framework
        FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, true);
        LoadStrings();
    }

    private void Start() {
        if (!BMR2_SaveDataManager.BMR2_ProfileData.HasSeenClockGameTutorial) {
            Framework.MenuManager.ActivateMenu("ClockGameTutorialScreen", false);
        } else {
            Framework.MenuManager.ActivateMenu("ClockGameMenu", false);
        }
    }

    /// <summary>
    /// Call this to start the game.
    /// </summary>
    public void StartGame() {
        Debug.Log("StartGame");
        m_RoundsPlayed = 0;
        m_CorrectAnswers = 0;

        if (QuestionType != ClockGameQuestionType.NoQuestion) {
            SetupRound();
        } else {
            SetupFreeClockMode();
        }
    }

    /// <summary>
    /// Sets up a round.
    /// </summary>
    private void SetupRound() {
        ClockGameMenuScript.ResetAllElements();
        // Unless OverrideSettings is set, every round forces five-minute granularity and a new
        // random question type, so Inspector values for these two fields are ignored.
        if (!OverrideSettings) {
            TimeGranularity = ClockTimeGranularity.FiveMinutes;
            // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1, the
            // first two question types only.
            QuestionType = (ClockGameQuestionType)Random.Range(0, 2); // only use the first two question types in the random selection
        }

        switch (QuestionType) {
        case ClockGameQuestionType.ClockFaceToDigital:
            SetupClockFaceToDigitalRound();
            break;
        case ClockGameQuestionType.DigitalToClockFace:
            SetupDigitalToClockFaceRound();
            break;
        case ClockGameQuestionType.AnswerByClockFace:
            SetupAnswerByClockFaceRound();
            break;
        case ClockGameQuestionType.AnswerInHoursAndMinutes:
            SetupAnswerInHoursAndMinutesRound();
            break;
        case ClockGameQuestionType.AnswerByDigitalClock:
            SetupAnswerByDigitalClockRound();
            break;
        }
    }

    /// <summary>
    /// This should be called after the current round has been completed.
    /// When still rounds to be played, the next round is setup after a short delay, else the game is staopped
    /// after a slightly different delay. 
    /// </summary>
    private void RestartOrEndGame() {
        m_RoundsPlayed++;
        // The counter is incremented before the comparison, so with RoundsToPlay 5 the end screen
        // starts after the fifth check. A value of 0 or less ends the game after the first round.
        if (m_RoundsPlayed >= RoundsToPlay) {
            LockAllElements();
            StartCoroutine(DelayedShowEndScreen());
        } else {
            StartCoroutine(DelayedRestart());
        }
    }

    /// <summary>
    /// Disables buttons, waits for the given time, then reenables buttons and starts the next round.
    /// </summary>
    /// <returns>The restart.</returns>
    private IEnumerator DelayedRestart() {
        ClockGameMenuScript.SetCheckButtonEnabledState(false);
        // The check button stays disabled during the wait so a second check cannot score the same
        // round twice.
        yield return new WaitForSeconds(DelayBetweenRounds);
        ClockGameMenuScript.SetCheckButtonEnabledState(true);
        SetupRound();
    }

    /// <summary>
    /// Saves the number of played rounds and correct answers in the BMR2_ProfileData and shows the end screen after a short delay.
    /// </summary>
    private IEnumerator DelayedShowEndScreen() {
        // Results are saved before the delay, so they are stored even if the scene is left during
        // the wait.
        BMR2_SaveDataManager.BMR2_ProfileData.SaveAnsweredClockGameQuestions(m_RoundsPlayed, m_CorrectAnswers);
        ClockGameMenuScript.SetCheckButtonEnabledState(false);
        yield return new WaitForSeconds(DelayBetweenRounds);
        Framework.MenuManager.ActivateMenu("ClockGameEndScreenMenu", false);
    }

    /// <summary>
    /// Loads all time string lists from the Framework.Localizer.
    /// </summary>
    private void LoadStrings() {
        LoadConsecutiveStringsToList("CLOCK_GAME_LOCATION_", m_LocationStrings);
        LoadConsecutiveStringsToList("CLOCK_GAME_EVENT_", m_EventStrings);
        LoadConsecutiveStringsToList("CLOCK_GAME_ACTIVITY_", m_ActivityStrings);
    }

    /// <summary>
    /// Load time strings from Localizer and append them to list until localizer has no more strings for the given id.
    /// </summary>
    /// <param name="p_LocalizationStringStub">P_ localization string stub.</param>
    /// <param name="p_StringList">The string list to append Localizer strings to.</param>
    private void LoadConsecutiveStringsToList(string p_LocalizationStringStub, List<string> p_StringList) {
        int i = 1;
        bool keepLoading = true;
        // Ids are numbered from 1 and loading stops at the first missing id, so a gap in the
        // numbering hides all later entries. At most 49 strings (ids 1 to 49) are loaded per list.
        while (keepLoading && i < 50) {
            string stringId = p_LocalizationStringStub + i.ToString();
            keepLoading = Framework.Localizer.HasLocalization(stringId);
            if (keepLoading == true) {
                string loadedString = Framework.Localizer.Localize(stringId);
                p_StringList.Add(loadedString);
            }
            i++;
        }
    }

    /// <summary>
    /// Sets up the hour and minute fields with a correct time and three wrong ones.
    /// </summary>
    private void RandomizeDraggableFieldTimes() {
        DraggableTimeField[] HourFields = ClockGameMenuScript.GetHourFields();
        // The upper bound is exclusive, so the correct field is one of indices 0 to 2; any fields
        // past index 2 only ever get wrong values.
        int CorrectIndex = Random.Range(0, 3);
        List<int> UsedHours = new List<int>();
        // Hours are compared modulo 12 so that 3 and 15 count as the same on an analog face and
        // are never both offered.
        UsedHours.Add(m_CorrectTime.Hours % 12);
        for (int i = 0; i < HourFields.Length; i++) {
            if (CorrectIndex == i) {
                HourFields[i].SetTime(m_CorrectTime.Hours);
            } else {
                // Starts from the correct hour so the loop runs at least once and draws a new
                // value.
                int RandomWrongHour = m_CorrectTime.Hours;
                // Loops until an unused hour is drawn; with 12 distinct values modulo 12 this can
                // only end while fewer than 12 fields are filled.
                while (UsedHours.Contains(RandomWrongHour % 12)) {
                    if (Use24HourMode) {
                        RandomWrongHour = Random.Range(0, 24);
                    } else {
                        // 12-hour mode draws 1 to 12, because the upper bound of Random.Range is
                        // exclusive.
                        RandomWrongHour = Random.Range(1, 13);
                    }
                }
                HourFields[i].SetTime(RandomWrongHour);
                UsedHours.Add(RandomWrongHour % 12);
            }
        }

        // Half-hour rounds only need the two fields 0 and 30, so the extra minute field is hidden.
        if (TimeGranularity == ClockTimeGranularity.HalfHour) {
            ClockGameMenuScript.SetExtraDraggableFieldState(false);
            DraggableTimeField[] MinuteFields = ClockGameMenuScript.GetMinuteFields();
            MinuteFields[0].SetTime(0);
            MinuteFields[1].SetTime(30);
        } else {
            ClockGameMenuScript.SetExtraDraggableFieldState(true);
            DraggableTimeField[] MinuteFields = ClockGameMenuScript.GetMinuteFields();
            int CorrectIndexMinutes = Random.Range(0, 3);
            List<int> UsedMinutes = new List<int>();
            UsedMinutes.Add(m_CorrectTime.Minutes);
            for (int i = 0; i < MinuteFields.Length; i++) {
                if (CorrectIndexMinutes == i) {
                    MinuteFields[i].SetTime(m_CorrectTime.Minutes);
                } else {
                    int RandomWrongMinutes = m_CorrectTime.Minutes;
                    while (UsedMinutes.Contains(RandomWrongMinutes)) {
                        // Draws multiples of five from 0 to 55 (0 to 11 times 5), matching
                        // five-minute granularity.
                        RandomWrongMinutes = Random.Range(0, 12) * 5;
                    }
                    MinuteFields[i].SetTime(RandomWrongMinutes);
                    UsedMinutes.Add(RandomWrongMinutes);
                }
            }
        }
    }

    public void SetAnswerMinutes(int p_minutes) {
        m_AnswerTime.Minutes = p_minutes;
    }

    public void SetAnswerHours(int p_hours) {
        m_AnswerTime.Hours = p_hours;
    }

    public void ClockTimeChanged(ClockTime p_Time) {
        // Only hand-based question types take their answer from the clock hands; other modes
        // ignore hand changes.
        if (QuestionType == ClockGameQuestionType.AnswerByClockFace || QuestionType == ClockGameQuestionType.DigitalToClockFace) {
            // Before the first round there is no correct time, so hand moves are not turned into
            // an answer yet.
            if (m_CorrectTime != null) {
                // The hands carry no AM/PM, so the half of the day is taken from the correct time:
                // an afternoon answer of 3:00 becomes 15:00. The hands give 12 for 0 o'clock outside
                // 24-hour mode, so hours are taken modulo 12 first.
                if(m_CorrectTime.IsAM) {
                    m_AnswerTime = new ClockTime(p_Time.Hours % 12, p_Time.Minutes); // from 0 to 11
                } else {
                    m_AnswerTime = new ClockTime(p_Time.Hours % 12, p_Time.Minutes) + new ClockTime(12, 0); // from 12 to 23
                }
                ClockGameMenuScript.SetAnswerDisplayText(m_AnswerTime.ToString());
            }
        }
    }

    /// <summary>
    /// Plays the correct sound and displays correct feedback.
    /// </summary>
    private void CorrectAnswerFeedback() {
        Framework.SoundManager.Play("CorrectAnswer");
        ClockGameMenuScript.ShowCorrectFeedback();
    }

    /// <summary>
    /// Plays the wrong sound and displays wrong feedback.
    /// </summary>
    private void WrongAnswerFeedback() {
        Framework.SoundManager.Play("WrongAnswer");
        ClockGameMenuScript.ShowWrongFeedback();
    }

    public void DraggableFieldTargetsChanged() {
        ClockGameMenuScript.DraggableFieldTargetsChanged();
    }

    /// <summary>
    /// Locks the clock hands and the draggable fields.
    /// </summary>
    private void LockAllElements() {
        Clock.Instance.LockHands();
        ClockGameMenuScript.SetDraggableFieldsLockState(true);
    }

    #endregion

    #region question and checking answer: ClockFaceToDigital

    /// <summary>
    /// Sets up the ClockFaceToDigital game mode:
    /// A random analog time is set on the clock and the draggable fields are initialized with that time and three random ones.
    /// </summary>
    private void SetupClockFaceToDigitalRound() {
        ClockGameMenuScript.ActivateQuestionTypeGUI(ClockGameQuestionType.ClockFaceToDigital);
        ClockGameMenuScript.SetAnswerDisplayVisibility(false);
        // Question times for this mode are always from the AM half.
        m_CorrectTime = ClockTime.GetRandomAM(TimeGranularity);
        ClockGameMenuScript.SetDraggableFieldsLockState(false);
        RandomizeDraggableFieldTimes();
        Clock.Instance.SetTime(m_CorrectTime);

        Clock.Instance.LockHands();
        // The check button stays off here; it is expected to be enabled elsewhere once the fields
        // are filled.
        ClockGameMenuScript.SetCheckButtonEnabledState(false);
    }

    /// <summary>
    /// Called when clicking the check button after dragging out times for ClockFaceToDigital. 
    /// </summary>
    public void CheckClockFaceToDigitalAnswer() {
        ClockGameMenuScript.SetAnswerDisplayVisibility(true);
        ClockGameMenuScript.SetAnswerDisplayText(m_AnswerTime.ToString());
        // m_AnswerTime is filled through SetAnswerHours and SetAnswerMinutes as fields are
        // dropped.
        bool correctAnswer = m_CorrectTime == m_AnswerTime;
        if (correctAnswer) {
            CorrectAnswerFeedback();
        } else {
            WrongAnswerFeedback();
        }

        m_CorrectAnswers += correctAnswer ? 1 : 0;
        ClockGameMenuScript.SetDraggableFieldsLockState(true);
        RestartOrEndGame();
    }

    #endregion

    #region question and checking answer: DigitalToClockFace

    /// <summary>
    /// Sets up the DigitalToClockFace game mode:
    /// Displays a random digital time and unlocks the clock hands.
    /// </summary>
    private void SetupDigitalToClockFaceRound() {
        ClockGameMenuScript.ActivateQuestionTypeGUI(ClockGameQuestionType.DigitalToClockFace);
        ClockGameMenuScript.SetAnswerDisplayVisibility(false);
        m_CorrectTime = ClockTime.GetRandomAM(TimeGranularity);
        Clock.Instance.UnlockHands();
        ClockGameMenuScript.SetQuestionDisplayText(m_CorrectTime.ToString());
        ClockGameMenuScript.SetCheckButtonEnabledState(true);
    }

    /// <summary>
    /// Called when clicking the check button after moving the clock hands for DigitalToClockFace. 
    /// </summary>
    public void CheckDigitalToClockFaceAnswer() {
        // The time is read from the hand rotations first so m_AnswerTime is current before the
        // comparison.
        Clock.Instance.SetTimeFromHandRotations();
        // The digital display is frozen so that moving the hands to the correct time below does
        // not overwrite what the player set.
        Clock.Instance.UpdateDigitalDisplay = false;
        ClockGameMenuScript.SetAnswerDisplayVisibility(true);
        bool correctAnswer = m_CorrectTime == m_AnswerTime;
        if (correctAnswer) {
            CorrectAnswerFeedback();
        } else {
            WrongAnswerFeedback();
            Clock.Instance.MoveHandsTo(m_CorrectTime);
        }

        m_CorrectAnswers += correctAnswer ? 1 : 0;
        RestartOrEndGame();
    }
    #endregion

    #region question and checking answer: AnswerByClockFace

    /// <summary>
    /// Sets up the AnswerByClockFace game mode:
    /// Chooses a random question and answer.
    /// </summary>
    private void SetupAnswerByClockFaceRound() {
        ClockGameMenuScript.ActivateQuestionTypeGUI(ClockGameQuestionType.AnswerByClockFace);
        ClockGameMenuScript.SetAnswerDisplayVisibility(false);

        // Random.Range(1, 5) picks 1 to 4, matching the four cases.
        int ChosenQuestion = Random.Range(1, 5);

        string QuestionText = Framework.Localizer.Localize("CLOCK_GAME_QUESTION_1_" + ChosenQuestion);

        switch (ChosenQuestion) {
        case 1: { // time + trip duration
            // Location strings must have the form "name|min-max", where min and max are hours that
            // bound the start time; a missing "|" or "-" throws here.
            string[] LocationField = m_LocationStrings.GetRandomElement().Split('|');
            string LocationString = LocationField[0];
            string[] DepartureHourRange = LocationField[1].Split('-');
            int Min = int.Parse(DepartureHourRange[0]);
            int Max = int.Parse(DepartureHourRange[1]);

            QuestionText = QuestionText.Replace("[CLOCK_GAME_LOCATION]", LocationString);
            ClockTime RandomTime = ClockTime.GetRandomWithConstraints(Min, Max);
            ClockTime RandomTripDuration = ClockTime.GetRandomTimeSpanFromMinutes(15, 90);
            m_CorrectTime = RandomTime + RandomTripDuration;
            QuestionText = QuestionText.Replace("[RANDOM_TIME]", RandomTime.ToString());
            QuestionText = QuestionText.Replace("[TRIP_DURATION]", RandomTripDuration.AsMinutes.ToString());
            break;
        }
        case 2: { // event + trip duration + x minutes
            string[] EventField = m_EventStrings.GetRandomElement().Split('|');
            QuestionText = QuestionText.Replace("[CLOCK_GAME_EVENT.0]", EventField[0]);
            QuestionText = QuestionText.Replace("[CLOCK_GAME_EVENT.1]", EventField[1]);

            // m_CorrectTime is the departure time and the shown time is the later event start:
            // departure plus travel plus the extra minutes. For example 17:00 + 30 + 20 min gives
            // a shown 17:50 with answer 17:00.
            ClockTime DepartureTime = ClockTime.GetRandomWithConstraints(16, 19);
            ClockTime TripDuration = ClockTime.GetRandomTimeSpanFromMinutes(15, 45);
            ClockTime XMinutesDuration = ClockTime.GetRandomTimeSpanFromMinutes(15, 30);

            ClockTime EventStartTime = DepartureTime + TripDuration + XMinutesDuration;

            m_CorrectTime = DepartureTime;

            QuestionText = QuestionText.Replace("[RANDOM_TIME]", EventStartTime.ToString());
            QuestionText = QuestionText.Replace("[TRIP_DURATION]", TripDuration.AsMinutes.ToString());
            QuestionText = QuestionText.Replace("[RANDOM_MINUTES]", XMinutesDuration.AsMinutes.ToString());
            break;
        }
        case 3: { // time + x minutes
            ClockTime RandomTime = ClockTime.GetRandom();
            ClockTime RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(15, 120);

            QuestionText = QuestionText.Replace("[RANDOM_TIME]", RandomTime.ToString());
            QuestionText = QuestionText.Replace("[RANDOM_MINUTES]", RandomDuration.AsMinutes.ToString());

            m_CorrectTime = RandomTime + RandomDuration;
            break;
        }
        case 4: // time
            m_CorrectTime = ClockTime.GetRandom();
            QuestionText = QuestionText.Replace("[RANDOM_TIME]", m_CorrectTime.ToString());
            break;
        }

        Clock.Instance.UnlockHands();
        ClockGameMenuScript.SetQuestionDisplayText(QuestionText);
        ClockGameMenuScript.SetCheckButtonEnabledState(true);
    }

    /// <summary>
    /// Called when checking the input in AnswerByClockFace mode. 
    /// </summary>
    public void CheckAnswerByClockFaceAnswer() {
        Clock.Instance.SetTimeFromHandRotations();
        Clock.Instance.UpdateDigitalDisplay = false;
        ClockGameMenuScript.SetAnswerDisplayVisibility(true);
        bool correctAnswer = m_CorrectTime == m_AnswerTime;
        if (correctAnswer) {
            CorrectAnswerFeedback();
        } else {
            WrongAnswerFeedback();
            Clock.Instance.MoveHandsTo(m_CorrectTime);
        }

        m_CorrectAnswers += correctAnswer ? 1 : 0;
        RestartOrEndGame();
    }
    #endregion

    #region question and checking answer: AnswerInHoursAndMinutes

    /// <summary>
    /// Sets up the AnswerInHoursAndMinutes game mode:
    /// Chooses a random wording and answer.
    /// </summary>
    private void SetupAnswerInHoursAndMinutesRound() {
        ClockGameMenuScript.ActivateQuestionTypeGUI(ClockGameQuestionType.AnswerInHoursAndMinutes);
        ClockGameMenuScript.SetAnswerDisplayVisibility(false);

        int ChosenQuestion = Random.Range(1, 5);

        string QuestionText = Framework.Localizer.Localize("CLOCK_GAME_QUESTION_2_" + ChosenQuestion);

        switch (ChosenQuestion) {
        case 1: { // times in hours
            ClockTime RandomStartTime = ClockTime.GetRandomWithConstraints(7, 8);
            // Durations here are 5 to 7 hours; the clock shows the end time and the answer is the
            // elapsed duration.
            ClockTime RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(300, 420);
            QuestionText = QuestionText.Replace("[RANDOM_TIME]", RandomStartTime.ToString());
            m_CorrectTime = RandomDuration;
            Clock.Instance.SetTime(RandomStartTime + RandomDuration);
            break;
        }
        case 2: {// times in hours
            ClockTime RandomStartTime = ClockTime.GetRandomWithConstraints(18, 19);
            // 840 to 960 minutes is 14 to 16 hours, so the end time passes midnight.
            ClockTime RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(840, 960);
            QuestionText = QuestionText.Replace("[RANDOM_TIME]", RandomStartTime.ToString());
            m_CorrectTime = RandomDuration;
            Clock.Instance.SetTime(RandomStartTime + RandomDuration);
            break;
        }
        case 3: { // times in hours and minutes
            ClockTime RandomStartTime = ClockTime.GetRandomWithConstraints(16, 19);
            ClockTime RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(45, 120);
            QuestionText = QuestionText.Replace("[RANDOM_TIME]", RandomStartTime.ToString());
            m_CorrectTime = RandomDuration;
            Clock.Instance.SetTime(RandomStartTime + RandomDuration);
            break;
        }
        case 4: { // times in hours + minutes + break
            ClockTime RandomStartTime = ClockTime.GetRandomWithConstraints(10, 11);
            ClockTime RandomWorkDuration = ClockTime.GetRandomTimeSpanFromMinutes(120, 180);
            ClockTime RandomBreakDuration = ClockTime.GetRandomTimeSpanFromMinutes(45, 90);
            QuestionText = QuestionText.Replace("[RANDOM_TIME]", RandomStartTime.ToString());
            QuestionText = QuestionText.Replace("[RANDOM_DURATION]", RandomBreakDuration.AsMinutes.ToString());
            m_CorrectTime = RandomWorkDuration;
            // The clock shows start plus work plus break, while the answer excludes the break,
            // which is given in the text.
            Clock.Instance.SetTime(RandomStartTime + RandomWorkDuration + RandomBreakDuration);
            break;
        }
                
        }

        // The correct duration is written into the answer display before it is shown, so it
        // appears once the check reveals it.
        ClockGameMenuScript.SetAnswerDisplayText(m_CorrectTime.Hours.ToString("D2") + "h " + m_CorrectTime.Minutes.ToString("D2") + "min");
        ClockGameMenuScript.SetDraggableFieldsLockState(false);

        RandomizeDraggableFieldTimes();

        ClockGameMenuScript.SetQuestionDisplayText(QuestionText);
        ClockGameMenuScript.SetCheckButtonEnabledState(false);
        Clock.Instance.LockHands();
    }

    /// <summary>
    /// Called when checking the input in AnswerInHoursAndMinutes mode. 
    /// </summary>
    public void CheckAnswerInHoursAndMinutesAnswer() {
        ClockGameMenuScript.SetAnswerDisplayVisibility(true);
        bool correctAnswer = m_CorrectTime == m_AnswerTime;
        if (correctAnswer) {
            CorrectAnswerFeedback();
        } else {
            WrongAnswerFeedback();
        }
        m_CorrectAnswers += correctAnswer ? 1 : 0;
        ClockGameMenuScript.SetDraggableFieldsLockState(true);
        RestartOrEndGame();
    }
    
    #endregion

    #region question and checking answer: AnswerByDigitalClock

    /// <summary>
    /// Sets up the AnswerByDigitalClock game mode:
    /// Chooses a random wording and answer.
    /// </summary>
    private void SetupAnswerByDigitalClockRound() {
        ClockGameMenuScript.ActivateQuestionTypeGUI(ClockGameQuestionType.AnswerByDigitalClock);
        ClockGameMenuScript.SetAnswerDisplayVisibility(false);

        // Random.Range(1, 9) yields 1 to 8, matching the eight cases.
        int ChosenQuestion = Random.Range(1, 9);

        string QuestionText = Framework.Localizer.Localize("CLOCK_GAME_QUESTION_3_" + ChosenQuestion);

        ClockTime RandomTime = new ClockTime();
        ClockTime RandomDuration = new ClockTime();

        switch (ChosenQuestion) {
        case 1: // breakfast (5-8 + 30 - 120)
            RandomTime = ClockTime.GetRandomWithConstraints(5, 8);
            RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(30, 120);
            QuestionText = QuestionText.Replace("[RANDOM_DURATION]", RandomDuration.AsMinutes.ToString());
            m_CorrectTime = RandomTime + RandomDuration;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 2:  // work (9-11 + 30 - 120)
            RandomTime = ClockTime.GetRandomWithConstraints(9, 11);
            RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(30, 120);
            QuestionText = QuestionText.Replace("[RANDOM_DURATION]", RandomDuration.AsMinutes.ToString());
            m_CorrectTime = RandomTime + RandomDuration;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 3: // play (12-17 + 30 - 120)
            RandomTime = ClockTime.GetRandomWithConstraints(12, 17);
            RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(30, 120);
            QuestionText = QuestionText.Replace("[RANDOM_DURATION]", RandomDuration.AsMinutes.ToString());
            m_CorrectTime = RandomTime + RandomDuration;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 4:  // night (18-23 + 30 - 120)
            RandomTime = ClockTime.GetRandomWithConstraints(18, 23);
            RandomDuration = ClockTime.GetRandomTimeSpanFromMinutes(30, 120);
            QuestionText = QuestionText.Replace("[RANDOM_DURATION]", RandomDuration.AsMinutes.ToString());
            m_CorrectTime = RandomTime + RandomDuration;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 5: // breakfast (5-8)
            RandomTime = ClockTime.GetRandomWithConstraints(5, 8);
            m_CorrectTime = RandomTime;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 6: // work (9-11)
            RandomTime = ClockTime.GetRandomWithConstraints(9, 11);
            m_CorrectTime = RandomTime;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 7: // play (12-17)
            RandomTime = ClockTime.GetRandomWithConstraints(12, 17);
            m_CorrectTime = RandomTime;
            Clock.Instance.SetTime(RandomTime);
            break;
        case 8: // night (18-23)
            RandomTime = ClockTime.GetRandomWithConstraints(18, 23);
            m_CorrectTime = RandomTime;
            Clock.Instance.SetTime(RandomTime);
            break;
        }

        
        // The correct time is preset in the hidden answer display and is revealed on check.
        ClockGameMenuScript.SetAnswerDisplayText(m_CorrectTime.ToString());
        ClockGameMenuScript.SetDraggableFieldsLockState(false);

        RandomizeDraggableFieldTimes();

        ClockGameMenuScript.SetQuestionDisplayText(QuestionText);
        ClockGameMenuScript.SetCheckButtonEnabledState(false);
        Clock.Instance.LockHands();
    }

    /// <summary>
    /// Called when checking the input in AnswerByDigitalClock mode. 
    /// </summary>
    public void CheckAnswerByDigitalClockAnswer() {
        ClockGameMenuScript.SetAnswerDisplayVisibility(true);
        bool correctAnswer = m_CorrectTime == m_AnswerTime;
        if (correctAnswer) {
            CorrectAnswerFeedback();
        } else {
            WrongAnswerFeedback();
        }
        m_CorrectAnswers += correctAnswer ? 1 : 0;
        ClockGameMenuScript.SetDraggableFieldsLockState(true);
        RestartOrEndGame();
    }

    #endregion

    #region FreeClockMode

    /// <summary>
    /// Sets up the free game mode, in which only the time GUI and the clock hands are displayed and neither a question nor an answer.
    /// </summary>
    private void SetupFreeClockMode() {
        // Free mode keeps the digital display following the hands, unlike check rounds which
        // freeze it.
        ClockGameMenuScript.ResetAllElements();
        Clock.Instance.UpdateDigitalDisplay = true;
        Clock.Instance.ResetHands();
    }
    #endregion
}
