/*
 * Fills a story window with localized title and text; its continue button plays a click and opens
 * BunnyCreateGenderMenu.
 */
using UnityEngine;

/// <summary>
/// Story menu.
/// </summary>
public class StoryMenu : IMenu 
{
	#region Properties
	public UILabel storyWindowTitleLabel = null;
	public UILabel storyWindowContentLabel = null;
	#endregion

	#region Methods
	public override void Initialise()
    {
		storyWindowTitleLabel.text = Localizer.Instance.Localize("TITLE_STORY");
		storyWindowContentLabel.text = Localizer.Instance.Localize("LABEL_STORY");
	}

	public virtual void OnContinueButtonClicked()
	{
		SoundManager.Instance.Play("MenuClick");
		MenuManager.Instance.ActivateMenu("BunnyCreateGenderMenu");
	}
	#endregion
}
