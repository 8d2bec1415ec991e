/*
 * Routes each pause button to a menu or scene after the base handler runs: continue reopens the
 * in-game menu, main menu loads the menu scene, and restart reloads the race scene.
 */
using UnityEngine;

public class BMR2_PauseMenu : PauseMenu
{
	public override void Initialise()
	{
		base.Initialise ();
	}
	
	public override void OnContinueButtonClicked ()
	{
		base.OnContinueButtonClicked ();

		Framework.MenuManager.ActivateMenu ("InGameMenu", false);
	}

	public override void OnMainMenuButtonClicked ()
	{
		base.OnMainMenuButtonClicked ();

		Framework.MenuManager.ActivateMenu ("LoadingScreen", false);
		// Set before loading the "menu" scene so that it opens on the level map.
		Framework.MenuManager.StartWithMenu = "MapMenu";
		
		Application.LoadLevel("menu");
	}

	public override void OnBackButtonClicked ()
	{
		// Back takes the same path as the main menu button.
		OnMainMenuButtonClicked ();
	}

	public override void OnRestartButtonClicked ()
	{
		base.OnRestartButtonClicked ();
		Application.LoadLevel("Race");
	}
}
