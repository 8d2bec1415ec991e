/*
 * Fills three localized labels on activation. OK switches to 960x600 full screen, plays a click
 * and closes through the menu manager, while back only closes the dialog.
 */
using UnityEngine;

public class EnteringFullScreenDialog : Dialog
{
    public UILabel titleLabel;
    public UILabel contentsLabel;
    public UILabel okLabel;

    public override void Activate()
    {
        base.Activate();
        titleLabel.text = Framework.Localizer.Localize("DIALOG_ENTERING_FULLSCREEN_TITLE");
        // The localized text holds line breaks as a literal backslash-n, which is turned into a
        // real newline here.
        contentsLabel.text = Framework.Localizer.Localize("DIALOG_ENTERING_FULLSCREEN_MESSAGE").Replace("\\n", "\n");
        okLabel.text = Framework.Localizer.Localize("DIALOG_NOT_ENOUGH_CURRENCY_BUTTON");
    }

    public void OnOkClicked()
    {
        //apply
        Screen.SetResolution(960, 600, true);
        Framework.SoundManager.Play("MenuClick");
        Framework.MenuManager.CloseDialog();
    }

    public virtual void OnBackButtonClicked()
    {
        Close();
    }
}
