/*
 * A tutorial page with instruction title and text. Both arrow buttons play a click and open the
 * story page through GoToStoryMenu; the back button keeps the base behaviour.
 */
using UnityEngine;

public class TutorialInstructionMenu : IMenu 
{
	#region Properties

	public UILabel instructionWindowTitleLabel = null;
	public UILabel instructionWindowContentLabel = null;

	#endregion
	
	#region Methods
	
	public override void Initialise()
	{
		instructionWindowTitleLabel.text = Framework.Localizer.Localize("LABEL_TUTORIAL_INSTRUCTION_TITLE");
		instructionWindowContentLabel.text = Framework.Localizer.Localize("LABEL_TUTORIAL_INSTRUCTION_CONTENT"); 
	}
	
	public virtual void OnForwardButtonClicked()
	{
		GoToStoryMenu();
	}
	
	public virtual void OnBackwardButtonClicked()
	{
		GoToStoryMenu();
	}

	/// <summary>
	/// Shared by both arrow buttons so they behave identically.
	/// </summary>
	private void GoToStoryMenu()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("TutorialStoryMenu");
	}
    public override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
	}
	
	#endregion
}
