/*
 * Serves as the main menu. Initialise localizes its optional button labels and clears the menu
 * stack, making this menu the base of navigation. Buttons log analytics, play a click and open
 * submenus. The parents button goes through the parental gate and opens the parents menu only from
 * the passed callback. Back quits the application.
 */
using System;
using UnityEngine;


public class MainMenu : IMenu
{	
	public UILabel wonderBookButtonLabel;
	public UILabel moreGamesButtonLabel;
	
	public override void Initialise()
	{
		// A UILabel converts to false when unassigned or destroyed, so both labels are optional.
		if (wonderBookButtonLabel)
		{
			wonderBookButtonLabel.text = Framework.Localizer.Localize("BUTTON_WONDERBOOK");
		}
			
		if (moreGamesButtonLabel)
		{
			// Turns the literal backslash-n sequences in the localized text into real line breaks.
			moreGamesButtonLabel.text = Framework.Localizer.Localize("BUTTON_CROSS_PROMOTION").Replace("\\n", "\n");
		}

		Framework.MenuManager.ClearMenuStack();		
	}
	
	public virtual void OnOptionsButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:Options");
        Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("OptionsMenu", false);
	}
	
	public virtual void OnStoryButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:Story");
        Framework.SoundManager.Play("MenuClick");
	}
	
	public virtual void OnMoreGamesButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:CrossPromotion");
		Framework.SoundManager.Play("MenuClick");		
		Framework.MenuManager.ActivateMenu("AdvertMenu", false);
	}
		
	public virtual void OnParentsButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:Parents");
        Framework.SoundManager.Play("MenuClick");
        Framework.MenuManager.ShowParentalGate(parentalGatePassedCallback, parentalGateNotPassedCallback);
	}
	
	public void OnWonderBookClicked()
    {
        GA.API.Design.NewEvent("MainMenu:WonderBook");
		Framework.SoundManager.Play("MenuClick");
        Framework.MenuManager.ActivateMenu("WonderBookMenu", false);
    }
	

    private void parentalGatePassedCallback()
	{
        MenuManager.Instance.ActivateMenu("ParentsMenu", false);
	}
    
    /// <summary>
    /// Failing or closing the gate does nothing, which leaves the main menu in place.
    /// </summary>
    private void parentalGateNotPassedCallback()
    {
    }
		
	
	public override void OnBackButtonClicked()
	{
		// not invoking the base class back button handler is fine here as we are closing the app.
		Debug.Log("Quitting application.");
		Application.Quit();
	}
}
