/*
 * A tutorial page showing boss title and text; forward opens the story page and backward the
 * instruction page, each with a click sound.
 */
using UnityEngine;

public class TutorialBossesMenu : IMenu {

    #region Properties
    public UILabel tutorialBossWindowTitleLabel = null;
    public UILabel tutorialBossWindowContentLabel = null;
    #endregion

    #region Methods
    public override void Initialise()
    {
        // Reads through Localizer.Instance rather than Framework.Localizer as the other tutorial
        // pages do.
        tutorialBossWindowTitleLabel.text = Localizer.Instance.Localize("LABEL_TUTORIAL_BOSS_TITLE");
        tutorialBossWindowContentLabel.text = Localizer.Instance.Localize("LABEL_TUTORIAL_BOSS_CONTENT");
    }

    void OnForwardButtonClicked()
    {
        SoundManager.Instance.Play("MenuClick");
		MenuManager.Instance.ActivateMenu("TutorialStoryMenu");
	}

    void OnBackwardButtonClicked()
    {
        SoundManager.Instance.Play("MenuClick");
        MenuManager.Instance.ActivateMenu("TutorialInstructionMenu");
	}

    /// <summary>
    /// Adds nothing to the base behaviour.
    /// </summary>
    public override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
	}
    #endregion
}
