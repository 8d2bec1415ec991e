/*
 * Drives the clock game's on-screen controls for one question at a time. ActivateQuestionTypeGUI
 * hides every question panel, shows the one for the given type and stores the matching ClockGame
 * check method. It then looks up the check button, question label, answer label and hour and
 * minute drop targets under that panel, and resets the tiles, targets and clock hands. The display
 * setters, lock and field getters act on those cached references, so ActivateQuestionTypeGUI must
 * run before them. The pause and tutorial buttons record a paused flag before opening their menu.
 */
using UnityEngine;

public class ClockGameMenu : IMenu
{
	public UISprite CorrectFeedback;

	public UISprite WrongFeedback;

	public GameObject ClockFaceToDigitalElements;

	public GameObject DigitalToClockFaceElements;

	public GameObject AnswerByClockFaceElements;

	public GameObject AnswerInHoursAndMinutesElements;

	public GameObject AnswerByDigitalClockElements;

	/// <summary>
	/// Panel of the current question type; null until ActivateQuestionTypeGUI runs, and all later
	/// lookups search beneath it.
	/// </summary>
	private GameObject m_ActiveGameGUIRoot;

	private UILabel m_QuestionDisplayLabel;

	private UILabel m_AnswerDisplayLabel;

	private UILabel m_CheckButtonLabel;

	private UIButton m_CheckButtonScript;

	/// <summary>
	/// Check routine on ClockGame for the current question type; OnCheckButtonClicked does nothing
	/// while it is null.
	/// </summary>
	private System.Action m_CheckAnswerMethod;

	private TimeFieldDropArea m_HoursTarget;

	private TimeFieldDropArea m_MinutesTarget;

	/// <summary>
	/// Shown or hidden together by SetExtraDraggableFieldState, whichever panel is active.
	/// </summary>
	public DraggableTimeField[] ExtraMinutesFields;

	private bool m_IsPaused;

	/// <summary>
	/// On return from the pause or tutorial menu, m_IsPaused is set, so the game is not restarted.
	/// The flag is cleared and the time scale set near 0 on leaving is restored.
	/// </summary>
	public override void Initialise()
	{
		if (!m_IsPaused)
		{
			ClockGame.Instance.StartGame();
		}
		else
		{
			m_IsPaused = false;
			Time.timeScale = 1;
		}
	}

	public void ActivateQuestionTypeGUI(ClockGameQuestionType p_QuestionType)
	{
		// Every panel is hidden first so only the one chosen below stays visible.
		ClockFaceToDigitalElements.SetActive(false);
		DigitalToClockFaceElements.SetActive(false);
		AnswerByClockFaceElements.SetActive(false);
		AnswerInHoursAndMinutesElements.SetActive(false);
		AnswerByDigitalClockElements.SetActive(false);
		switch (p_QuestionType)
		{
		case ClockGameQuestionType.ClockFaceToDigital:
			m_ActiveGameGUIRoot = ClockFaceToDigitalElements;
			m_CheckAnswerMethod = ClockGame.Instance.CheckClockFaceToDigitalAnswer;
			break;
		case ClockGameQuestionType.DigitalToClockFace:
			m_ActiveGameGUIRoot = DigitalToClockFaceElements;
			m_CheckAnswerMethod = ClockGame.Instance.CheckDigitalToClockFaceAnswer;
			break;
		case ClockGameQuestionType.AnswerByClockFace:
			m_ActiveGameGUIRoot = AnswerByClockFaceElements;
			m_CheckAnswerMethod = ClockGame.Instance.CheckAnswerByClockFaceAnswer;
			break;
		case ClockGameQuestionType.AnswerInHoursAndMinutes:
			m_ActiveGameGUIRoot = AnswerInHoursAndMinutesElements;
			m_CheckAnswerMethod = ClockGame.Instance.CheckAnswerInHoursAndMinutesAnswer;
			break;
		case ClockGameQuestionType.AnswerByDigitalClock:
			m_ActiveGameGUIRoot = AnswerByDigitalClockElements;
			m_CheckAnswerMethod = ClockGame.Instance.CheckAnswerByDigitalClockAnswer;
			break;
		}
		// If the type matches no case, the root and check method keep the values of the previous
		// call.
		m_ActiveGameGUIRoot.SetActive(true);
		// References are rebuilt after each switch because every panel has its own button, labels
		// and targets.
		SetupGUIElementReferences();
		ResetAllElements();
	}

	private void SetupGUIElementReferences()
	{
		// Each panel must have a Button child holding Label and Sprite children, since both
		// lookups run without a null check.
		m_CheckButtonLabel = m_ActiveGameGUIRoot.FindChildRecursive("Button").transform.Find("Label").GetComponent<UILabel>();
		m_CheckButtonScript = m_ActiveGameGUIRoot.FindChildRecursive("Button").transform.Find("Sprite")
			.GetComponent<UIButton>();
		m_CheckButtonLabel.text = Framework.Localizer.Localize("LABEL_CHECK_BUTTON");
		// Optional parts are set to null when absent, so the display setters below skip them
		// rather than write to a label on another panel.
		if (m_ActiveGameGUIRoot.FindChildRecursive("QuestionDisplay") != null)
		{
			m_QuestionDisplayLabel = m_ActiveGameGUIRoot.FindChildRecursive("QuestionDisplay").transform.Find("Label")
				.GetComponent<UILabel>();
		}
		else
		{
			m_QuestionDisplayLabel = null;
		}
		if (m_ActiveGameGUIRoot.FindChildRecursive("MinuteTarget") != null)
		{
			m_MinutesTarget = m_ActiveGameGUIRoot.FindChildRecursive("MinuteTarget").GetComponent<TimeFieldDropArea>();
			// HourTarget is looked up only when MinuteTarget exists, so a panel needs both or
			// neither.
			m_HoursTarget = m_ActiveGameGUIRoot.FindChildRecursive("HourTarget").GetComponent<TimeFieldDropArea>();
		}
		else
		{
			m_MinutesTarget = null;
			m_HoursTarget = null;
		}
		if (m_ActiveGameGUIRoot.FindChildRecursive("AnswerDisplay") != null)
		{
			m_AnswerDisplayLabel = m_ActiveGameGUIRoot.FindChildRecursive("AnswerDisplay").GetComponentInChildren<UILabel>();
		}
		else
		{
			m_AnswerDisplayLabel = null;
		}
	}

	public void ResetAllElements()
	{
		// Searches under the 2D GUI object rather than only the active panel, sending tiles back
		// before the targets are emptied.
		foreach (DraggableTimeField draggableTimeField in GameObject.Find("2D GUI").GetComponentsInChildren<DraggableTimeField>())
		{
			draggableTimeField.SnapBack();
		}
		// The tiles sent back no longer fill the drop targets.
		foreach (TimeFieldDropArea dropArea in GameObject.Find("2D GUI").GetComponentsInChildren<TimeFieldDropArea>())
		{
			dropArea.Reset();
		}
		// Turns digital display updating back on before the hands are reset.
		Clock.Instance.UpdateDigitalDisplay = true;
		Clock.Instance.ResetHands();
	}

	public void OnPauseButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		// Time is scaled to float.Epsilon rather than zero while the pause menu is open.
		Time.timeScale = float.Epsilon;
		m_IsPaused = true;
		Framework.MenuManager.ActivateMenu("ClockGamePauseMenu", false);
	}

	public void OnShowTutorialButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Time.timeScale = float.Epsilon;
		m_IsPaused = true;
		Framework.MenuManager.ActivateMenu("ClockGameTutorialScreen", false);
	}

	public override void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		// OnPauseButtonClicked plays MenuClick as well, so the sound plays twice on back.
		OnPauseButtonClicked();
	}

	public void OnCheckButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		if (m_CheckAnswerMethod != null)
		{
			m_CheckAnswerMethod();
		}
	}

	public void SetCheckButtonEnabledState(bool p_IsEnabled)
	{
		// Needs SetupGUIElementReferences to have run for the active panel.
		m_CheckButtonScript.isEnabled = p_IsEnabled;
	}

	public void SetQuestionDisplayText(string p_Text)
	{
		if (m_QuestionDisplayLabel != null)
		{
			m_QuestionDisplayLabel.text = p_Text;
		}
	}

	public void SetAnswerDisplayText(string p_Text)
	{
		if (m_AnswerDisplayLabel != null)
		{
			m_AnswerDisplayLabel.text = p_Text;
		}
	}

	public void SetAnswerDisplayVisibility(bool p_State)
	{
		if (m_AnswerDisplayLabel != null)
		{
			m_AnswerDisplayLabel.enabled = p_State;
		}
	}

	private void SetAnswerDisplayColor(Color p_Color)
	{
		if (m_AnswerDisplayLabel != null)
		{
			m_AnswerDisplayLabel.color = p_Color;
		}
	}

	public void ShowCorrectFeedback()
	{
		CorrectFeedback.gameObject.SetActive(true);
		// Enabling and rewinding the TweenAlpha replays the fade from its start each time feedback
		// is shown.
		TweenAlpha fadeTween = CorrectFeedback.GetComponent<TweenAlpha>();
		fadeTween.enabled = true;
		fadeTween.ResetToBeginning();
		SetAnswerDisplayColor(Color.green);
	}

	public void ShowWrongFeedback()
	{
		WrongFeedback.gameObject.SetActive(true);
		TweenAlpha fadeTween = WrongFeedback.GetComponent<TweenAlpha>();
		fadeTween.enabled = true;
		fadeTween.ResetToBeginning();
		SetAnswerDisplayColor(Color.red);
	}

	public void HideFeedback()
	{
		// Hides both sprites only; the answer label keeps its green or red colour.
		CorrectFeedback.gameObject.SetActive(false);
		WrongFeedback.gameObject.SetActive(false);
	}

	public void SetDraggableFieldsLockState(bool p_State)
	{
		// Only tiles under the active panel are locked or unlocked.
		foreach (DraggableTimeField draggableTimeField in m_ActiveGameGUIRoot.GetComponentsInChildren<DraggableTimeField>())
		{
			draggableTimeField.SetLockState(p_State);
		}
	}

	public void DraggableFieldTargetsChanged()
	{
		// Check is enabled only once both targets hold a tile; this needs a panel that has both
		// targets.
		if (m_MinutesTarget.HasDraggableElement && m_HoursTarget.HasDraggableElement)
		{
			SetCheckButtonEnabledState(true);
		}
		else
		{
			SetCheckButtonEnabledState(false);
		}
	}

	public void SetExtraDraggableFieldState(bool p_State)
	{
		foreach (DraggableTimeField draggableTimeField in ExtraMinutesFields)
		{
			draggableTimeField.gameObject.SetActive(p_State);
		}
	}

	public DraggableTimeField[] GetMinuteFields()
	{
		// Transform.Find matches a direct child of the active panel by name, not a deeper
		// descendant.
		return m_ActiveGameGUIRoot.transform.Find("MinuteFields").GetComponentsInChildren<DraggableTimeField>();
	}

	public DraggableTimeField[] GetHourFields()
	{
		return m_ActiveGameGUIRoot.transform.Find("HourFields").GetComponentsInChildren<DraggableTimeField>();
	}
}
