/*
 * Collects an email address for the newsletter. Empty input is ignored. Text that EmailCollector
 * accepts as an email is stored under the newsletter collection type and reported as an analytics
 * event. Back returns to the parents menu.
 */
using UnityEngine;
using GA;

public class NewsletterPhaseThreeMenu : MonoBehaviour 
{
	public UILabel newsletterPhase3TitleLabel, rewardTextLabel, emailInputLabel;
	
	
	public void Initialise()
	{
		newsletterPhase3TitleLabel.text = Framework.Localizer.Localize("TITLE_NEWSLETTER");
		rewardTextLabel.text = Framework.Localizer.Localize("LABEL_NEWSLETTER_TEXT");
		
	}
	
	
	private void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		Framework.MenuManager.ActivateMenu("ParentsMenu", false);
	}
	
	private void OnNextButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		
		string inputEmail = emailInputLabel.text;
		if(inputEmail == string.Empty)
			return;
		
		// A rejected address gives no feedback and the menu stays open.
		bool isEmailCorrectFormat = EmailCollector.Instance.IsEmail(inputEmail);
		if(isEmailCorrectFormat)
		{
			EmailCollector.Instance.StoreEmail(inputEmail, EmailCollectionType.Newsletter);
			GA.API.Design.NewEvent("ParentsMenu:NewsletterSignUp:SignedUpEmail");
		}
	}
}
