/*
 * A tutorial page with story title and text; its arrow buttons only play a click sound, and the
 * back button opens the main menu.
 */
using UnityEngine;

public class TutorialStoryMenu : IMenu 
{
	#region Properties
	public UILabel storyWindowTitleLabel = null;
	public UILabel storyWindowContentLabel = null;
	#endregion

	#region Methods
	public override void Initialise()
    {
		storyWindowTitleLabel.text = Framework.Localizer.Localize("TITLE_STORY");
		// Escaped line breaks become real newlines.
		storyWindowContentLabel.text = Framework.Localizer.Localize("LABEL_STORY").Replace("\\n", "\n");
	}

	public virtual void OnForwardButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
	}

	public virtual void OnBackwardButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
	}

    public override void OnBackButtonClicked()
    {
		// Replaces the base behaviour; base.OnBackButtonClicked is not called.
		Framework.MenuManager.ActivateMenu("MainMenu");
	}
	#endregion
}
