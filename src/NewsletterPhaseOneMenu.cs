/*
 * Collects how many boys and girls a parent has for the newsletter signup. Both inputs must parse
 * as integers from 0 to 99; if so, one analytics design event is sent per child and the flow moves
 * on to the phase two menu. A parse failure or an out-of-range value only logs and leaves the menu
 * open.
 */
using UnityEngine;
using System;
using GA;

public class NewsletterPhaseOneMenu : MonoBehaviour 
{
	public UILabel newsletterPhase1TitleLabel, howManyKidsLabel, boysLabel, girlsLabel, boysInput, girlsInput, submitButtonLabel;
	
	[HideInInspector]
	public int boysInputValue = 0;
	
	[HideInInspector]
	public int girlsInputValue = 0;
	
	public void Initialise()
	{
		newsletterPhase1TitleLabel.text = Framework.Localizer.Localize("TITLE_NEWSLETTER_SIGNUP");
		howManyKidsLabel.text = Framework.Localizer.Localize("LABEL_HOW_MANY");
		boysLabel.text = Framework.Localizer.Localize("LABEL_BOYS");
		girlsLabel.text = Framework.Localizer.Localize("LABEL_GIRLS");
		submitButtonLabel.text = Framework.Localizer.Localize("BUTTON_SUBMIT");
	}
	
	/// <summary>
	/// Only plays the back sound; it does not change menus.
	/// </summary>
	private void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
	}
	
	private void OnSubmitButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		
		try 
		{
			// int.Parse throws on empty or non-numeric text, which the catch below turns into a
			// log entry.
			boysInputValue = int.Parse(boysInput.text);
			
			girlsInputValue = int.Parse(girlsInput.text);
			
			if(boysInputValue  >= 0 && boysInputValue< 100  && girlsInputValue >= 0 && girlsInputValue< 100)
			{
				// One event per child, so 2 girls and 1 boy send three events.
				for(int i = 0; i < girlsInputValue; i++)
				{
					GA.API.Design.NewEvent("ParentsMenu:NewsletterSignUp:Children:Girl");
				}
				
				for(int i = 0; i < boysInputValue; i++)
				{
					GA.API.Design.NewEvent("ParentsMenu:NewsletterSignUp:Children:Boy");
				}
				
				Framework.MenuManager.ActivateMenu("NewsletterPhaseTwoMenu", false);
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
