/*
 * Shows the options screen. It localizes the labels (the progress and credits ones are optional)
 * and shows the music icon that matches ThemeManager's mute state. The music button toggles mute,
 * copies the resulting state into save data, and updates the icon and analytics event. The other
 * buttons open the progress and credits menus.
 */
using UnityEngine;

public class OptionsMenu : IMenu
{	
	public UILabel optionsLabel;
	public UILabel progressButtonLabel;
	public UILabel musicLabel;
	public UISprite musicButton;
	
	public UILabel creditsButtonLabel;
	
	public override void Initialise()
	{		
		optionsLabel.text = Framework.Localizer.Localize("TITLE_OPTIONS");

		if (progressButtonLabel)
		{
			progressButtonLabel.text = Framework.Localizer.Localize("BUTTON_PROGRESS");
		}
		
		musicLabel.text = Framework.Localizer.Localize("BUTTON_MUSIC");
		
		if (creditsButtonLabel)
		{
			creditsButtonLabel.text = Framework.Localizer.Localize("BUTTON_CREDITS");
		}
		
		
		//Check if the music has been muted and display the correct button
		if(Framework.ThemeManager.IsMusicMuted())
		{
			musicButton.spriteName="iconMusicOff";
		}
		else
		{
			musicButton.spriteName="iconMusicOn";
		}
	}
	
	private void OnProgressButtonClicked()
	{
		GA.API.Design.NewEvent("Options:PlayerProgress");
		// Two events record the same action under both the Options and PlayerProgress groups.
		GA.API.Design.NewEvent("PlayerProgress:Options");
        Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("ProgressMenu", false);
	}

	public override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
	}

	private void OnMusicButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.ThemeManager.MuteMusic(!Framework.ThemeManager.IsMusicMuted());

		// The state is read back after toggling, so save data, icon and event all follow what
		// ThemeManager reports rather than the requested value.
		Framework.SaveDataManager.GlobalData.HasMutedMusic = Framework.ThemeManager.IsMusicMuted();
		
		if(Framework.ThemeManager.IsMusicMuted())
		{
			GA.API.Design.NewEvent("Options:Music:Muted");
			musicButton.spriteName="iconMusicOff";

		}
		else
		{
			musicButton.spriteName="iconMusicOn";
			GA.API.Design.NewEvent("Options:Music:Unmuted");
		}
	}
	
	public void OnCreditsButtonClicked()
	{
		GA.API.Design.NewEvent("Options:OpenCredits");
        Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("CreditsMenu", false);
	}
}
