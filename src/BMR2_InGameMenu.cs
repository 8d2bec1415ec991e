/*
 * Race HUD menu whose pause button, back button and app suspension all open the pause menu and
 * freeze game time.
 */
using UnityEngine;

public class BMR2_InGameMenu : IMenu
{
	public UILabel coinsLabel;

	private int coins = 0;
	
	#region NGUI menu methods

	public override void Initialise()
	{
	}
	
	private void OnPauseButtonClicked()
	{
		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu("PauseMenu");
		// A timeScale of zero stops time-scaled updates, so whatever resumes play must restore it.
		Time.timeScale = 0;
	}
	
	public override void OnBackButtonClicked ()
	{
		OnPauseButtonClicked ();
	}
	
	private void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == true && Framework.MenuManager.ActiveMenu == "InGameMenu")
		{
			OnPauseButtonClicked ();
		}
	}
	#endregion
	

}
