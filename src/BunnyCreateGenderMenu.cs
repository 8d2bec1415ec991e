/*
 * First step of bunny editing. Initialise starts the "BunnyEdit" timer if it is not running and
 * marks the profile's gender with one of two checkmarks; the boy and girl buttons update
 * checkmark, profile and bunny model together. Back reports the editing time, reloads the last
 * used profile if one was stored at runtime and returns to the shop or the previous menu; Next
 * opens nextMenu.
 */
using UnityEngine;

public class BunnyCreateGenderMenu : IMenu
{
    //Gender Menu Title Labels
    public UILabel genderMenuTitleLabel;
    public UILabel boyLabel;
    public UILabel girlLabel;
    public GameObject boyCheckmark;
    public GameObject girlCheckmark;

    //Default next menu
    public string nextMenu = "BunnyCreateColorMenu";
    /// <summary>
    /// Only the value "ShopMenu" changes what Back does.
    /// </summary>
    public string previousMenu = "MainMenu";

    public override void Initialise()
    {
        // Started only when absent, so re-entering this menu keeps the timer's original start.
        if (!StopWatchSingleton.Instance.DoesTimerExist("BunnyEdit"))
        {
            StopWatchSingleton.Instance.StartTimer("BunnyEdit");
        }

        GA.API.Design.NewEvent("EditBunny:Action:Gender");
        genderMenuTitleLabel.text = Framework.Localizer.Localize("TITLE_EDIT_BUNNY");

        boyLabel.text = Framework.Localizer.Localize("BUTTON_BOY");
        girlLabel.text = Framework.Localizer.Localize("BUTTON_GIRL");

        if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.BoyBunny)
        {
            NGUITools.SetActive(boyCheckmark, true);
            NGUITools.SetActive(girlCheckmark, false);
        }
        else if (Framework.SaveDataManager.CurrentProfile.BunnyGenderID == BunnyGender.GirlBunny)
        {
            NGUITools.SetActive(boyCheckmark, false);
            NGUITools.SetActive(girlCheckmark, true);
        }
        else
            Debug.LogError("Error setting bunny gender from profile");
    }

    public override void OnBackButtonClicked()
    {
        int _seconds = StopWatchSingleton.Instance.StopTimer("BunnyEdit");
        // Only a positive duration is sent to analytics.
        if (_seconds > 0)
        {
            GA.API.Design.NewEvent("EditBunny:CustomizationTime", _seconds);
        }

        //unlock profile saving to prevent when it's already locked when kid fast-rotates the device
        Framework.SaveDataManager.UnlockProfileSaving( false );

        //restore profile info for the case when it was unlocked accidentally
        if( Framework.RuntimeDataStorage.HasSavedValue( "LastUsedProfile" ) )
        {
            int _lastUsedProfile;
            Framework.RuntimeDataStorage.Retrieve( "LastUsedProfile", out _lastUsedProfile );
            // Removed after reading so the profile is reloaded just once.
            Framework.RuntimeDataStorage.Remove( "LastUsedProfile" );
            Framework.SaveDataManager.LoadProfile( _lastUsedProfile );
        }

        Framework.SoundManager.Play("MenuBack");

        // Needs both this field and the top of the menu stack to be "ShopMenu". The stack is then
        // rebuilt with MainMenu beneath, so leaving the shop goes to the main menu, and the shop
        // opens on its bunnies screen.
        if (previousMenu == "ShopMenu" && Framework.MenuManager.PeekLastActiveMenu == "ShopMenu")
        {
            Framework.MenuManager.ClearMenuStack();
            Framework.MenuManager.PushToMenuStack("MainMenu");
            Framework.MenuManager.ActivateMenu("ShopMenu", false, new object[] { "BunniesScreenInShop" }, false);
        }
        else
        {
            Framework.MenuManager.ActivateLastMenu(false);
        }
    }

    public void OnNextButtonClicked()
    {
        Framework.SoundManager.Play("MenuClick");
        Framework.MenuManager.ActivateMenu(nextMenu, false);
    }

    public void OnBoyButtonClicked()
    {
        Framework.SoundManager.Play("AccessoryChange");
        NGUITools.SetActive(boyCheckmark, true);
        NGUITools.SetActive(girlCheckmark, false);

        Framework.SaveDataManager.CurrentProfile.BunnyGenderID = BunnyGender.BoyBunny;
        // Profile, checkmarks and model are all set together so they stay in step.
        BunnyModification.Instance.ChangeGender(BunnyGender.BoyBunny);
        BunnyModification.Instance.SetBunnyAppearence();        
    }

    public void OnGirlButtonClicked()
    {
        Framework.SoundManager.Play("AccessoryChange");
        NGUITools.SetActive(boyCheckmark, false);
        NGUITools.SetActive(girlCheckmark, true);

        Framework.SaveDataManager.CurrentProfile.BunnyGenderID = BunnyGender.GirlBunny;
        BunnyModification.Instance.ChangeGender(BunnyGender.GirlBunny);
        BunnyModification.Instance.SetBunnyAppearence();        
    }
}
