/*
 * Clock game pause menu: it sets its localized title, returns to ClockGameMenu on continue,
 * reloads the ClockGame scene on restart, and on main menu or back loads the menu scene.
 */
using UnityEngine;

public class ClockGamePauseMenu : PauseMenu
{
	public override void Initialise()
	{
		pauseMenuTitleLabel.text = Framework.Localizer.Localize("TITLE_GAME_PAUSED");
	}

	public override void OnBackButtonClicked()
	{
		OnMainMenuButtonClicked();
	}

	public override void OnContinueButtonClicked()
	{
		base.OnContinueButtonClicked();
		Framework.MenuManager.ActivateMenu("ClockGameMenu", false);
	}

	public override void OnMainMenuButtonClicked()
	{
		base.OnMainMenuButtonClicked();
		// Set before the menu scene loads so that scene starts with MapMenu.
		Framework.MenuManager.StartWithMenu = "MapMenu";
		Framework.MenuManager.ActivateMenu("LoadingScreen", false);
		Application.LoadLevel("menu");
	}

	public override void OnMusicButtonClicked()
	{
		base.OnMusicButtonClicked();
	}

	public override void OnRestartButtonClicked()
	{
		base.OnRestartButtonClicked();
		Application.LoadLevel("ClockGame");
	}
}
