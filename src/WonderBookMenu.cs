/*
 * Shows a paged book of badges: each page reuses the same holder objects under the object tagged
 * "Badges" and relabels them with the current page's badge numbers. Opening starts a timer,
 * enables particles and may play a one-off payoff effect; the back button stops the particles and
 * reports time spent. Clicking a badge opens a pop-up with its name, art and description, tinted
 * by whether save data lists it as unlocked.
 */
using UnityEngine;
using System;


/// <summary>
/// Wonder book menu.
/// </summary>
public class WonderBookMenu : IMenu 
{
	#region Properties
	
	public UILabel badgeInfoTitle = null;
	public UILabel badgeInfoDescription = null;
	public UISprite badgeInfoSprite = null;
	public UILabel comingSoonBadgesLabel = null;
	public GameObject alphaCurtain;
	public GameObject badgePopUpWindow;
	
	[SerializeField] private GameObject newBadgeUnlockedParticleGameObject = null;
	[SerializeField] private Color lockedColor;
	[SerializeField] private Color unlockedColor;
	
	private GameObject badgesParent;
	/// <summary>
	/// One-based page index; Initialise resets it to 1 and page flips wrap between 1 and maxPages.
	/// </summary>
	private int currentPage = 0;
	
	[SerializeField] private int maxPages = 3;
	[SerializeField] private int badgesPerSpreadSheet = 12;
	
	#endregion
	
	#region Methods

	public override void Initialise()
	{
		// Paired with ActivateAllParticleSystems(false) in OnBackButtonClicked.
		ActivateAllParticleSystems(true);

		GA.API.Design.NewEvent("WonderBook:Opened");
		StopWatchSingleton.Instance.StartTimer("WonderBook");

		NGUITools.SetActive(this.alphaCurtain, false);
			
		// Get reference to badges parent.
		badgesParent = GameObject.FindWithTag("Badges");
			
		// Must be set before PopulateBadges, which reads currentPage rather than its argument.
		currentPage = 1;
			
		PopulateBadges(currentPage);
			
		comingSoonBadgesLabel.text = Framework.Localizer.Localize("LABEL_MORE_BADGES_COMING_SOON");
			
		if(GameManager.Instance.TriggerBadgePayoffParticles == true)
		{
				this.PlayBadgePayoffParticles();
		}
	}
	
	/// <summary>
	/// Maps a holder index on a page to a global one-based badge number. Example: with 12 badges
	/// per spread, holder 3 on page 2 gives 3 + 1 * 12 = 15; on page 1 it stays 3.
	/// </summary>
	private int CalculateRealBadgeNumber(int pageNumber, int badgeNumber)
	{
		if(pageNumber > 1)
		{
			return (badgeNumber + ((pageNumber-1) * badgesPerSpreadSheet));
		}
		else
		{
			return badgeNumber;
		}
	}
	
	public void OnLeftButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		GA.API.Design.NewEvent("WonderBook:Action:PageFlip:Left");

		// Flipping happens only while badgesPerSpreadSheet is below 23; otherwise the button just
		// plays a sound and logs the event.
		if(23 > badgesPerSpreadSheet)
		{
			if(currentPage == 1)
			{
				// Wraps from the first page to the last.
				currentPage = maxPages;
				PopulateBadges(currentPage);
			}
			else
			{
				currentPage -= 1;
				PopulateBadges(currentPage);
			}
		}
	}
	
	
	public void OnRightButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		GA.API.Design.NewEvent("WonderBook:Action:PageFlip:Right");
		
		// If we only have 1 page, we don't want to attempt to change page be it left or right.
		
		if(23 > badgesPerSpreadSheet)
		{
			if(currentPage == maxPages)
			{
				// Wraps from the last page back to the first.
				currentPage = 1;
				PopulateBadges(currentPage);
			}
			else
			{
				currentPage += 1;
				PopulateBadges(currentPage);
			}
		}
	}

	private void PopulateBadges(int pageNumber)
	{
		foreach (Transform badgeHolder in badgesParent.transform)
		{
			// Each holder's name, after its first five characters, must be an integer, or
			// int.Parse throws.
			int index = int.Parse(badgeHolder.gameObject.name.Substring(5, badgeHolder.gameObject.name.Length-5));
			int badgeNumber = this.CalculateRealBadgeNumber(currentPage, index);

			foreach (Transform _child in badgeHolder.transform)
			{
				if(_child.gameObject.GetComponent<UILabel>())
				{
					_child.gameObject.GetComponent<UILabel>().text = Framework.Localizer.Localize("BADGE_NAME_" + badgeNumber).Replace("\\-", "-").Replace("\\n", "\n");
				}

				if(_child.gameObject.GetComponent<UISprite>())
				{
					// Badge art follows the same number, so sprites named badge_ plus each number
					// must exist.
					_child.gameObject.GetComponent<UISprite>().spriteName = "badge_" + badgeNumber;
					
					// if we are at the last page and there are no more badges, we don't want to show the badge holder make it disapear!
					if(badgeNumber > 23)
					{
						// Holders whose number is past 23 are hidden; visibility only changes for
						// holders with a UISprite child.
						NGUITools.SetActive(badgeHolder.gameObject, false);
					}
					else
					{
						NGUITools.SetActive(badgeHolder.gameObject, true);
					}
				}
			}
			
			// Badge numbers start at 1 while the enum cast subtracts one, so badge 15 becomes enum
			// value 14; its name is what save data lists for unlocked badges.
			Badge currentBadge = (Badge)(badgeNumber-1);
			
			UIButton currentButton = badgeHolder.gameObject.GetComponent<UIButton>();
				if(Framework.SaveDataManager.GlobalData.UnlockedBadges.Contains(currentBadge.ToString()))
			{
				currentButton.defaultColor = unlockedColor;
			}
			else
			{
				currentButton.defaultColor = lockedColor;
			}
			
			// Refreshes the button so the new default colour shows.
			currentButton.UpdateColor(true, true);
		}
	}

	public override void OnBackButtonClicked()
    {
		ActivateAllParticleSystems(false);

		// Stops the timer started in Initialise; the elapsed value travels with the analytics
		// event.
		int _timeSpent = StopWatchSingleton.Instance.StopTimer("WonderBook");

		GA.API.Design.NewEvent("WonderBook:TimeSpent", _timeSpent);
				
		base.OnBackButtonClicked();
	}
		
	private void OnBadgeClicked(GameObject badgeGO)
	{
		Framework.SoundManager.Play("MenuClick");
				
		// Same name parsing as PopulateBadges, so the clicked object must follow the same naming.
		int index = int.Parse(badgeGO.gameObject.name.Substring(5, badgeGO.gameObject.name.Length-5));
				
		Badge currentBadge = (Badge)(this.CalculateRealBadgeNumber(currentPage, index)-1);
			
		GA.API.Design.NewEvent("WonderBook:Action:BadgeOpened:" + currentBadge.ToString());
						
		// The enum value passed is one less than the badge number passed alongside it.
		this.ShowBadgeInfoPopUp(currentBadge, this.CalculateRealBadgeNumber(currentPage,index));
	}
		
	private void OnBadgePopUpCloseClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		NGUITools.SetActive(this.badgePopUpWindow, false);
		NGUITools.SetActive(this.alphaCurtain, false);
	}
		
	private void ShowBadgeInfoPopUp(Badge badgeID, int badgeNumber)
	{
		// Show alpha curtain.
		NGUITools.SetActive(this.alphaCurtain, true);
			
		// Show pop up window.
		NGUITools.SetActive(this.badgePopUpWindow, true);
			
		// Populate.
		this.badgeInfoSprite.spriteName = "badge_" + badgeNumber;
			
		// Flattens the title to one line: an escaped hyphen-break pair becomes a hyphen, a hyphen
		// before an escaped break is dropped with it, and any other escaped break becomes a space.
		this.badgeInfoTitle.text = Framework.Localizer.Localize("BADGE_NAME_" + badgeNumber).
															Replace("\\-\\n", "-").
															Replace("\\-\\n", "-").
															Replace("-\\n", string.Empty).
															Replace("\\n", " ");
			
		// If badgeID is unlocked, use unlocked color.
		if(Framework.SaveDataManager.GlobalData.UnlockedBadges.Contains(badgeID.ToString()))
		{
			this.badgeInfoSprite.color = unlockedColor;
			this.badgeInfoDescription.text = Framework.Localizer.Localize("BADGE_DESCRIPTION_" + badgeNumber);
		}
		else
		{
			this.badgeInfoSprite.color = lockedColor;
			this.badgeInfoDescription.text = Framework.Localizer.Localize("BADGE_DESCRIPTION_" + badgeNumber);
		}
	}
	
		
	private void PlayBadgePayoffParticles()
	{
		if(this.newBadgeUnlockedParticleGameObject != null)
		{
			this.newBadgeUnlockedParticleGameObject.GetComponent<ParticleSystem>().Play();
		}
			
		// Clearing the flag makes the payoff play only once per trigger.
		GameManager.Instance.TriggerBadgePayoffParticles = false;
	}


	/// <summary>
	/// Does nothing when no particle object is assigned. On deactivation the system is stopped and
	/// cleared first so no particles remain when it is next enabled.
	/// </summary>
	private void ActivateAllParticleSystems(bool activate)
	{
		if(this.newBadgeUnlockedParticleGameObject != null)
		{
			if(!activate)
			{
				this.newBadgeUnlockedParticleGameObject.GetComponent<ParticleSystem>().Stop();
				this.newBadgeUnlockedParticleGameObject.GetComponent<ParticleSystem>().Clear();
			}

			this.newBadgeUnlockedParticleGameObject.SetActive(activate);
		}
	}
	#endregion
}
