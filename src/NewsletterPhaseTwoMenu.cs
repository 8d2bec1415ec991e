/*
 * Runs the second step of a newsletter sign-up, asking the youngest and oldest ages; Initialise
 * fills the fixed label texts, Back returns to the first step, and Next validates the ages, stores
 * them on the SubscriptionDataHandler object found by name, then opens the third step.
 */
using UnityEngine;

public class NewsletterPhaseTwoMenu : MonoBehaviour {
    public UILabel newsletterPhase2TitleLabel;
	public UILabel howOldAreTheyLabel;
	public UILabel youngestLabel;
	public UILabel oldestLabel;
	public UILabel youngestInputLabel;
	public UILabel oldestInputLabel;
	
	public int youngestValue = 0;
	public int oldestValue = 0;
	
    public void Initialise () {
        newsletterPhase2TitleLabel.text = "Subscribe to newsletter";
        howOldAreTheyLabel.text = "How old are they?";
        youngestLabel.text = "Youngest?";
        oldestLabel.text = "Oldest?";
    }
	
	//BUTTON HANDLERS
	void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		Framework.MenuManager.ActivateMenu("NewsletterPhaseOneMenu", false);
	}
	
	void OnNextButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
        try
        {
            // int.Parse throws on empty or non-numeric text; the catch below logs it and the menu
            // stays open.
            youngestValue = int.Parse(youngestInputLabel.text);
            oldestValue = int.Parse(oldestInputLabel.text);

            // Ages must be 0-99; out of range, the parsed values stay in the fields but nothing
            // else happens.
            if (youngestValue >= 0 && youngestValue < 100 && oldestValue >= 0 && oldestValue < 100)
            {
                // set subscription phase2 data in SubscriptionDataHandler.
                GameObject.Find("SubscriptionDataHandler").GetComponent<SubscriptionDataHandler>().youngestChild = youngestValue;
                GameObject.Find("SubscriptionDataHandler").GetComponent<SubscriptionDataHandler>().oldestChild = oldestValue;

                // go to Phase 3 Menu..
                Framework.MenuManager.ActivateMenu("NewsletterPhaseThreeMenu", false);
            }
            else
            {
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log("Input values were not ints ERROR: " + ex);
        }

		
	}
}
