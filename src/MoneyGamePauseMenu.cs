/*
 * Pause screen of the money game: each button runs its base handler first, then continue returns
 * to MoneyGameMenu, restart reloads the MoneyGame scene, and main menu, also used for back, sets
 * MapMenu as the start menu before loading the "menu" scene.
 */
using UnityEngine;

public class MoneyGamePauseMenu : PauseMenu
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
		
		Framework.MenuManager.ActivateMenu("MoneyGameMenu", false);
	}
	
	public override void OnMainMenuButtonClicked() 
	{
		base.OnMainMenuButtonClicked();
		
		Framework.MenuManager.StartWithMenu = "MapMenu";
		Application.LoadLevel("menu");
	}
	
	public override void OnMusicButtonClicked() 
	{
		base.OnMusicButtonClicked();
	}
	
	public override void OnRestartButtonClicked() 
	{
		base.OnRestartButtonClicked();
		
		Application.LoadLevel("MoneyGame");
	}
}
