/*
 * Asks how many boys and girls there are. Submit parses both labels, and when each value is in
 * 0..99 it sends one analytics event per child plus a finishing event, then opens the main menu.
 * Out-of-range or non-numeric input only logs a message and keeps the menu open.
 */
using System;
using UnityEngine;

public class NewsletterKidsCountMenu : IMenu
{
	public UILabel newsletterPhase1TitleLabel;
	public UILabel howManyKidsLabel;
	public UILabel boysLabel;
	public UILabel girlsLabel;
	public UILabel boysInput;
	public UILabel girlsInput;
	public UILabel submitButtonLabel;
	
	public int boysInputValue;
	public int girlsInputValue;	
	
	public override void Initialise()
	{
		newsletterPhase1TitleLabel.text = Framework.Localizer.Localize("TITLE_NEWSLETTER_SIGNUP");		
		howManyKidsLabel.text = Framework.Localizer.Localize("LABEL_HOW_MANY");
		boysLabel.text = Framework.Localizer.Localize("LABEL_BOYS");
		girlsLabel.text = Framework.Localizer.Localize("LABEL_GIRLS");
		submitButtonLabel.text = Framework.Localizer.Localize("BUTTON_SUBMIT");
	}

	public override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
	}
	
	private void OnSubmitButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		
		try
		{
			// Int32.Parse throws on empty text, on text such as "2a" and on values beyond int
			// range, and the catch logs it. If the boys value parses but the girls value fails,
			// boysInputValue keeps the new number.
			boysInputValue = Int32.Parse(boysInput.text);
			girlsInputValue = Int32.Parse(girlsInput.text);

			if(boysInputValue >= 0 && boysInputValue < 100 && girlsInputValue >= 0 && girlsInputValue < 100)
			{
				// For example, 2 girls and 1 boy send three kid events; 99 is the most allowed for
				// each.
				for (int i = 0; i < girlsInputValue; i++)
				{
					GA.API.Design.NewEvent("Parents:Registration:KidsGiven:Girl");
				}
				for (int i = 0; i < boysInputValue; i++)
				{
					GA.API.Design.NewEvent("Parents:Registration:KidsGiven:Boy");
				}				
				GA.API.Design.NewEvent("Parents:Registration:RegisterProcessFinished");
				Framework.MenuManager.ActivateMenu("MainMenu", false);
			}
			else
			{
				Debug.Log("Invalid input data.");
			}
		}
		catch(Exception e)
		{
		   Debug.Log("Input values were not ints ERROR: " + e);
		}
	}
}
