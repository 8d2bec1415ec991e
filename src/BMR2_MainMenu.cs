/*
 * Sets up the main menu. It chooses which button set and logo to show, fills button and title
 * labels from localized text and the current profile's bunny name, and rebinds the title label to
 * the one under the shown logo. Each button click then sends an analytics event, plays the click
 * sound and activates the matching menu.
 */
using UnityEngine;

public class BMR2_MainMenu : MainMenu 
{
	[SerializeField]
	public UILabel BunnyNameLabel;
	public UILabel OptionsButtonLabel;
	public UILabel StartGameButtonLabel;
	public UILabel YourBunnyButtonLabel;
	public UILabel progressButtonLabel;
	public UILabel shopButtonLabel;

	[SerializeField]
	public UILabel gradeTextLabel;
	[SerializeField]
	public UILabel moreGamesLabelPart1;
	[SerializeField]
	public UILabel moreGamesLabelPart2;
	[SerializeField]
	public UILabel moreGamesLabelPart3;

	public GameObject[] buttonObjects;
	public GameObject[] buttonObjectsSamsungKids;
	public GameObject moreGamesButton;
	public GameObject gameLogoBriverio;
	public GameObject gameLogoTorvotor;


	public override void Initialise()
	{
		base.Initialise();

		// With isDemoVersion false, every entry of buttonObjects is shown and every entry of the
		// second button array is hidden.
		bool isDemoVersion = false;

		foreach(GameObject buttonGO in buttonObjects)
		{
			buttonGO.SetActive(isDemoVersion? false : true);
		}

		foreach(GameObject buttonGO in buttonObjectsSamsungKids)
		{
			buttonGO.SetActive(isDemoVersion? true : false);
		}

		// Immediately destroy object - just not used. 
		if( gameLogoTorvotor != null )
		{
			GameObject.Destroy( gameLogoTorvotor );
		}

		gameLogoBriverio.SetActive(true);
		// This replaces the serialized gradeTextLabel with the first UILabel under the logo, so
		// gameLogoBriverio must contain one.
		gradeTextLabel = gameLogoBriverio.GetComponentInChildren<UILabel>();

		// These labels are optional: Unity's null check skips any that are not assigned. The title
		// and more-games labels further down are not checked, so they must be set.
		if( BunnyNameLabel ) BunnyNameLabel.text = Framework.SaveDataManager.CurrentProfile.BunnyName;
		if( OptionsButtonLabel ) OptionsButtonLabel.text = Framework.Localizer.Localize("BUTTON_OPTIONS");
		if( StartGameButtonLabel ) StartGameButtonLabel.text = Framework.Localizer.Localize("BUTTON_PLAY");
		if( YourBunnyButtonLabel ) YourBunnyButtonLabel.text = Framework.Localizer.Localize("BUTTON_BUNNY");
		if( progressButtonLabel ) progressButtonLabel.text = Framework.Localizer.Localize("LABEL_PROGRESSION");
		if( shopButtonLabel ) shopButtonLabel.text = Framework.Localizer.Localize("BUTTON_SHOP");

		// The title key is LABEL_SPLASHSCREEN_TITLE__ followed by the game ID, and literal
		// backslash-n pairs in its text become line breaks.
		gradeTextLabel.text = Framework.Localizer.Localize("LABEL_SPLASHSCREEN_TITLE__" + Framework.GameManager.GetGameID()).Replace("\\n", "\n");
		moreGamesLabelPart1.text = Framework.Localizer.Localize("LABEL_MORE_GAMES_PART1");
		moreGamesLabelPart2.text = Framework.Localizer.Localize("LABEL_MORE_GAMES_PART2");
		moreGamesLabelPart3.text = Framework.Localizer.Localize("LABEL_MORE_GAMES_PART3");
	}

	/// <summary>
	/// Each button handler sends a MainMenu analytics event first, then plays the click sound and
	/// opens its target menu.
	/// </summary>
	public void OnStartGameButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:Start");

		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("OperatorSelectionMenu");
	}

	public void OnYourBunnyButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:EditBunny");

		Framework.SoundManager.Play("MenuClick");
		Framework.MenuManager.ActivateMenu("BunnyCreateGenderMenu");
	}

	public void OnInfoButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:Info");

		Framework.SoundManager.Play("MenuClick");

		Framework.MenuManager.ActivateMenu("TutorialStoryMenu");
	}

	public void OnProgressButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:ProgressMenu");

		Framework.SoundManager.Play("MenuClick");

		Framework.MenuManager.ActivateMenu("ProgressMenu");
	}

	public void OnShopButtonClicked()
	{
		GA.API.Design.NewEvent("MainMenu:ShopMenu");

		Framework.SoundManager.Play("MenuClick");

		Framework.MenuManager.ActivateMenu("ShopMenu");
	}
}
