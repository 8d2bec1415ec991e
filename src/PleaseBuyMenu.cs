/*
 * Prompt asking the player to buy further levels. Initialise counts each showing in saved data and
 * picks between a buy layout and a share layout. Close and buy both reload the menu scene behind a
 * loading screen, and buy first tells the menu manager to open the shop on its themes window.
 */
using UnityEngine;

public class PleaseBuyMenu: IMenu
{
	public UILabel titleLabel;
	public UILabel contentsLabel;
	public UILabel buyButtonLabel;
	public UILabel shopButtonLabel;
	public UILabel shareButtonLabel;

	public override void Initialise()
	{
		titleLabel.text = Framework.Localizer.Localize("TITLE_YOU_ARE_GOOD");

		buyButtonLabel.text = Framework.Localizer.Localize("LABEL_GET_NOW");
		shopButtonLabel.text = Framework.Localizer.Localize("LABEL_GET_NOW_SHOP");
		shareButtonLabel.text = Framework.Localizer.Localize("LABEL_GET_NOW_SHARE");

		// Incremented on every Initialise, before the share check below reads it.
		Framework.SaveDataManager.GlobalData.PleaseBuyShowCount++;

		bool b_optionsV2 = false;
		// The share layout needs all of these: the b_optionsV2 switch, at least three showings, an
		// existing DiplomaMenu, and no levels yet unlocked by sharing. Otherwise only the buy
		// button's parent object is shown.
		bool b_isshareOption = b_optionsV2 && Framework.SaveDataManager.GlobalData.PleaseBuyShowCount >= 3 && Framework.MenuManager.FindMenuGameObject("DiplomaMenu", true) != null && Framework.SaveDataManager.GlobalData.LevelsUnlockedBySharing == 0;
		buyButtonLabel.transform.parent.gameObject.SetActive(!b_isshareOption);
		shopButtonLabel.transform.parent.gameObject.SetActive(b_isshareOption);
		shareButtonLabel.transform.parent.gameObject.SetActive(b_isshareOption);
		contentsLabel.text = Framework.Localizer.Localize(b_isshareOption ? "LABEL_BUY_NEXT_LEVELS_OR_SHARE" : "LABEL_BUY_NEXT_LEVELS").Replace("\\n", "\n");
	}

	public void OnCloseButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("LoadingScreen");
		Application.LoadLevel("menu");
	}

	public void OnBuyButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.StartWithMenu = "ShopMenu";
		Framework.MenuManager.StartWithParams = new object[] { "ThemesWindow" } ;
		Framework.MenuManager.ActivateMenu("LoadingScreen");
		Application.LoadLevel("menu");
	}

	public void OnShareButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.FindMenuGameObject("DiplomaMenu", true).GetComponent<DiplomaMenu>().DecideOnShareToUnlock();
		Framework.MenuManager.ActivateMenu("DiplomaMenu");
	}
}
