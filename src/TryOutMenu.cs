/*
 * Shows a try-out prompt asking for an email. Opening resets the input; the play button checks the
 * entered text and, for a valid address, stores it, logs an analytics event and clears the game's
 * flag for showing this menu at start.
 */
using UnityEngine;

public class TryOutMenu : IMenu 
{
	#region Properties

	public UILabel titleLabel = null;
	public UILabel contentsLabel = null;
	public UILabel emailInputLabel = null;
	
	#endregion
	
	#region Methods
	
	public override void Initialise()
	{
		titleLabel.text = Framework.Localizer.Localize("TITLE_TRYOUT");
		// Escaped line breaks in the localized text become real newlines.
		contentsLabel.text = Framework.Localizer.Localize("LABEL_TRYOUT").Replace("\\n", "\n");
		
		// Reset email submitted label and edit label
		// If i do this in OnClose, it gets overwritten with the input value when opening popup
		emailInputLabel.transform.parent.GetComponent<UIInput>().value = string.Empty;
		// After the input value is cleared, the visible label shows a localized placeholder.
		emailInputLabel.text = Framework.Localizer.Localize("LABEL_YOUR_EMAIL_HERE");
	}

    public void OnPlayButtonClicked()
    {
        // The text is read from the label, not from the UIInput value.
        string _email = emailInputLabel.text;
        // Empty text only plays the back sound; nothing is stored.
        if (_email == string.Empty)
        {
            Framework.SoundManager.Play("MenuBack");
        }
        else
        {
			bool validEmail = EmailCollector.Instance.IsEmail(_email);
            if (validEmail)
            {
				EmailCollector.Instance.StoreEmail(_email, EmailCollectionType.TryOut);
				GA.API.Design.NewEvent ("Start:TryOut:EmailGiven");
				Framework.SoundManager.Play("MenuClick");
                // Cleared only for a valid address, so an invalid one leaves the menu set to
                // appear at start.
                GameManager.Instance.ShowTryOutMenuAtStart = false;
            }
            else
            {
                Framework.SoundManager.Play("MenuBack");
            }
        }
    }
    #endregion
	
}
