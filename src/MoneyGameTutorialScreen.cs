using UnityEngine;

/// <summary>
/// Controls the MoneyGameTutorial screen and gui.
/// 
/// </summary>
public class MoneyGameTutorialScreen : IMenu {

	/// <summary>
	/// The how many items tutorial sub-panel.
	/// </summary>
	public GameObject HowManyItemsTutorial;

	/// <summary>
	/// The how much left tutorial sub-panel.
	/// </summary>
	public GameObject HowMuchLeftTutorial;

	/// <summary>
	/// The title label.
	/// </summary>
	public UILabel TitleLabel;

	/// <summary>
	///  The how many items tutorial label.
	/// </summary>
	public UILabel HowManyItemsTutorialLabel;

	/// <summary>
	/// How much left tutorial label.
	/// </summary>
	public UILabel HowMuchLeftTutorialLabel;

	/// <summary>
	/// A localized format with {0} for the current page and {1} for the page count. For example,
	/// ("1", "2") gives page 1 of 2.
	/// </summary>
	string m_TitleLabelFormat;

	/// <summary>
	/// On menu open, initialises the menu screen elements.
	/// </summary>
	public override void Initialise ()
	{
		HowManyItemsTutorial.SetActive(true);
		HowMuchLeftTutorial.SetActive(false);

		m_TitleLabelFormat = Framework.Localizer.Localize("LABEL_MONEY_GAME_TUTORIAL_TITLE");
		TitleLabel.text = string.Format(m_TitleLabelFormat, "1", "2");

		HowManyItemsTutorialLabel.text = Framework.Localizer.Localize("LABEL_MONEY_GAME_TUTORIAL_HOW_MANY_ITEMS");

		BMR2_SaveDataManager.BMR2_ProfileData.HasSeenMoneyGameTutorial = true;
	}

	/// <summary>
	/// Handles the backward button clicked.
	/// </summary>
	public void OnBackwardButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		SwitchPage();
	}

	/// <summary>
	/// Handles the forward button clicked.
	/// </summary>
	public void OnForwardButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		SwitchPage();
	}

	/// <summary>
	/// Switchs the page.
	/// </summary>
	void SwitchPage()
	{
		if(HowManyItemsTutorial.activeSelf)
		{
			HowManyItemsTutorial.SetActive(false);
			HowMuchLeftTutorial.SetActive(true);
			HowMuchLeftTutorialLabel.text = Framework.Localizer.Localize("LABEL_MONEY_GAME_TUTORIAL_HOW_MUCH_LEFT");

			TitleLabel.text = string.Format(m_TitleLabelFormat,"2", "2");
		}
		else
		{
			HowManyItemsTutorial.SetActive(true);
			HowMuchLeftTutorial.SetActive(false);
			HowManyItemsTutorialLabel.text = Framework.Localizer.Localize("LABEL_MONEY_GAME_TUTORIAL_HOW_MANY_ITEMS");

			TitleLabel.text = string.Format(m_TitleLabelFormat,"1", "2");
		}
	}

	/// <summary>
	/// Implements iMenu.OnBackButtonClicked abstract base class method.
	/// Handles the back button clicked.
	/// </summary>
	public override void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		// The game menu sets the time scale near 0 when it opens this screen; closing resumes it.
		Time.timeScale = 1;
		Framework.MenuManager.DeactivateMenu("MoneyGameTutorialScreen");
		Framework.MenuManager.ActivateMenu("MoneyGameMenu", false);
	}

	/// <summary>
	/// Handles the close button clicked.
	/// </summary>
	public void OnCloseButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		Time.timeScale = 1;
		Framework.MenuManager.DeactivateMenu("MoneyGameTutorialScreen");
		Framework.MenuManager.ActivateMenu("MoneyGameMenu", false);
	}
}
