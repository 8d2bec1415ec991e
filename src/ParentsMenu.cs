/*
 * Parents' menu that fills its labels with localized text and handles its buttons. Each click
 * plays the menu click sound and then does one or more of three things: logs an analytics design
 * event, opens another menu through the menu manager, or opens an external page. The social
 * buttons also give a reward once, tracked by flags in the saved global data.
 */
using UnityEngine;

public class ParentsMenu : IMenu
{
	public UILabel parentsMenuTitleLabel;
	public UILabel newsletterButtonLabel;
	public UILabel progressButtonLabel;
	public UILabel childsQuickReportLabel;
	public UILabel newsletterTextLabel;
	public UILabel followLabel;
	public UILabel wonderBunnyGamesLabel;
	public UILabel moreGamesLabel;
	public UILabel aboutCompanyButtonLabel;

	/// <summary>
	/// Each label is set only if it is assigned, so a layout can leave any of them out and it is
	/// skipped.
	/// </summary>
	public override void Initialise()
	{
		if (parentsMenuTitleLabel)
		{
			parentsMenuTitleLabel.text = Framework.Localizer.Localize("TITLE_PARENTS_MENU");
		}

		if (newsletterButtonLabel)
		{
			newsletterButtonLabel.text = Framework.Localizer.Localize("BUTTON_NEWSLETTER_YES_PLEASE");
		}

		if (progressButtonLabel)
		{
			progressButtonLabel.text = Framework.Localizer.Localize("BUTTON_QUICK_PROGRESS_REPORT");
		}

		if (childsQuickReportLabel)
		{
			childsQuickReportLabel.text = Framework.Localizer.Localize("LABEL_QUICK_PROGRESS");
		}

		if (newsletterTextLabel)
		{
			newsletterTextLabel.text = Framework.Localizer.Localize("LABEL_NEWSLETTER");
		}

		if (followLabel)
		{
			followLabel.text = Framework.Localizer.Localize("LABEL_FOLLOW_WONDER_BUNNY");
		}

		if (wonderBunnyGamesLabel)
		{
			// The localized string carries a literal backslash-n, which is turned into a real line
			// break here.
			wonderBunnyGamesLabel.text = Framework.Localizer.Localize("LABEL_WONDER_BUNNY").Replace("\\n", "\n");
		}

		if (moreGamesLabel)
		{
			moreGamesLabel.text = Framework.Localizer.Localize("LABEL_MORE_GAMES").Replace("\\n", "\n");
		}

		if (aboutCompanyButtonLabel)
		{
			aboutCompanyButtonLabel.text = Framework.Localizer.Localize("LABEL_COMPANY_BUTTON");
		}
	}

	public override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
	}

	public void OnNewsletterClicked()
	{
		GA.API.Design.NewEvent("Parents:Registration:Start");
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("NewsletterEmailCollectMenu");
	}

	public void OnFacebookClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		// The flag is set before the reward and only on the first click, so the reward is granted
		// once, while the page opens on every click.
		if (!Framework.SaveDataManager.GlobalData.HasLikedFacebook)
		{
			Framework.SaveDataManager.GlobalData.HasLikedFacebook = true;
			GameManager.Instance.RewardPlayer(RewardID.LinkFacebook);
			GA.API.Design.NewEvent("Parents:Facebook");
		}
		EngineExtensions.OpenURL("https://www.facebook.com/wonderbunnygame/");
	}

	public void OnTwitterClicked()
	{
		Framework.SoundManager.Play("MenuClick");

		// Same once-only reward as the Facebook button, keyed on its own saved flag.
		if (!Framework.SaveDataManager.GlobalData.HasFollowedTwitter)
		{
			Framework.SaveDataManager.GlobalData.HasFollowedTwitter = true;
			GameManager.Instance.RewardPlayer(RewardID.LinkTwitter);
			GA.API.Design.NewEvent("Parents:Twitter");
		}
		EngineExtensions.OpenURL("https://twitter.com/WonderBunnyGame/");
	}

	public void OnProgressButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		// Two events are sent for the same click, one under each category.
		GA.API.Design.NewEvent("Parents:PlayerProgress");
		GA.API.Design.NewEvent("PlayerProgress:Parents");
		Framework.MenuManager.ActivateMenu("ProgressMenu");
	}

	public void OnCreditsButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("CreditsMenu");
	}

	public void OnBriverioButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		EngineExtensions.OpenURL("https://play.google.com/store/apps/developer?id=Briverio+Oy");
	}

	public void OnMoreGamesButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("AdvertMenu");
	}
}
