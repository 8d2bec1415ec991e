/*
 * Collects a newsletter email. Initialise clears the input and shows a localized placeholder. Next
 * validates the text through EmailCollector, stores a valid address, rewards the first
 * subscription once and records the outcome in correctEmail. ShowPopUpOrExit and the popup close
 * handler both read correctEmail, so it must be set before either runs.
 */
using UnityEngine;

public class NewsletterEmailCollectMenu : IMenu 
{
	public UILabel titleLabel;
	public UILabel rewardTextLabel;
	public UILabel emailInputLabel;
    public UILabel popUpDialogTitleLabel;
    public UILabel popUpDialogContentLabel;
	
	public GameObject popUpDialog;
	
	private bool correctEmail = false;
	
	public override void Initialise()
	{
		titleLabel.text = Framework.Localizer.Localize("TITLE_NEWSLETTER");
		rewardTextLabel.text = Framework.Localizer.Localize("LABEL_NEWSLETTER_TEXT");
		
		emailInputLabel.transform.parent.GetComponent<UIInput>().value = string.Empty;
		emailInputLabel.text = Framework.Localizer.Localize("LABEL_YOUR_EMAIL_HERE");		
	}

	public override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
	}
	
	public void OnNextButtonClicked()
	{
        Framework.SoundManager.Play("MenuClick");
		
		string email = emailInputLabel.text;
		
		// An empty string counts as invalid without calling the validator.
		if(email == string.Empty)
		{
			correctEmail = false;
			ShowPopUpOrExit();
			return;
		}
		
		bool validEmail = EmailCollector.Instance.IsEmail(email);
		

		if(validEmail)
		{
			EmailCollector.Instance.StoreEmail(email, EmailCollectionType.Newsletter);
			
			// HasSubscribed limits the reward to once per save; later valid emails are still
			// stored and logged.
			if(!Framework.SaveDataManager.GlobalData.HasSubscribed)
			{
				GameManager.Instance.RewardPlayer(RewardID.SubscribeNewsletter);
				Framework.SaveDataManager.GlobalData.HasSubscribed = true;
			}
			
			GA.API.Design.NewEvent("Parents:Registration:EmailGiven");
			
			correctEmail = true;
			ShowPopUpOrExit();
		}
		else
		{
			correctEmail = false;
			ShowPopUpOrExit();
		}
	}
	
	public void OnPopUpDialogCloseButtonClicked()
	{
		// After a valid email closing the popup goes back to the parents menu; otherwise the user
		// stays to retry.
		if(correctEmail)
		{
			NGUITools.SetActive(popUpDialog, false);
			// A correct email closes the popup and leaves this menu for the previous one.
			MenuManager.Instance.ActivateLastMenu(false);
		}
		else
		{
			NGUITools.SetActive(popUpDialog, false);
		}
	}
	
	
	/// <summary>
	/// Without a popup dialog configured, it goes straight back to the parents menu whatever the result.
	/// </summary>
	private void ShowPopUpOrExit()
	{
		if(popUpDialog != null)
		{
			NGUITools.SetActive(popUpDialog, true);

            if (correctEmail)
            {
                popUpDialogTitleLabel.text = Framework.Localizer.Localize("CORRECT_EMAIL_TITLE");
                popUpDialogContentLabel.text = Framework.Localizer.Localize("CORRECT_EMAIL_CONTENT");
            }
            else
            {
                popUpDialogTitleLabel.text = Framework.Localizer.Localize("INVALID_EMAIL_TITLE");
                popUpDialogContentLabel.text = Framework.Localizer.Localize("INVALID_EMAIL_CONTENT");
            }
		}
		else
		{
			MenuManager.Instance.ActivateLastMenu(false);
		}
	}
}
