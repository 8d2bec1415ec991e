/*
 * Fills the story screen with the localized story and how-to-play texts, and opens the credits
 * menu on request.
 */
using UnityEngine;

public class BMR2_InfoMenu : IMenu 
{
	public UILabel storyTitleLabel;
	public UILabel storyContentLabel;
	public UILabel creditsButtonLabel;

	public override void Initialise()
	{
		base.Initialise();
		storyTitleLabel.text = Framework.Localizer.Localize("TITLE_STORY");
		// Literal backslash-n pairs in the localized strings become real line breaks, and a blank
		// line separates the two texts.
		storyContentLabel.text = Framework.Localizer.Localize("LABEL_STORY").Replace("\\n", "\n") + "\n\n" + Framework.Localizer.Localize("LABEL_HOW_TO_PLAY").Replace("\\n", "\n");
	}

	public void OnCreditsButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("CreditsMenu");
	}
}
