/*
 * Shows a two-page clock game tutorial, opening on the digital-to-clock-face page each time and
 * marking the tutorial as seen in the profile data. Forward and backward both flip to the other
 * page, updating its text and a title built from the page number and a page count of 2. Back and
 * close both hide this screen and activate ClockGameMenu.
 */
using UnityEngine;

public class ClockGameTutorialScreen : IMenu
{
	public GameObject DigitalToClockFaceTutorial;

	public GameObject ClockFaceToDigitalTutorial;

	public UILabel TitleLabel;

	public UILabel DigitalToClockFaceTutorialLabel;

	public UILabel ClockFaceToDigitalTutorialLabel;

	/// <summary>
	/// Cached in Initialise and reused by SwitchPage, so Initialise must run first; {0} receives
	/// the page number and {1} the page count.
	/// </summary>
	private string m_TitleLabelFormat;

	public override void Initialise()
	{
		DigitalToClockFaceTutorial.SetActive(true);
		ClockFaceToDigitalTutorial.SetActive(false);
		m_TitleLabelFormat = Framework.Localizer.Localize("LABEL_CLOCK_GAME_TUTORIAL_TITLE");
		TitleLabel.text = string.Format(m_TitleLabelFormat, "1", "2");
		DigitalToClockFaceTutorialLabel.text = Framework.Localizer.Localize("LABEL_CLOCK_GAME_TUTORIAL_DIGITAL_TO_CLOCK_FACE");
		BMR2_SaveDataManager.BMR2_ProfileData.HasSeenClockGameTutorial = true;
	}

	public void OnBackwardButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		SwitchPage();
	}

	public void OnForwardButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		SwitchPage();
	}

	private void SwitchPage()
	{
		// The first page's active state is the only record of the current page, so with two pages
		// either button simply toggles.
		if (DigitalToClockFaceTutorial.activeSelf)
		{
			DigitalToClockFaceTutorial.SetActive(false);
			ClockFaceToDigitalTutorial.SetActive(true);
			ClockFaceToDigitalTutorialLabel.text = Framework.Localizer.Localize("LABEL_CLOCK_GAME_TUTORIAL_CLOCK_FACE_TO_DIGITAL");
			TitleLabel.text = string.Format(m_TitleLabelFormat, "2", "2");
		}
		else
		{
			DigitalToClockFaceTutorial.SetActive(true);
			ClockFaceToDigitalTutorial.SetActive(false);
			DigitalToClockFaceTutorialLabel.text = Framework.Localizer.Localize("LABEL_CLOCK_GAME_TUTORIAL_DIGITAL_TO_CLOCK_FACE");
			TitleLabel.text = string.Format(m_TitleLabelFormat, "1", "2");
		}
	}

	public override void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		// The screen is deactivated before the game menu is activated again.
		Framework.MenuManager.DeactivateMenu("ClockGameTutorialScreen");
		Framework.MenuManager.ActivateMenu("ClockGameMenu", false);
	}

	public void OnCloseButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		Framework.MenuManager.DeactivateMenu("ClockGameTutorialScreen");
		Framework.MenuManager.ActivateMenu("ClockGameMenu", false);
	}
}
