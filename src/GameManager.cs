/*
 * Holds app-wide settings and flags, fetches cross-promotion data, records purchases, badges and
 * soft-currency items in the global save data, and sends analytics events. Start checks
 * reachability, and when online GetCrossPromoFromServer starts a coroutine that downloads the
 * promo JSON, stores it under "CrossPromoData" and writes this release's marketing text to
 * "MarketingString". It then starts a second coroutine that caches the other entries' icons and
 * images under "TempCache/". AreCrossPromoImagesDownloaded reads that same cache, and the resume
 * handler uses it to decide whether to open the advert menu. The cross-promo flags are read and
 * written through the static Instance rather than this, so Instance must be set before these
 * methods run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;

public class GameManager : MonoBehaviour, IGameManager {

	private bool isIAPDisabled = false;
	private bool userHasInternet = false;
	private bool showSplashScreenAtStart = true;
	private bool showTryOutMenuAtStart = true;
	private bool triggerBadgePayoffParticles = false;
	private BunnyGender defaultGender;
	private BunnyBodyDecals defaultBunnySkin;
	private CharacterModels defaultBunnyVehicle;
	private Color defaultBunnyColor;
	/// <summary>
	/// Static handle used by the cross-promo methods, the resume handler and TriggerFPReport;
	/// TriggerFPReport logs an error and returns when it is null.
	/// </summary>
	internal static GameManager Instance;

	/// <summary>
	/// Set by LoadLevelAndSetSaveDataFlag just before a scene loads, so the loaded scene can read
	/// it through SaveDataInEndScreen.
	/// </summary>
	bool saveDataInEndScreen = false;

	/// <summary>
	/// Stays null until the first pause, so an OnApplicationPause(false) call with no pause before
	/// it skips all the resume work.
	/// </summary>
	protected DateTime? pausedTime;
	private int levelsWonInRow = 0;

	public bool SaveDataInEndScreen {
		get { return this.saveDataInEndScreen; }
		set { this.saveDataInEndScreen = value; }
	}
	/// <summary>
	/// In memory only, so each run fetches the promo JSON once even when a copy is already saved;
	/// it is set true only after a non-empty JSON has been saved.
	/// </summary>
	public bool CrossPromoDataAlreadyLoadedFromServer { get; set; }
	/// <summary>
	/// True while the download coroutine runs; it is cleared at the end of that coroutine whatever
	/// the outcome.
	/// </summary>
	public bool CrossPromoDataLoadingFromServer { get; set; }
	/// <summary>
	/// Set by StopGettingCrossPromoImages and cleared by StartGettingCrossPromoImages; the JSON
	/// download reads it to decide whether to start the image downloads.
	/// </summary>
	public bool CrossPromoDataLoadStopped { get; set; }
	public static int rateAppShowCount = 0;
	public static bool userHasSeenRateAppDialogInThisExecution = false;
	public int LevelsWonInRow
	{
		get { return levelsWonInRow; }
		set { levelsWonInRow = value; }
	}
	public static int advertShowCount = 0;
	/// <summary>
	/// True if badge payoff particles should be triggered to badge display.
	/// </summary>
	public bool TriggerBadgePayoffParticles
	{
		get { return this.triggerBadgePayoffParticles; }
		set { this.triggerBadgePayoffParticles = value; }
	}
	public bool IsEditingBunny { get; set; }
	public bool IsCreatingNewBunny { get; set; }

	#region Init.

	/// <summary>
	/// Until this runs, the default getters return each type's zero value. The cache version is
	/// written only when the key is missing, so an existing value is kept.
	/// </summary>
	public virtual void Initialise(){
		
		// Set default bunny gender
		defaultGender = BunnyGender.BoyBunny;
		
		// Set default bunny coloring
		defaultBunnyColor = Color.white;

		// Set default bunny skin
		defaultBunnySkin = BunnyBodyDecals.Blank;

		// Set default bunny vehicle
		defaultBunnyVehicle = CharacterModels.Bunny;

		if (!ES2.Exists("TempCache/CacheVersion"))
		{
			ES2.Save(1, "TempCache/CacheVersion");
		}
	}

	void Start(){
		// Runs before the session event, so a cross-promo fetch can already be under way at
		// session start.
		UpdateUserInternetStatus();

		GA.API.Design.NewEvent("GameManager:Session:StartOrResume:Start");
	}

	public void GetCrossPromoFromServer(){
		// Skips only when saved data exists and it was already loaded in this run. Otherwise a
		// fetch starts, provided there is internet and none is in flight.
		if(!ES2.Exists("CrossPromoData") || !GameManager.Instance.CrossPromoDataAlreadyLoadedFromServer){
			if(GameManager.Instance.UserHasInternet && !GameManager.Instance.CrossPromoDataLoadingFromServer){
				// Set before the coroutine starts so a second call, such as one made on resume,
				// cannot start a parallel download.
				GameManager.Instance.CrossPromoDataLoadingFromServer = true;
				StartCoroutine(GetCrossPromoJSONDataFromServer());
				Debug.Log("GameManager: fetching crosspromo json: " + GameManager.Instance.CrossPromoDataLoadingFromServer + ", " + GameManager.Instance.CrossPromoDataAlreadyLoadedFromServer);
			}else{
				Debug.Log("GameManager: skipping fetching crosspromo json: " + GameManager.Instance.CrossPromoDataLoadingFromServer + ", " + GameManager.Instance.CrossPromoDataAlreadyLoadedFromServer);
			}
		}else{
			Debug.Log("GameManager: skipping fetching crosspromo json: " + GameManager.Instance.CrossPromoDataLoadingFromServer + ", " + GameManager.Instance.CrossPromoDataAlreadyLoadedFromServer);
		}
	}

	private IEnumerator GetCrossPromoJSONDataFromServer()
	{
		WWW www = new WWW(BuildInfo.CrossPromoDataURL);
		yield return www;

		// On a network error or an empty body the marketing text is cleared, but any previously
		// saved CrossPromoData is left in place.
		if(!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text)){
			ES2.Save(string.Empty, "MarketingString");
			Debug.Log("GameManager: There was error getting cross promo data from server: " + www.error + ", Url: " + BuildInfo.CrossPromoDataURL);
		}
		else{
			JSONNode _data = JSON.Parse(www.text);
			// Parsed JSON with no children counts as a failure, the same as a network error.
			if(_data.Count == 0){
				ES2.Save(string.Empty, "MarketingString");
				Debug.Log("GameManager: There was error getting cross promo data from server: " + www.text + ", Url: " + BuildInfo.CrossPromoDataURL);
			}
			else{
				Debug.Log("GameManager: Saving server json. " + BuildInfo.CrossPromoDataURL+". Fetching images: "+!CrossPromoDataLoadStopped);
				// Must be saved before StartGettingCrossPromoImages, because the image coroutine
				// reads the JSON back from "CrossPromoData" rather than taking it as an argument.
				ES2.Save(www.text, "CrossPromoData");
				GameManager.Instance.CrossPromoDataAlreadyLoadedFromServer = true;
				UpdateMarketingString(www.text);
				if(!CrossPromoDataLoadStopped){
					StartGettingCrossPromoImages();
				}
			}
		}
		// Cleared on every path, so a later call to GetCrossPromoFromServer can retry after a
		// failure.
		GameManager.Instance.CrossPromoDataLoadingFromServer = false;
	}

	/// <summary>
	/// Clears the marketing text first, then scans the array for entries whose id equals the
	/// release ID. When an entry has a "marketing" field its value is saved, so with several
	/// matches the last one wins, and with none the text stays empty.
	/// </summary>
	static void UpdateMarketingString(string p_Json)
	{
		JSONNode _data = JSON.Parse(p_Json);
		ES2.Save(string.Empty, "MarketingString");

		for(int i=0; i<_data.Count; i++){
			if(Framework.GameManager.GetReleaseID() == _data[i]["id"].Value){
				if(_data[i]["marketing"] != null){
					ES2.Save(string.Empty+_data[i]["marketing"].Value, "MarketingString");
				}
			}
		}
	}

	/// <summary>
	/// Started by name so that StopCoroutine with the same name can halt it; Unity's string form of
	/// StopCoroutine only stops coroutines started by string.
	/// </summary>
	public void StartGettingCrossPromoImages(){
		CrossPromoDataLoadStopped = false;
		StartCoroutine("GetRemainingCrossPromoImagesAndIcons");
	}

	public void StopGettingCrossPromoImages(){
		// The flag is set as well as the coroutine stopped, so a JSON download that finishes later
		// does not restart the image downloads.
		CrossPromoDataLoadStopped = true;
		StopCoroutine("GetRemainingCrossPromoImagesAndIcons");
	}

	/// <summary>
	/// Downloads every icon before any large image, one request at a time, and skips this release's
	/// own entry. Files already in TempCache are skipped, so a stopped or failed run picks up where
	/// it left off when restarted.
	/// </summary>
	private IEnumerator GetRemainingCrossPromoImagesAndIcons()
	{
		string _json = ES2.Load<string>("CrossPromoData");
		JSONNode _data = JSON.Parse(_json);
		// Keeps everything up to and including the last slash; for "a/b/data.json" the base is
		// "a/b/". An entry whose resolved URL equals this base is never downloaded.
		string _baseUrl = BuildInfo.CrossPromoDataURL.Substring(0, BuildInfo.CrossPromoDataURL.LastIndexOf('/')+1);

		string[] _imageTypes = {"icon", "imageJpg"};
		foreach(string imageType in _imageTypes)
		{
			for(int i=0; i<_data.Count; i++){
				if(Framework.GameManager.GetReleaseID() != _data[i]["id"].Value){

					string _imageUrl = AdvertMenu.GetImageUrl(_data[i][imageType].Value);
					string _imageID = AdvertMenu.GetIDFromUrl(_imageUrl);
					
					if(_imageUrl != _baseUrl && !ES2.Exists("TempCache/" + _imageID)){
						Debug.Log("GameManager: getting more cross promo image: " + _imageID);
						WWW _iconWww = new WWW(_imageUrl);
						yield return _iconWww;

						if(!string.IsNullOrEmpty(_iconWww.error))
							Debug.Log("GameManager: There was error getting cross promo image from server: " + _iconWww.error);
						// Stored only when the download succeeded. A failed image is not cached,
						// so it is tried again on a later run.
						if(string.IsNullOrEmpty(_iconWww.error) && _iconWww.texture)
						{
							Debug.Log("GameManager: Got cross promo image: " + _imageID);
							ES2.Save(_iconWww.texture, "TempCache/" + _imageID);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same URL, ID and base-URL rules as the downloader. Returns false when no JSON is
	/// saved or when any other entry's image or icon is missing from TempCache. When the JSON has
	/// no other entries it returns true.
	/// </summary>
	public bool AreCrossPromoImagesDownloaded(){

		if(!ES2.Exists("CrossPromoData")){ return false; }

		string _json = ES2.Load<string>("CrossPromoData");
		JSONNode _data = JSON.Parse(_json);
		string _baseUrl = BuildInfo.CrossPromoDataURL.Substring(0, BuildInfo.CrossPromoDataURL.LastIndexOf('/')+1);
		bool _missingImage = false;

		for(int i=0; i<_data.Count; i++){
			if(Framework.GameManager.GetReleaseID() != _data[i]["id"].Value){

				string _imageUrl = AdvertMenu.GetImageUrl(_data[i]["imageJpg"].Value);
				string _imageID = AdvertMenu.GetIDFromUrl(_imageUrl);
				string _iconUrl = AdvertMenu.GetImageUrl(_data[i]["icon"].Value);
				string _iconID = AdvertMenu.GetIDFromUrl(_iconUrl);
				
				if(_imageUrl != _baseUrl && !ES2.Exists("TempCache/" + _imageID)){
					_missingImage = true;
				}

				if(_iconUrl != _baseUrl && !ES2.Exists("TempCache/" + _iconID)){
					_missingImage = true;
				}
			}
		}

		if(_missingImage){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Applies gender, skin and colour from the current profile before SetBunnyAppearence is
	/// called; with no profile nothing changes.
	/// </summary>
	public virtual void UpdateBunnyAppearance() {

		// If profile has not yet been created, don't update bunny
		if(Framework.SaveDataManager.CurrentProfile != null)
		{
			BunnyModification.Instance.ChangeGender(Framework.SaveDataManager.CurrentProfile.BunnyGenderID);
			BunnyModification.Instance.ChangeBodyDecal(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
			BunnyModification.Instance.ChangeMainColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
			BunnyModification.Instance.SetBunnyAppearence();
		}
	}

	#endregion
	#region Internet.

	/// <summary>
	/// When offline, the marketing text is cleared and no fetch is attempted; otherwise the flag is
	/// set before GetCrossPromoFromServer, which checks UserHasInternet.
	/// </summary>
	void UpdateUserInternetStatus (){
		if(Application.internetReachability == NetworkReachability.NotReachable){
			userHasInternet = false;

			ES2.Save(string.Empty,"MarketingString");
		}else{
			userHasInternet = true;
			
			GetCrossPromoFromServer();
			
		}
	}
	
	#endregion
	#region App Focus

	public virtual void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			//Paused
			this.pausedTime = DateTime.Now;

			// The active menu is appended to the event name so pauses can be grouped by screen.
			GA.API.Design.NewEvent("GameManager:Session:Pause:" +MenuManager.Instance.ActiveMenu);

		} else if(this.pausedTime != null) {
			//Resumed

			// a new play session has started
			Framework.SaveDataManager.GlobalData.LaunchCount ++;

			// Rechecking reachability on resume can start a cross-promo fetch that earlier runs
			// skipped while offline.
			UpdateUserInternetStatus();
			
			GA.API.Design.NewEvent("GameManager:Session:StartOrResume:Resume");

			// The advert menu opens only in these two scenes and only when no parental gate is
			// shown. There must also be internet or fully cached promo images, and the active menu
			// must not be the shop, loading, purchasing or rate-app screen.
			if(Application.loadedLevelName == "menu" || Application.loadedLevelName == "KN_MainMenu"){	// Don't show during tutorial.
				if(!MenuManager.Instance.IsParentalGateActive){
					if(Instance.UserHasInternet || Instance.AreCrossPromoImagesDownloaded()){
						if(Framework.MenuManager.ActiveMenu != MenuManager.MenuType.ShopMenu &&
						   Framework.MenuManager.ActiveMenu != MenuManager.MenuType.LoadingScreen &&
						   Framework.MenuManager.ActiveMenu != MenuManager.MenuType.PurchasingScreen &&
						   Framework.MenuManager.ActiveMenu != MenuManager.MenuType.RateAppMenu)
						{
							Framework.MenuManager.ActivateMenu(MenuManager.MenuType.AdvertMenu);			
						}
					}
				}
			}
		}
	}

	public void OnApplicationQuit(){
		// Session end event (static from anywhere)
		if(MenuManager.Instance != null)
			GA.API.Design.NewEvent("GameManager:Session:Quit:" +MenuManager.Instance.ActiveMenu);
	}
	
	#endregion
	#region Game Manager Interface.

	public bool UserHasInternet{
		get{ return userHasInternet; }
	}

	public bool IsIAPDisabled{
		get{ return isIAPDisabled; }
		set{ isIAPDisabled = value; }
	}

	#region Defaults.
	public BunnyGender DefaultBunnyGender {
		get { return this.defaultGender; }
	}

	public Color DefaultBunnyColor {
		get { return this.defaultBunnyColor; }
	}

	public BunnyBodyDecals DefaultBunnySkin {
		get { return this.defaultBunnySkin; }
	}

	public CharacterModels DefaultBunnyVehicle {
		get { return this.defaultBunnyVehicle; }
	}
	
	/// <summary>
	/// Looked up on every read, so the name follows the language the Localizer has loaded.
	/// </summary>
	public string DefaultBunnyName {
		get
		{ 
			return Framework.Localizer.Localize("LABEL_DEFAULT_NAME");
	    }
	}
	#endregion

	/// <summary>
	/// Overriding this also changes GetReleaseID and the prefix TriggerFPReport uses. The base
	/// value matches no case in TriggerFPReport, which then logs an error and returns.
	/// </summary>
	public virtual string GetGameID()
	{
		return "SKELETONGAME";
	}

	public string GetReleaseID()
	{
		return GetGameID();
	}

	public bool ShowSplashScreenAtStart {
		get { return showSplashScreenAtStart; }
		set { showSplashScreenAtStart = value; }
	}

	public bool ShowTryOutMenuAtStart {
		get { return showTryOutMenuAtStart; }
		set { showTryOutMenuAtStart = value; }
	}

	/// <summary>
	/// Waits the given number of seconds after showing the splash menu, then clears the flag so
	/// later starts skip it; this coroutine does not close the menu.
	/// </summary>
	public IEnumerator ShowSplashScreen(float p_SecondsDelay)
	{
		MenuManager.Instance.ActivateMenu(MenuManager.MenuType.SplashScreen);
		yield return new WaitForSeconds(p_SecondsDelay);
		showSplashScreenAtStart = false;
	}

	#region Rewards & Unlocking.

	#region Rewards & Soft Currency.

	public virtual void RewardPlayer(RewardID p_Reward){}

	#endregion

	#region IAP.

	/// <summary>
	/// The base version only records the item; p_Restoring is available to overriding versions.
	/// </summary>
	public virtual void UnlockIAPItem(IAPItem p_IAPItem, bool p_Restoring)
	{
		SavePurchasedIAPItem(p_IAPItem);
	}

	/// <summary>
	/// Stores the item's ToString() form, and only once, so repeated unlocks leave a single entry.
	/// </summary>
	protected void SavePurchasedIAPItem(IAPItem p_IAPItem)
	{
		if(!Framework.SaveDataManager.GlobalData.PurchasedIAPItemIds.Contains(p_IAPItem.ToString()))
			Framework.SaveDataManager.GlobalData.PurchasedIAPItemIds.Add(p_IAPItem.ToString());
	}

	#endregion

	#region Badges.

	/// <summary>
	/// Only the first unlock of a badge raises the particle flag and sends a report. The id list
	/// holds one id per game prefix, and TriggerFPReport picks the one for this game.
	/// </summary>
	public virtual void UnlockBadge(Badge badgeID)
	{
		if(!Framework.SaveDataManager.GlobalData.UnlockedBadges.Contains(badgeID.ToString()))
		{
			Framework.SaveDataManager.GlobalData.UnlockedBadges.Add(badgeID.ToString());
			TriggerBadgePayoffParticles = true;

			TriggerFPReport("KNOW_005,ABCRace_002", true, badgeID.ToString());
		}
	}

	#endregion

	public void UnlockSoftCurrencyItem(SoftCurrencyItem p_ItemID)
	{
		if(!SaveDataManager.Instance.GlobalData.PurchasedSoftCurrencyItems.Contains(p_ItemID.ToString()))
			SaveDataManager.Instance.GlobalData.PurchasedSoftCurrencyItems.Add(p_ItemID.ToString());
	}


	#endregion
	#region Callbacks.

	/// <summary>
	/// The sound plays only for a live purchase, the unlock is recorded next, and analytics are
	/// sent last.
	/// </summary>
	public void onIAPItemPurchased(IAPItem IAPItemID, bool p_Restoring, bool p_PurchasedPreviously) {
		if(!p_Restoring) SoundManager.Instance.Play("MenuPurchase");

		UnlockIAPItem(IAPItemID, p_Restoring);

		SendPurchaseAnalyticsData(IAPItemID, p_Restoring, p_PurchasedPreviously);
	}

	/// <summary>
	/// Unlocks every non-consumable the store reports as owned that is not yet listed in
	/// PurchasedIAPItemIds, passing restoring as true. This path sends no purchase analytics.
	/// </summary>
	public void onIAPItemsRestored(bool p_IsRestoreSilent) {
		if(!p_IsRestoreSilent)
			SoundManager.Instance.Play("MenuPurchase");
		IAPManager _iapManager = IAPManager.Instance;
		for(int i=0; i<_iapManager.GetNumIAPItems(); i++)
		{
			IAPItem _itemID = (IAPItem)_iapManager.GetIAPItemID(i);
			if(!_iapManager.IsNonConsumableItemPurchased(_itemID))
				continue;
			if(Framework.SaveDataManager.GlobalData.PurchasedIAPItemIds.Contains(_itemID.IAPId))
				continue;
			UnlockIAPItem(_itemID, true);
		}
	}

	private void SendPurchaseAnalyticsData(IAPItem IAPItemID, bool p_Restoring, bool p_PurchasedPreviously)
	{
		bool _success = false;
		// Loads every asset under Resources "BusinessItems/" and casts each one, so every asset
		// there must be an SO_BusinessItem or the cast throws.
		foreach (SO_BusinessItem soBusinessItem in Resources.LoadAll("BusinessItems/").ToList().Cast<SO_BusinessItem>()) {
			// See if we have matching SO_BusinessItem
			if ((!p_Restoring) && (!p_PurchasedPreviously)) {
				if (soBusinessItem.businessSOIdentifier.IAPId == IAPItemID.IAPId) {
					// First IAP purchase event (needs to be done before the actual buy event)
					if (Framework.SaveDataManager.GlobalData.IsFirstIAPPurchase)
					{
						// The first-buy events are sent before the business event, and the flag is
						// cleared so they are sent only once per install.
						GA.API.Design.NewEvent("IAP:FirstBuy:PlayedTime", (float)Framework.SaveDataManager.CurrentProfile.TotalPlayTime);
						GA.API.Design.NewEvent("IAP:FirstBuy:NumberOfLaunches", (float)Framework.SaveDataManager.GlobalData.LaunchCount );
						GA.API.Design.NewEvent("IAP:FirstBuy:ItemID:"+ IAPItemID.ToString() );
						Framework.SaveDataManager.GlobalData.IsFirstIAPPurchase = false;
					}

					// buy item event
					GA.API.Business.NewEvent("IAP:Purchase:" + soBusinessItem.businessSOType + ":" + soBusinessItem.businessSOIdentifier.IAPId, "USD", (int)soBusinessItem.businessSOPrice);
					// Stops at the first business item whose IAPId matches, so only one event is
					// sent per call. When none matches, the error below is logged.
					_success = true;
					break;
				}
			}else {
				// Restores and repeat purchases send a restore design event instead of a business
				// event with a price.
				if (soBusinessItem.businessSOIdentifier.IAPId == IAPItemID.IAPId) {
					GA.API.Design.NewEvent("IAP:Action:Restore:"+soBusinessItem.businessSOIdentifier.IAPId);
					_success=true;
					break;
				}
			}
		}
		if(!_success)
			Debug.LogError("GameManager: failed to send GA event, because failed to find SO_BusinessItem: " + IAPItemID.IAPId);
	}

	#endregion
	#region Levels

	/// <summary>
	/// The base version throws, so it may only be called on an override.
	/// </summary>
	public virtual IAPItem GetLevelIGroupAPItem(int levelNumber){
	    throw new Exception("Not implemented!");
	}
	
	#endregion

	/// <summary>
	/// Checks in order: the no-item sentinel, then a premium subscription, then the recorded
	/// purchase list; any one of them counts as bought.
	/// </summary>
	public bool IsIAPItemBought(IAPItem IAPItemID){

		if(IAPItemID.IAPId == IAPItem.IAP_NO_ITEM.IAPId) { return true; }

		if(Framework.SaveDataManager.GlobalData.IsPremiumSubscriber){ return true; }

		if(Framework.SaveDataManager.GlobalData.PurchasedIAPItemIds.Contains(IAPItemID.ToString())) { return true; }

		return false;
	}



	/// <summary>
	/// Unlike IsIAPItemBought, this ignores premium status and the sentinel and checks only the
	/// recorded list.
	/// </summary>
	public bool IsIAPItemBoughtBefore(IAPItem IAPItemID){
		if(Framework.SaveDataManager.GlobalData.PurchasedIAPItemIds.Contains(IAPItemID.ToString())) { return true; }
		return false;
	}

	public bool IsSoftCurrencyItemPurchasable(SoftCurrencyItem softCurrencyItemID, IAPItem IAPItemID){

		// Not purchasable with soft currency when the matching real-money item was already bought,
		// unless that item is the sentinel, or when the soft-currency item itself was already
		// bought.
		if(IAPItemID.IAPId != IAPItem.IAP_NO_ITEM.IAPId && IsIAPItemBoughtBefore(IAPItemID))
			return false;
		// soft currency itemID not bought before
		if(Framework.SaveDataManager.GlobalData.PurchasedSoftCurrencyItems.Contains(softCurrencyItemID.ToString()))
			return false;

		return true;

	}

	/// <summary>
	/// Checks if numberOfLevelMaps are unlocked.
	/// Assumes that the players saved data has been checked for already bought items, so no need to check that independently.
	/// </summary>
	public bool IsLevelLocked(int p_mapNumber, int p_levelNumber){

		// Premium subscribers and levels 0 to 2 are never locked. With LevelsUnlockedBySharing at
		// 2, levels 0 to 4 are open.
		if(Framework.SaveDataManager.GlobalData.IsPremiumSubscriber){ return false; }

		// First three levels are unlocked by default
		if(p_levelNumber < 3){ return false; }

		// are additional levels unlocked by sharing?
		if(Framework.SaveDataManager.GlobalData.LevelsUnlockedBySharing != 0 && p_levelNumber < Framework.SaveDataManager.GlobalData.LevelsUnlockedBySharing + 3){ return false; }

		// Indexed by p_mapNumber + 1, so map 0 checks plusandminuslevels and map 4 checks
		// equationlevels. p_mapNumber must stay between -1 and 4 to stay inside these six entries.
		IAPItem[] _mapIAPItemIDs = new IAPItem[]{
			LevelIAPItems.alloperationlevels,
			LevelIAPItems.plusandminuslevels,
			LevelIAPItems.multiplicationlevels,
			LevelIAPItems.divisionlevels,
			LevelIAPItems.fractionlevels,
			LevelIAPItems.equationlevels
		};

		// Is overall level pack unlocked?
		if(IsIAPItemBought(LevelIAPItems.alloperationlevels))
			return false;

		// Is mini pack of 5 levels unlocked?
		if(IsIAPItemBought(_mapIAPItemIDs[p_mapNumber+1]))
			return false;

		// Locked only when none of the premium, default, sharing or pack rules above opened the
		// level.
		return true;
	}

	public virtual void UpdateCharacterPortrait(){}

	public virtual void SetPortraitImage(ProfileSaveData[] p_Profiles, int i, Transform p_Target){}

	#endregion

	public void LoadLevelAndSetSaveDataFlag(string sceneName, bool saveData)
	{
		// Set before LoadLevel so the flag is already in place when the new scene starts.
		this.saveDataInEndScreen = saveData;

		Application.LoadLevel(sceneName);
	}

	#region FunctionPoints

	/// <summary>
	/// Maps the game ID to an event prefix, with every BMR2 variant sharing "BMR2_", then picks the
	/// first comma-separated id with that prefix. For game "ABC", "KNOW_005,ABCRace_002" yields
	/// "ABCRace_002". An unknown game ID logs an error and returns.
	/// </summary>
	public static void TriggerFPReport(string p_Ids, bool conditionMet, string p_Value = "")
	{
		if(Instance == null)
		{
			Debug.LogError("Error: calling TriggerFPReport() when GameManager.Instance is not set!");
			return;
		}

		string _gameSpecificPrefix = string.Empty;

		switch(Instance.GetGameID())
		{
			case "KNOWLEDGE":
				_gameSpecificPrefix = "KNOW_";
				break;
			case "ABC":
				_gameSpecificPrefix = "ABCRace_";
				break;
            case "BMR2":
                _gameSpecificPrefix = "BMR2_";
                break;
            case "BMR2_PRESCHOOL":
                _gameSpecificPrefix = "BMR2_";
                break;
            case "BMR2_FIRSTGRADE":
                _gameSpecificPrefix = "BMR2_";
                break;
            case "BMR2_SECONDGRADE":
                _gameSpecificPrefix = "BMR2_";
                break;
            case "BMR2_THIRDGRADE":
                _gameSpecificPrefix = "BMR2_";
                break;
            default:
				Debug.LogError("GameManager: unknown game id: " + Instance.GetGameID());
				return;
		}

		// Send comma separated ids
		string _eventId = p_Ids.Split(',').ToList().Find((id) => id.StartsWith(_gameSpecificPrefix));
		// Returns quietly when no id carries this game's prefix.
		if(_eventId == null){  // this function is called with all ids in all games... so no need to print error here.
			return;
		}
	}

	public string WebSessionId;
	
	public void GetSessionId_Callback(string p_Id){
		Debug.Log("Got callback: " + p_Id);
		// Replaces any earlier session ID with the one passed in.
		WebSessionId = p_Id;
	}

	public void OpenURLInTab_FailedCallback(string p_Url){
		Debug.Log("Got url callback: " + p_Url);
		// Opens the URL through Unity's Application.OpenURL, which passes it to the platform.
		Application.OpenURL(p_Url);
	}

	protected IEnumerator GetWebSessionIdAndInfo()
	{
		yield break;
	}

	protected WWW ExecuteWebPurchaseCheck()
	{
		return null;
	}

	protected void ProcessWebPurchaseInfo(WWW _check)
	{
	}

	public void SetFullScreen(string p_value)
	{
		Debug.Log("Setting fullscreen: "+p_value);
		
		// Any open dialog is closed before the full-screen dialog is created and shown; p_value is
		// only logged.
		Framework.MenuManager.CloseDialog();
		
		EnteringFullScreenDialog _fullScreenDialog = Framework.MenuManager.CreateDialog(DialogType.EnteringFullScreen, "RACE_") as EnteringFullScreenDialog;
		Framework.MenuManager.ShowDialog(_fullScreenDialog);
	}

	#endregion


	#region Metadata

	/// <summary>
	/// The base version always reports three stars and empty texts through the ref parameters, and
	/// returns false.
	/// </summary>
	public virtual bool GetLastRaceDiplomaAchievement(ref int starCount, ref string awardText, ref string awardMessage, ref string awardSkill)
	{
		// Until implementing any games specific credit calculation to improve mentimeter/webparent feedback rate
		// lets give only one credit from every game play that ends up in end screen.
		starCount = 3;// Default: 3 stars
		awardText = string.Empty;
		awardMessage = string.Empty;
		awardSkill = string.Empty;

		return false;
	}
	
	public virtual string GetGameFullTitle()
	{
		return "";
	}
	
	public virtual string GetNicelyFormattedGameFullTitle()
	{
		return "";
	}
	
	#endregion
}
