/*
 * Lets the player name the bunny and themselves, then commits the profile. Initialise fills the
 * localized labels and loads the current profile's bunny and user names into the input fields. On
 * play, SaveBunny writes the names back, marks the profile created, updates the portrait and the
 * global profile counters, and sends analytics. The menu then switches to operator selection and
 * clears the menu stack.
 */
using UnityEngine;

public class BunnyCreateNameMenu : IMenu
{
    public UILabel nameTitleLabel;
    public UILabel nameLabel;
    public UILabel userNameLabel;
    public UILabel nameInput;
    public UILabel userNameInput;
    public UILabel saveButtonLabel;
    public GameObject saveButton;

    public string nextMenu = "MapMenu";
    public string previousMenu = "BunnyCreateSkinMenu";

    //***************************************************************************
    // IMenu
    //***************************************************************************
    public override void Initialise()
    {
        GA.API.Design.NewEvent("EditBunny:Action:Name");

        nameTitleLabel.text = Framework.Localizer.Localize("TITLE_EDIT_BUNNY");
        nameLabel.text = Framework.Localizer.Localize("LABEL_GIVE_NAME_TO_BUNNY");
        userNameLabel.text = Framework.Localizer.Localize("LABEL_GIVE_NAME_TO_USER");
        saveButtonLabel.text = Framework.Localizer.Localize("BUTTON_READY");
        // The UIInput sits on the label's parent. Both its value and the label's text are set, so
        // the field and its displayed text start from the saved name.
        nameInput.transform.parent.GetComponent<UIInput>().value = Framework.SaveDataManager.CurrentProfile.BunnyName;
        nameInput.text = Framework.SaveDataManager.CurrentProfile.BunnyName;
        userNameInput.transform.parent.GetComponent<UIInput>().value = Framework.SaveDataManager.CurrentProfile.UserName;
        userNameInput.text = Framework.SaveDataManager.CurrentProfile.UserName;
    }

    public override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
    }

    public virtual void OnPlayButtonClicked()
    {
        // SaveBunny runs before the menu switch, so the profile already holds the new names when
        // the next menu is activated.
        SaveBunny();

        Framework.MenuManager.ActivateMenu("OperatorSelectionMenu", false);
        // Clear the menu stack, so that the bunnycreation selection screen is never shown again on this profile.
        Framework.MenuManager.ClearMenuStack();
    }
	
	protected void SaveBunny()
	{
        if (StopWatchSingleton.Instance.DoesTimerExist("BunnyEdit"))
        {
            int timeSpentInBunnyEdit = StopWatchSingleton.Instance.StopTimer("BunnyEdit");
            if (timeSpentInBunnyEdit > 0)
                GA.API.Design.NewEvent("MyBunny:CustomizationTime", (float)timeSpentInBunnyEdit);
        }
         
		Framework.SoundManager.Play("MenuClick");
        // This is read before IsCreated is set below, so it tells whether this save is the bunny's
        // first creation. The count event at the end fires only then.
        bool bunnyAlreadyCreated = Framework.SaveDataManager.CurrentProfile.IsCreated;

        // An empty bunny name keeps the stored one, while the user name is always overwritten,
        // even with an empty string.
        if (nameInput.text != string.Empty)
        {
            Framework.SaveDataManager.CurrentProfile.BunnyName = nameInput.text;
        }
        Framework.SaveDataManager.CurrentProfile.UserName = userNameInput.text;
        Framework.SaveDataManager.CurrentProfile.IsCreated = true;
        
        // This gets the stored name, so a kept previous name is checked too.
        DoHacks(Framework.SaveDataManager.CurrentProfile.BunnyName);

        GameManager.Instance.UpdateCharacterPortrait();
        Framework.SaveDataManager.UnlockProfileSaving(true);
        // NumberOfProfiles only grows: with 3 stored and PlayerId 2 it stays 3, and with PlayerId
        // 4 it becomes 4.
        Framework.SaveDataManager.GlobalData.NumberOfProfiles = Mathf.Max(Framework.SaveDataManager.GlobalData.NumberOfProfiles, Framework.SaveDataManager.CurrentProfile.PlayerId);
        Framework.SaveDataManager.GlobalData.LastUsedPlayerId = Framework.SaveDataManager.CurrentProfile.PlayerId;
        // The bunny is saved, so the profile kept to return to on a cancelled creation is dropped.
        Framework.RuntimeDataStorage.Remove("LastUsedProfile");

        if(!bunnyAlreadyCreated)
        {
            // Counts the stored profiles whose IsCreated is set and puts that count into the event
            // name, e.g. "CreateBunny:NumberOfBunnies:2".
            ProfileSaveData[] profiles = SaveDataManager.Instance.LoadAllProfiles();
            int numberOfCreatedProfiles = 0;
            foreach (ProfileSaveData profile in profiles)
            {
                if (profile.IsCreated)
                    numberOfCreatedProfiles++;
            }
            GA.API.Design.NewEvent("CreateBunny:NumberOfBunnies:" + numberOfCreatedProfiles.ToString());
        }
    }

    void DoHacks(string name)
    {
        const string SET_LANGUAGE = "setlangforme";
        // A bunny name starting with this prefix switches the language. The rest of the name is
        // compared, ignoring case, as a prefix of each supported language, and the first match
        // wins. For example, the prefix followed by "fr" picks the first entry beginning with
        // "fr".
        if (name.StartsWith(SET_LANGUAGE))
        {
            string language = name.Substring(SET_LANGUAGE.Length);
            foreach (string supportedLanguage in Localizer.supportedLanguages)
            {
                if (supportedLanguage.ToLower().StartsWith(language.ToLower()))
                {
                    Localizer.Instance.languageID = supportedLanguage.ToLower();
                    break;
                }
            }
            // Translations are reinitialised even when no language matched, and in that case
            // languageID keeps its old value.
            Localizer.Instance.InitialiseTranslations(false);
        }
    }
}
