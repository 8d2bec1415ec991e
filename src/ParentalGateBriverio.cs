/*
 * Localizes the gate's three labels when the manager activates it. The close button plays a click
 * and sets the manager's closed flag; it does not hide the menu itself.
 */
using UnityEngine;

public class ParentalGateBriverio : MonoBehaviour 
{
    public UILabel proceedButtonLabel;
    public UILabel ParentalGateTextLabel;
    public UILabel ParentalGateTitleLabel;
	
	
	public void Initialise()
    {
        proceedButtonLabel.text = Framework.Localizer.Localize("LABEL_PRESS_TO_PROCEED");
        ParentalGateTextLabel.text = Framework.Localizer.Localize("LABEL_PRESS_FOR_3_SECONDS");
        ParentalGateTitleLabel.text = Framework.Localizer.Localize("LABEL_TITLE_PARENT_GATE");
    }
	
	public void OnParentalGateCloseButtonClicked()
	{
		Framework.SoundManager.Play("KN_Click");
		ParentalGateManagerBriverio.Instance.IsParentalGateClosed = true;
		Debug.Log("Parent gate closed from close button.");
	}
}
