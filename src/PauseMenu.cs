/*
 * Pause menu that shows the music mute state on its sound button, toggles and saves that state,
 * and resets the time scale when play resumes, restarts or returns to the main menu.
 */
using UnityEngine;

public class PauseMenu: IMenu 
{
	public UILabel pauseMenuTitleLabel;
	public UISprite musicButtonSprite;

	public override void Initialise()
	{
		// Neither the label nor the sprite is null-checked, so both must be assigned.
		pauseMenuTitleLabel.text = Framework.Localizer.Localize("TITLE_GAME_PAUSED");

		if (Framework.ThemeManager.IsMusicMuted())
		{
			musicButtonSprite.spriteName = "KN_RoundButton_SoundsOff";
		}
		else
		{
			musicButtonSprite.spriteName = "KN_RoundButton_Sounds";
		}
	}

	public virtual void OnMusicButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");

		// The new state is read back from the theme manager after the toggle and copied into saved
		// data, so the saved flag matches the real mute state.
		Framework.ThemeManager.MuteMusic(!Framework.ThemeManager.IsMusicMuted());
		Framework.SaveDataManager.GlobalData.HasMutedMusic = Framework.ThemeManager.IsMusicMuted();
		if (Framework.ThemeManager.IsMusicMuted())
		{
			GA.API.Design.NewEvent("PauseMenu:Mute");
			musicButtonSprite.spriteName = "KN_RoundButton_SoundsOff";
		}
		else
		{
			GA.API.Design.NewEvent("PauseMenu:Unmute");
			musicButtonSprite.spriteName = "KN_RoundButton_Sounds";
		}
	}

	public virtual void OnContinueButtonClicked()
	{
		GA.API.Design.NewEvent("PauseMenu:Continue");
		Framework.SoundManager.Play("MenuClick");

		// Sets normal time speed; the restart and main menu handlers do the same.
		Time.timeScale = 1;
	}

	public virtual void OnRestartButtonClicked()
	{
		GA.API.Design.NewEvent("PauseMenu:Retry");
		Framework.SoundManager.Play("MenuClick");

		Time.timeScale = 1;
	}

	public virtual void OnMainMenuButtonClicked()
	{
		GA.API.Design.NewEvent("PauseMenu:MainMenu");
		Framework.SoundManager.Play("MenuClick");

		Time.timeScale = 1;
	}
}
