/*
 * Extends the shared GameManager with this game's scheme of 5 maps of 30 levels, where a boss
 * falls on every 15th level counted across maps. It also covers the startup menu flow, character
 * portraits, purchase unlocking, coin rewards and diploma selection. Initialise and its coroutine
 * share the initialised flag. The first call loads and sorts the boss assets and, in the menu
 * scene, either creates the first profile and opens the tutorial or opens the main menu; later
 * calls only choose which menu to show. Purchases are routed by matching the item id against the
 * public static field names of four item classes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class BMR2_GameManager : GameManager {
    /// <summary>
    /// Id given to the profile created on first launch, which is also stored as the last used
    /// player.
    /// </summary>
    private const int firstProfileId = 1;

    internal static BMR2_GameManager Instance;
    public List<SO_Boss> bossList = new List<SO_Boss>();

    //Story in menu
    public bool SpecialStoryMenuFlow { get; set; }

    //map number stuff
    private int currentMapNumber = 0;
    public int CurrentMapNumber {
        get {
            return currentMapNumber;
        }
        set {
            currentMapNumber = value;
        }
    }

    private bool initialised = false;

    /// <summary>
    /// Question tables are offset by three from the map index: map 2 uses table 5.
    /// </summary>
    public int QuestionTableNumber { get { return 3 + currentMapNumber; } }

    // hmm this probably belongs to menu, and currenthealth is probably too game specific, so not in base
    public bool LastRaceDidPlayerBeatTheBoss { get; set; }

    public override void Initialise() {
        base.Initialise();

        // Boss loading runs only until the coroutine below sets initialised, so it happens once.
        if (!initialised) {
            CurrentLevelNumber = 1;
            CurrentMapNumber = 0;
		
            // Cast throws if any asset under Bosses is not an SO_Boss.
            SO_Boss[] sortedBosses = Resources.LoadAll("Bosses").ToList().Cast<SO_Boss>().ToArray();
            bossList.Clear();
            bossList.AddRange(sortedBosses);
            // Sorts by the number after the Boss prefix, so Boss10 follows Boss9 rather than Boss1
            // as a string sort would; a name without a numeric suffix makes int.Parse throw.
            bossList.Sort((aa, bb) => int.Parse(aa.name.Substring("Boss".Length)).CompareTo(int.Parse(bb.name.Substring("Boss".Length))));
        }

        // Started on every call; the coroutine itself chooses between the first-time and returning
        // paths.
        StartCoroutine(InitialiseCoRoutine());

        // Set to null when the scene has no Characters object, so a reference from an earlier
        // scene is not kept.
        if (GameObject.Find("Characters")) {
            MenuModelChanger.Instance = GameObject.Find("Characters").GetComponent<MenuModelChanger>();
        }
        else
            MenuModelChanger.Instance = null;

        // Only the Race scene gets its QuestionGenerator looked up.
        if (Application.loadedLevelName == "Race") {
            QuestionGenerator.Instance = FindObjectOfType(typeof(QuestionGenerator)) as QuestionGenerator;
        }

        Debug.Log(GetGameFullTitle());
    }

    private int subscribeReward = 100;
    private int facebookReward = 50;
    private int twitterReward = 50;
    private int googlePlusReward = 50;

    //New profile story reveal
    private IEnumerator InitialiseCoRoutine() {
        // The flag is set before the scene check, so if the first initialisation happens outside
        // the menu scene, the first-launch flow below never runs on later returns to the menu.
        if (!initialised) {
            initialised = true;

            if (Application.loadedLevelName != "menu")
                yield break;

            if (ShowSplashScreenAtStart) {
                StartCoroutine(ShowSplashScreen(3f));
                // Polls once per frame until ShowSplashScreenAtStart becomes false.
                while (ShowSplashScreenAtStart)
                    yield return null;
            }

            // No saved profiles means first launch: profile 1 is created, counted and made current
            // before its portrait is rendered.
            if (Framework.SaveDataManager.GlobalData.NumberOfProfiles == 0) {
                Debug.Log("BMR2_GameManager: First launch!");

                SpecialStoryMenuFlow = true;
                Framework.SaveDataManager.CreateProfile(firstProfileId);
                Framework.SaveDataManager.GlobalData.NumberOfProfiles++;
                Framework.SaveDataManager.GlobalData.LastUsedPlayerId = firstProfileId;

                IsCreatingNewBunny = true;
                IsEditingBunny = false;

                UpdateCharacterPortrait();

                Framework.MenuManager.ActivateMenu("TutorialStoryMenu", false);
            }
            else {
                Framework.MenuManager.ActivateMenu("MainMenu", false);

                // The advert menu is opened after the main menu when online or when cross-promo
                // images are already downloaded.
                if (Instance.UserHasInternet || Instance.AreCrossPromoImagesDownloaded()) {
                    Framework.MenuManager.ActivateMenu("AdvertMenu", false);
                }
            }

            // hack: fix levels per map value when loading old profile
            Framework.SaveDataManager.GlobalData.NumberOfLevelsPerMap = NumberOfLevels;
            // Written on every first initialisation in the menu, for new and existing profiles
            // alike.
            Framework.SaveDataManager.GlobalData.NumberOfMaps = NumberOfMaps;
        }
        else {
            if (Application.loadedLevelName != "menu")
                yield break;

            // When a start menu name is pending, MainMenu is not opened here and both the name and
            // its parameters are cleared, so the next return with nothing pending opens MainMenu.
            if (Framework.MenuManager.StartWithMenu != null && Framework.MenuManager.StartWithMenu.Length > 0) {
                Framework.MenuManager.StartWithParams = null;
                Framework.MenuManager.StartWithMenu = null;
            }
            else {
                Framework.MenuManager.ActivateMenu("MainMenu", false);
            }
        }
    }

    // special treatment due to leveling system, total level of the game is much greater than the amount of levels per map (5 maps * 30 levels)
    public int CurrentLevelNumber {
        // 1-based level within the current map; Initialise resets it to 1.
        get;
        set;
    }

    // Return the total level number ie maps * level number
    public int CurrentLevelNumberTotal {
        get {
            // Map index times 30 plus the in-map level: map 2, level 7 gives 67, so totals run 1
            // to 150.
            return currentMapNumber * NumberOfLevels + CurrentLevelNumber;
        }
    }

    public int NumberOfLevels {
        get { return 30; }
    }

    /// <summary>
    /// 30 levels times 5 maps, 150.
    /// </summary>
    public int NumberOfLevelsTotal { get { return NumberOfLevels * NumberOfMaps; } }

    public int NumberOfMaps {
        get { return 5; }
    }

    public int GetBossNumber() {
        return this.GetBossNumber(this.CurrentLevelNumber);
    }

    public int GetBossNumber(int p_LevelNumber) {
        int bossNumber = 0;
        // A boss sits on every 15th total level: map 1, level 15 is total 45, giving boss 3; map
        // 0, level 7 is not a multiple, so it returns 0 for no boss. Boss numbers run 1 to 10.
        if ((this.CurrentMapNumber * this.NumberOfLevels + p_LevelNumber) % 15 == 0) {
            bossNumber = (this.CurrentMapNumber * this.NumberOfLevels + p_LevelNumber) / 15;
        }

        return bossNumber;
    }

    public override void UpdateBunnyAppearance() {
        base.UpdateBunnyAppearance();

        // Re-resolves the model changer when the cached one is missing; this needs a Characters
        // object in the scene, since GetComponent is called directly on the Find result.
        if (!MenuModelChanger.Instance) {
            MenuModelChanger.Instance = GameObject.Find("Characters").GetComponent<MenuModelChanger>();
        }

        if (MenuModelChanger.Instance) {
            // A model stored at runtime under VehiclesMenuCharacterModel takes precedence over the
            // profile's saved vehicle.
            if (Framework.RuntimeDataStorage.HasSavedValue("VehiclesMenuCharacterModel")) {
                int vehicleCharacter;
                Framework.RuntimeDataStorage.Retrieve("VehiclesMenuCharacterModel", out vehicleCharacter);
                MenuModelChanger.Instance.LoadCharacterModel((CharacterModels)vehicleCharacter);

            }
            else
                MenuModelChanger.Instance.LoadCharacterModel(Framework.SaveDataManager.CurrentProfile.BunnyVehicleID);
        }
    }

    public override void UpdateCharacterPortrait() {
        // The current visibility is remembered so it can be restored on the active menu after the
        // capture.
        bool characterIsVisible = Framework.MenuManager.IsCharacterVisible();
        Framework.MenuManager.ShowHide3DBunny("MainMenu", 0, true);

        GameObject charactersParent = GameObject.Find("Characters");
        // Resets the Characters root to the origin at scale 1.5 before capture, so every capture
        // starts from the same placement.
        charactersParent.transform.position = Vector3.zero;
        charactersParent.transform.rotation = Quaternion.identity;
        charactersParent.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        int profileId = Framework.SaveDataManager.CurrentProfile.PlayerId;
        // Stored under the current profile id, the same id SetPortraitImage later looks up.
        BMR2_SaveDataManager.SaveCharacterPortrait(profileId, CreateCharacterPortraitImage());

        Framework.MenuManager.ShowHide3DBunny(Framework.MenuManager.ActiveMenu, 0, characterIsVisible);
    }

    public override void SetPortraitImage(ProfileSaveData[] p_Profiles, int i, Transform p_Target) {
        // Index i must be within p_Profiles and the profile must have a saved portrait; otherwise
        // the target slot is hidden.
        if (i < p_Profiles.Length && BMR2_SaveDataManager.HasCharacterPortrait(p_Profiles[i].PlayerId)) {
            NGUITools.SetActive(p_Target.gameObject, true);

            UITexture textureOfPortrait = p_Target.gameObject.GetComponent<UITexture>();
            UISprite spriteToReplace = p_Target.gameObject.GetComponent<UISprite>();
            Transform blankPortrait = p_Target.parent.FindChild("BlankBunnyIcon");
            if (blankPortrait != null)
                NGUITools.SetActive(blankPortrait.gameObject, false);

            // The first time, a UITexture is added with the sprite's depth and size so the
            // portrait takes the sprite's place; the sprite is then disabled.
            if (textureOfPortrait == null) {
                textureOfPortrait = p_Target.gameObject.AddComponent<UITexture>();
                textureOfPortrait.depth = spriteToReplace.depth;
                textureOfPortrait.width = spriteToReplace.width;
                textureOfPortrait.height = spriteToReplace.height;
            }

            spriteToReplace.enabled = false;

            Texture oldTexture = textureOfPortrait.mainTexture;
            textureOfPortrait.mainTexture = BMR2_SaveDataManager.LoadCharacterPortrait(p_Profiles[i].PlayerId);
            // Gives the loaded texture the prefix checked below, marking it as one created here.
            textureOfPortrait.mainTexture.name = "CharacterPortraitImage" + i;
            // Only textures with that prefix are destroyed when replaced, so a texture assigned
            // elsewhere is left alone while the previous portrait is released.
            if (oldTexture != null && oldTexture.name != null && oldTexture.name.StartsWith("CharacterPortraitImage")) {
                GameObject.Destroy(oldTexture);
            }
        }
        else
            NGUITools.SetActive(p_Target.gameObject, false);
    }


    private Texture2D CreateCharacterPortraitImage() {
        MenuModelChanger menuModelChangerComponent = GameObject.Find("Characters").GetComponent<MenuModelChanger>();
        if (!menuModelChangerComponent) {
            Debug.Log("menuModelChangerComponent not found");
        }

        // Needs an object tagged RenderTextureCamera with ScreenshotToTexture; the result is
        // whatever its screenshot field holds after the capture call.
        GameObject cameraWithRenderTexture = GameObject.FindWithTag("RenderTextureCamera");
        ScreenshotToTexture screenshotToTexture = cameraWithRenderTexture.GetComponent<ScreenshotToTexture>();
        screenshotToTexture.SaveScreenshotToTexture();
        return screenshotToTexture.screenshot;
    }

    public override string GetGameID() {
        // Also forms the suffix of the localisation key read in GetGameFullTitle.
        return "BMR2_THIRDGRADE";

    }

    // 
    // IAP Specific

    public override void UnlockIAPItem(IAPItem p_IAPItem, bool p_Restoring) {

        base.UnlockIAPItem(p_IAPItem, p_Restoring);

        if (Framework.MenuManager.ActiveMenu == "ShopMenu")
            NGUITools.SetActive(GameObject.Find("ShopMenu").GetComponent<ShopMenu>().shopBuyItemButton, false);

        // Each list holds the names of a class's public static fields, so a purchase is recognised
        // only when its IAPId equals one of those names; the lists are rebuilt on every call.
        List<string> vehicleIAPIDs = typeof(VehicleIAPItems).GetFields(BindingFlags.Static | BindingFlags.Public).ToList().ConvertAll<string>(delegate(FieldInfo field) { return field.Name; });
        List<string> itemIAPIDs = typeof(SkinIAPItems).GetFields(BindingFlags.Static | BindingFlags.Public).ToList().ConvertAll<string>(delegate(FieldInfo field) { return field.Name; });
        List<string> slotIAPIDs = typeof(SlotIAPItems).GetFields(BindingFlags.Static | BindingFlags.Public).ToList().ConvertAll<string>(delegate(FieldInfo field) { return field.Name; });
        List<string> levelIAPIDs = typeof(LevelIAPItems).GetFields(BindingFlags.Static | BindingFlags.Public).ToList().ConvertAll<string>(delegate(FieldInfo field) { return field.Name; });

        // Checked in this order and the first match wins, so an id found in two classes is treated
        // as the earlier kind.
        if (vehicleIAPIDs.Contains(p_IAPItem.IAPId)) {
            UnlockVehicle(p_IAPItem, p_Restoring);
        }
        else if (itemIAPIDs.Contains(p_IAPItem.IAPId)) {
            UnlockItem(p_IAPItem, p_Restoring);
        }
        else if (slotIAPIDs.Contains(p_IAPItem.IAPId)) {
            this.UnlockProfile(p_IAPItem);
        }
        else if (levelIAPIDs.Contains(p_IAPItem.IAPId)) {
            // The all-operations pack unlocks each of the five operation packs and records itself
            // as well.
            if (p_IAPItem.IAPId == LevelIAPItems.alloperationlevels.IAPId) {
                this.UnlockLevelPack(LevelIAPItems.plusandminuslevels);
                this.UnlockLevelPack(LevelIAPItems.multiplicationlevels);
                this.UnlockLevelPack(LevelIAPItems.divisionlevels);
                this.UnlockLevelPack(LevelIAPItems.equationlevels);
                this.UnlockLevelPack(LevelIAPItems.fractionlevels);
                this.UnlockLevelPack(LevelIAPItems.alloperationlevels);
            }
            else
                this.UnlockLevelPack(p_IAPItem);

            if (Framework.MenuManager.ActiveMenu == "ShopMenu")
                GameObject.Find("ShopMenu").GetComponent<ShopMenu>().RenderShopGameWorldsWindow();
        }
        else {
            // Ids matching none of the four classes are only logged.
            Debug.LogError("GameManager: unable to unlock unknown item: " + p_IAPItem);
        }
    }

    private void UnlockVehicle(IAPItem p_IAPItem, bool p_Restoring) {
        // On a new purchase, the model shown in the menu becomes the profile's vehicle; a restore
        // leaves the selection unchanged.
        if (!p_Restoring)
            Framework.SaveDataManager.CurrentProfile.BunnyVehicleID = MenuModelChanger.Instance.currentModel;

        if (Framework.MenuManager.ActiveMenu == "ShopMenu" && !p_Restoring)
            MenuModelChanger.Instance.LoadCharacterModel(Framework.SaveDataManager.CurrentProfile.BunnyVehicleID);

        if (Framework.MenuManager.ActiveMenu == "ShopMenu")
            GameObject.Find("ShopMenu").GetComponent<ShopMenu>().RenderShopVehiclesWindow();
    }

    private void UnlockItem(IAPItem p_IAPItem, bool p_Restoring) {
        if (!p_Restoring)
            Framework.SaveDataManager.CurrentProfile.BunnySkinID = MenuModelChanger.Instance.currentSkin;

        if (Framework.MenuManager.ActiveMenu == "ShopMenu")
            GameObject.Find("ShopMenu").GetComponent<ShopMenu>().RenderShopItemsWindow();
    }

    private void UnlockProfile(IAPItem p_IAPItem) {
        Debug.Log("Unlocking profile locally.");
        // Reads only the last character of the item's ToString text, so text ending in 3 gives
        // slot 3, and a non-digit final character makes int.Parse throw.
        int slotNumber = int.Parse(p_IAPItem.ToString().Substring(p_IAPItem.ToString().Length - 1, 1));
        Debug.Log("Profile unlocked locally with ID: " + slotNumber);
        if (Framework.MenuManager.ActiveMenu == "ShopMenu")
            GameObject.Find("ShopMenu").GetComponent<ShopMenu>().RenderShopBunniesWindow();
    }

    private void UnlockLevelPack(IAPItem p_IAPItem) {
        base.SavePurchasedIAPItem(p_IAPItem);
    }

    public override IAPItem GetLevelIGroupAPItem(int levelNumber) {
        // Every level, whatever its number, belongs to the all-operations pack.
        return LevelIAPItems.alloperationlevels;
    }

    public LevelTheme GetLevelTheme(int levelNumber) {
        // 1 to 15 is Candyland, 16 to 30 PolarHeroes, above 30 Asia, and 0 or below falls back to
        // Candyland; level 16 gives PolarHeroes.
        if (levelNumber > 0 && levelNumber < 16)
            return LevelTheme.Candyland;
        if (levelNumber > 15 && levelNumber < 31)
            return LevelTheme.PolarHeroes;
        if (levelNumber > 30)
            return LevelTheme.Asia;

        return LevelTheme.Candyland;
    }

    public void TriggerLevelFPEvents(int levelNumber) {
        // Reports BMR2_004 on every call, with the flag true only for level 16.
        GameManager.TriggerFPReport("BMR2_004", (levelNumber == 16), String.Empty);
    }

    //"Skill" -related functions

    private int lastRaceStarsAchieved;
    public int LastRaceStarsAchieved {
        get {
            return lastRaceStarsAchieved;
        }
        set {
            lastRaceStarsAchieved = value;
        }
    }
    private int lastRaceSkillPercentage;
    public int LastRaceSkillPercentage {
        get {
            return lastRaceSkillPercentage;
        }
        set {
            lastRaceSkillPercentage = value;
        }
    }
    private int lastRaceCarrotsCollected;
    public int LastRaceCarrotsCollected {
        get {
            return lastRaceCarrotsCollected;
        }
        set {
            lastRaceCarrotsCollected = value;
        }
    }

    /// <summary>
    /// Each case adds a fixed coin amount to the global total except ShareScore, which overwrites
    /// LevelsUnlockedBySharing with the current level instead of adding; other reward ids change
    /// nothing.
    /// </summary>
    public override void RewardPlayer(RewardID p_Reward) {
        switch (p_Reward) {
            case RewardID.SubscribeNewsletter:
                Framework.SaveDataManager.GlobalData.CoinsCount += subscribeReward;
                break;
            case RewardID.LinkFacebook:
                Framework.SaveDataManager.GlobalData.CoinsCount += facebookReward;
                break;
            case RewardID.LinkTwitter:
                Framework.SaveDataManager.GlobalData.CoinsCount += twitterReward;
                break;
            case RewardID.LinkGooglePlus:
                Framework.SaveDataManager.GlobalData.CoinsCount += googlePlusReward;
                break;
            case RewardID.ShareApp:
                Framework.SaveDataManager.GlobalData.CoinsCount += 50;
                break;
            case RewardID.ShareScore:
                Framework.SaveDataManager.GlobalData.LevelsUnlockedBySharing = CurrentLevelNumber;
                Debug.Log("RewardPlayer: Unlocking Levels by sharing: " + CurrentLevelNumber);
                
                break;
        }
    }

    public override bool GetLastRaceDiplomaAchievement(ref int starCount, ref string awardText, ref string awardMessage, ref string awardSkill) {
        // Runs the base logic first; each branch below that returns true overwrites all four ref
        // values, and on false they stay as the base call left them.
        base.GetLastRaceDiplomaAchievement(ref starCount, ref awardText, ref awardMessage,ref awardSkill);
        int mapNum = Instance.CurrentMapNumber;
        // Zero-based index into the per-level diploma arrays, which are indexed by map then level
        // and so must span 5 maps by 30 levels.
        int levelNum = Instance.CurrentLevelNumber - 1;
        string gameTitle = GetGameTitleForDiploma();
        // Skills are reloaded from resources on every call.
        List<SO_SkillDefinition> skills = Instance.LoadSkills();
        SO_SkillDefinition leveledUpSkill = null;
        int currCheckedResult = BMR2_SaveDataManager.BMR2_ProfileData.DiplomaCheckedForLevels[mapNum][levelNum];
        bool hasPlayedAllLevelsForSkill = true;
        for (int i = 0; i < skills.Count; i++) {
            SO_SkillDefinition currSkill = skills[i];

            // The map index is cast to OperatorType, so the enum order must match the map order;
            // the first skill that lists the current level for that group is taken.
            if (currSkill.Levels.Contains(CurrentLevelNumber) && currSkill.OperatorGroup == (OperatorType)CurrentMapNumber) {
                leveledUpSkill = currSkill;
                break;
            }
        }

        if (leveledUpSkill != null) {
            // A single unplayed level in the skill's set is enough to block the skill diploma.
            foreach (int levelInSkill in leveledUpSkill.Levels) {
                if (!BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedLevel(leveledUpSkill.OperatorGroup, levelInSkill)) {
                    hasPlayedAllLevelsForSkill = false;
                }
            }
        }

        // Counters rise on every call before a branch is chosen, so the first-lesson and
        // second-lesson diplomas, which need a count of exactly 1, appear only on the first check
        // of that level.
        BMR2_SaveDataManager.BMR2_ProfileData.DiplomaCheckedForLevels[mapNum][levelNum]++;
        BMR2_SaveDataManager.BMR2_ProfileData.DiplomaCheckedFromStart[mapNum][levelNum]++;

        BMR2_SaveDataManager.BMR2_ProfileData.DiplomaCheckedCountFromStart++;

        if (levelNum == 0 && BMR2_SaveDataManager.BMR2_ProfileData.DiplomaCheckedFromStart[mapNum][levelNum] == 1) {
            starCount = 3;
            awardText = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_TEXT_FIRST_LESSON"), gameTitle);
            awardMessage = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_MSG_FIRST_LESSON"), gameTitle);
            awardSkill = string.Empty;
            return true;
        }
        else if (levelNum == 1 && BMR2_SaveDataManager.BMR2_ProfileData.DiplomaCheckedFromStart[mapNum][levelNum] == 1 && !DiplomaMenu.diplomaWasShared) {
            // The second-lesson diploma is also skipped when DiplomaMenu.diplomaWasShared is set.
            starCount = 3;
            awardText = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_TEXT_SECOND_LESSON"), gameTitle);
            awardMessage = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_MSG_SECOND_LESSON"), gameTitle);
            awardSkill = string.Empty;
            return true;
        }
        else if (levelNum + 1 == Instance.NumberOfLevels) {
            // Level 30 (index 29) gives a diploma on every check, ahead of any skill diploma.
            starCount = 3;
            awardText = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_TEXT_LASTLEVEL"), gameTitle);
            awardMessage = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_MSG_LASTLEVEL"), gameTitle);
            awardSkill = string.Empty;
            return true;
        }
        else if (leveledUpSkill != null && hasPlayedAllLevelsForSkill) {
            // Lowest priority; the localized skill name goes into both the message and awardSkill.
            starCount = 3;
            awardText = Framework.Localizer.Localize("LABEL_DIPLOMA_TEXT_SKILL");
            awardMessage = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_MSG_SKILL"), Framework.Localizer.Localize(leveledUpSkill.SkillNameID), gameTitle);
            awardSkill = Framework.Localizer.Localize(leveledUpSkill.SkillNameID);
            return true;
        }

        return false;
    }

    public override string GetGameFullTitle() {
        int mapNum = CurrentMapNumber;
        // Literal backslash-n sequences in the localized title become spaces. The suffix names the
        // map's operation, with map 3 Fraction and map 4 Equation; any other map index leaves only
        // a trailing space.
        string gameTitle = "WONDER BUNNY "
        + Framework.Localizer.Localize("LABEL_SPLASHSCREEN_TITLE__" + GetGameID()).Replace("\\n", " ").ToUpper() + " "
        + (
                mapNum == 0 ? Framework.Localizer.Localize("LABEL_Plus") + " & " + Framework.Localizer.Localize("LABEL_Minus") :
            mapNum == 1 ? Framework.Localizer.Localize("LABEL_Multiply") :
            mapNum == 2 ? Framework.Localizer.Localize("LABEL_Divide") :
            mapNum == 3 ? Framework.Localizer.Localize("LABEL_Fraction") :
            mapNum == 4 ? Framework.Localizer.Localize("LABEL_Equation") :
            string.Empty).ToUpper();

        return gameTitle;
    }

    public override string GetNicelyFormattedGameFullTitle() {
        string fullTitle = GetGameFullTitle();

        // Splits on single spaces and capitalises only each word's first letter: WONDER BUNNY
        // becomes Wonder Bunny. A doubled or trailing space yields an empty word, on which
        // Substring(0, 1) throws.
        string[] words = fullTitle.Split(' ');
        string nicelyFormattedTitle = string.Empty;
        for (int i = 0; i < words.Length; i++) {
            words[i] = words[i].Substring(0, 1).ToUpper() + words[i].Substring(1).ToLower();
            nicelyFormattedTitle += words[i];
            if (i < words.Length - 1)
                nicelyFormattedTitle += " ";
        }

        return nicelyFormattedTitle;
    }

    public string GetGameTitleForDiploma() {
        // Fixed English text, not localized, used in the diploma messages.
        return "Wonder Bunny Math Race for 3rd Grade";
    }

    public List<SO_SkillDefinition> LoadSkills() {
        Debug.Log("Loading skill SOs from " + "SkillDefinitions/" + Instance.GetReleaseID());
        // Reads from a folder named after the release id; any asset that is not an
        // SO_SkillDefinition becomes a null entry through the as cast.
        return Resources.LoadAll("SkillDefinitions/" + Instance.GetReleaseID()).ToList().ConvertAll(item => item as SO_SkillDefinition);
    }
}
