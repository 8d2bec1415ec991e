/*
 * Wraps the Unibiller store plugin for the game. Initialise subscribes to its events, starts it
 * and builds a map from the last dot segment of each store id to the store item. Purchase first
 * runs a parental gate. While the saved IsRestoreIAPCalled flag is false, a purchase starts a
 * silent restore instead, parks the item as pending and buys it from onTransactionsRestored.
 * Synchronous failures are found by recording Unibiller.Errors.Length before a store call and
 * reading any entries added after it. Results go to GameManager, the PurchasingScreen popup is
 * shown and hidden through the menu manager, and events go to GA.API.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class IAPManager : MonoBehaviour, IIAPManager
{
    /// <summary>
    /// Kind of a business item; each SO_BusinessItem asset stores one in businessSOType.
    /// </summary>
    public enum IAPItemType
    {
        MapPack = 0,
        BunnySlot = 1,
        Vehicle = 2,
        Skin = 3,
        INVALID_TYPE = -1

    }
	internal static IAPManager Instance;
    bool isInitializationActiveCurrently = false;
    bool isInitializationSilent = false;
    bool isRestoreActiveCurrently = false;
    /// <summary>
    /// When true, the restore callback and the early returns in RestoreAllPurchasedItems skip their
    /// user-facing messages.
    /// </summary>
    bool isRestoreSilent = false;
    /// <summary>
    /// Set together with isPendingPurchaseItem when a purchase waits on the silent first restore;
    /// FlushPendingPurchase reads and clears both.
    /// </summary>
    bool isPendingPurchase = false;
    bool wasPaused = false;

    public static bool IAPManagerActive = true;

    /// <summary>
    /// Keyed by the last dot segment of the store id, so two store ids ending in the same segment
    /// cannot both be added.
    /// </summary>
    Dictionary<string, PurchasableItem> itemMapping = new Dictionary<string, PurchasableItem>();

    IAPItem isPendingPurchaseItem = IAPItem.IAP_NO_ITEM;

    public void Initialise()
    {
        // Without the inventory asset the component disables its own GameObject and returns before
        // subscribing to any store event, so no callbacks will arrive.
        if (Resources.Load("Unibill/resources/unibillInventory.json") == null)
        {
            Debug.LogError("IAPManager: You must define your purchasable inventory within the inventory editor!");
            this.gameObject.SetActive(false);
            return;
        }

        // Handlers are attached before Unibiller.Initialise, so a ready event raised during that
        // call still reaches onBillerReady.
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseComplete += onPurchaseComplete;
        Unibiller.onPurchaseCancelled += onPurchaseCancelled;
        Unibiller.onPurchaseFailed += onPurchaseFailed;
        Unibiller.onPurchaseRefunded += onRefunded;

        isInitializationActiveCurrently = true;
        isInitializationSilent = false;

        // When the static IAPManagerActive is false, only the item database is loaded and
        // purchases are marked disabled up front.
        if(!IAPManagerActive)
        {
            GameManager.Instance.IsIAPDisabled = true;
            Unibiller.InitialiseDatabaseOnly();
        }
        else
        {
            Unibiller.Initialise(null);
        }

        string output = string.Empty;
        // Dictionary.Add throws on a repeated key, so two ids sharing a last segment, or running
        // this loop twice, raises an exception. The matching SO_BusinessItem asset is only checked
        // for presence, and a missing one is just logged.
        foreach (PurchasableItem platformItem in Unibiller.AllPurchasableItems)
        {
           output += platformItem.Id + ", ";
            
            itemMapping.Add(GetIAPItemFromPurchasableItem(platformItem).IAPId, platformItem);

            SO_BusinessItem businessItem = Resources.Load("BusinessItems/" + GetIAPItemFromPurchasableItem(platformItem).IAPId) as SO_BusinessItem;
            if (businessItem == null)
            {
                Debug.LogError("You are missing SO_BusinessItem for " + GetIAPItemFromPurchasableItem(platformItem).IAPId);
            }
        }
        Debug.Log("IAPManager: loaded items: " + output);
    }

    void onBillerReady(UnibillState state)
    {
        Debug.Log("onBillerReady STATE:" + state);
        // IsIAPDisabled is reset to false here and set again only if the error list or the state
        // shows billing cannot work.
        isInitializationActiveCurrently = false;
        GameManager.Instance.IsIAPDisabled = false;
        foreach (UnibillError error in Unibiller.Errors)
        {
            Debug.LogError("IAPManager: onBillerReady: UNIBILLERROR:" + error);
           
        }

        // The break stops at the first STOREKIT_BILLING_UNAVAILABLE, so the user gets one message
        // at most from this loop.
        foreach (UnibillError error in Unibiller.Errors)
        {
            if (error == UnibillError.STOREKIT_BILLING_UNAVAILABLE)
            {
                if (!isInitializationSilent)
                {
                    AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_DISABLED"), Localizer.Instance.Localize("MESSAGE_STOREKIT_BILLING_UNAVAILABLE"));
                    GA.API.Design.NewEvent("IAP:Action:Disabled");
                }
                GameManager.Instance.IsIAPDisabled = true;
                break;
            }
        }

        if (state == UnibillState.CRITICAL_ERROR)
        {
            // Skipped when the billing-unavailable branch above already disabled purchases, so the
            // user sees only one disabled message.
            if ( !GameManager.Instance.IsIAPDisabled )
            {
                if (!isInitializationSilent)
                {
                    AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_DISABLED"), Localizer.Instance.Localize("MESSAGE_IAP_UNABLE_TO_INITIALISE"));
                    GA.API.Design.NewEvent("IAP:Action:Disabled");
                }
                GameManager.Instance.IsIAPDisabled = true;    
            }
        }
    }

    void onTransactionsRestored(bool success)
    {
        Debug.Log("onTransactionsRestored!" + success);
        // The popup is hidden whether the restore succeeded or not.
        Framework.MenuManager.TogglePopup("PurchasingScreen", false);
        if (success)
        {
            GameManager.Instance.onIAPItemsRestored(isRestoreSilent);
            
            if (!isRestoreSilent)
            {
                AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_TRANSACTIONS_RESTORED_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_TRANSACTIONS_RESTORED_TEXT"));
            }
        }
        else if (!isRestoreSilent)
        {
            AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_RESTORE_FAILED_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_RESTORE_FAILED_TEXT"));
        }

        // Flags are cleared before FlushPendingPurchase, so the purchase it starts, or the
        // PurchaseComplete it calls, is not treated as part of the restore.
        isRestoreSilent = false;
        isRestoreActiveCurrently = false;

        FlushPendingPurchase();
    }

    void FlushPendingPurchase()
    {
        if (isPendingPurchase)
        {
            // Pending state is copied and cleared first, so a second restore callback cannot
            // replay the same item.
            IAPItem pendingItem = isPendingPurchaseItem;
            isPendingPurchase = false;
            isPendingPurchaseItem = IAPItem.IAP_NO_ITEM;

            // An item the restore showed as owned is reported with p_PurchasedPreviously true
            // instead of being bought again.
            if (IsNonConsumableItemPurchased(pendingItem))
            {
                Debug.LogWarning("IAPManager: pending purchase is already bought! Calling PurchaseComplete: " + pendingItem);
                PurchaseComplete(GetPurchasableItemByShortId(pendingItem.IAPId), true);
                AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_ITEM_RESTORED_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_ITEM_RESTORED_TEXT"));
            }
            else
            {
                Framework.MenuManager.TogglePopup("PurchasingScreen", true, new object[] { LoadingTextType.LoadingTextPurchasing });
                
                Debug.LogWarning("IAPManager: executing pending purchase: " + pendingItem);
                // Errors added by initiatePurchase beyond this count are handed to
                // HandlePurchaseErrors.
                int lastError = Unibiller.Errors.Length;
                
                PurchasableItem item = GetPurchasableItemByShortId(pendingItem.IAPId);
                if(item != null)
                {
                    Unibiller.initiatePurchase(item.Id, string.Empty);
                }
                else
                {
                    Debug.LogError("Error: An item pending purchase (" + pendingItem.IAPId + ") is null");
                    Framework.MenuManager.TogglePopup("PurchasingScreen", false);
                }

                HandlePurchaseErrors(lastError);
            }
        }
    }

    void onPurchaseComplete(PurchasableItem item)
    {
        PurchaseComplete(item, false);
    }

    void PurchaseComplete(PurchasableItem item, bool p_PurchasedPreviously)
    {
        // During a restore the popup stays up; onTransactionsRestored hides it when the restore
        // ends.
        if (!isRestoreActiveCurrently)
        {
            Framework.MenuManager.TogglePopup("PurchasingScreen", false);
        }
        Debug.Log("Purchase OK: " + item.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));

        IAPItem itemIAP = GetIAPItemFromPurchasableItem(item);

        // While the silent first restore runs, the item waiting to be bought is skipped here, so
        // FlushPendingPurchase reports it once with p_PurchasedPreviously true.
        if (isRestoreActiveCurrently && isPendingPurchase && isPendingPurchaseItem.IAPId == itemIAP.IAPId)
            return; // pending purchase treats restores as normal purchases


        GameManager.Instance.onIAPItemPurchased(itemIAP, isRestoreActiveCurrently, p_PurchasedPreviously);
        GA.API.Design.NewEvent("IAP:Action:Successful:" + item.Id);
    }

    void onPurchaseCancelled(PurchasableItem item)
    {
        GA.API.Design.NewEvent("IAP:Action:Cancelled:" + item.Id);
        Framework.MenuManager.TogglePopup("PurchasingScreen", false);
    }

    void onPurchaseFailed(PurchasableItem item)
    {
        foreach (UnibillError error in Unibiller.Errors)
        {
            Debug.LogError("IAPManager: onPurchaseFailed UNIBILLERROR: " + error);  
        }
        AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_PURCHASE_FAILED_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_PURCHASE_FAILED_TEXT"));

        GA.API.Design.NewEvent("IAP:Action:Failed:" + item.Id);
        Framework.MenuManager.TogglePopup("PurchasingScreen", false);
    }

    void onRefunded(PurchasableItem item)
    {
        Debug.Log("Purchase refunded: " + item.Id);
    }

    public void Purchase(IAPItem productID)
    {
        // Clears leftovers of an earlier pending purchase or restore before this one starts.
        isPendingPurchase = false;
        isPendingPurchaseItem = IAPItem.IAP_NO_ITEM;
        isRestoreActiveCurrently = false;
        // Internet is checked before IsIAPDisabled, so with neither available the user sees only
        // the no-internet message.
        if (!GameManager.Instance.UserHasInternet)
        {
            AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_NO_INTERNET_ACCESS_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_ENABLE_INTERNET_ACCESS"));
        }
        else
        {
            if (GameManager.Instance.IsIAPDisabled)
            {
                AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_DISABLED"), Localizer.Instance.Localize("MESSAGE_STOREKIT_BILLING_UNAVAILABLE"));
                GA.API.Design.NewEvent("IAP:Action:Disabled");
                GA.API.Design.NewEvent("IAP:Action:Disable:ItemID:" + productID.ToString());

                return;
            }

            StartCoroutine(PurchaseParentalGate(productID));
        }

    }

    IEnumerator PurchaseParentalGate(IAPItem p_ProductID)
    {
        // The gate routine is stepped by hand and each value re-yielded, so Unity waits on it
        // inside this coroutine; afterwards IsParentResult decides, and a failed gate ends without
        // any message.
        IEnumerator routine = MenuManager.Instance.ShowParentalGateRoutine();
        while (routine.MoveNext())
        {
            yield return routine.Current;
        }

        if (MenuManager.Instance.IsParentResult)
        {
            PurchaseWithOptionalRestore(p_ProductID);
        }
    }

    void PurchaseWithOptionalRestore(IAPItem p_ProductID)
    {
        // The saved flag is set before the restore starts, so only a purchase made while it is
        // false takes this path; later ones buy directly.
        if (!Framework.SaveDataManager.GlobalData.IsRestoreIAPCalled)
        {
            Debug.LogWarning("IAPManager: doing restore and scheduling pending purchase: " + p_ProductID);
            Framework.SaveDataManager.GlobalData.IsRestoreIAPCalled = true;
            isPendingPurchase = true;
            isPendingPurchaseItem = p_ProductID;
            Framework.MenuManager.TogglePopup("PurchasingScreen", true, new object[] { LoadingTextType.LoadingTextChecking });
            int lastError = Unibiller.Errors.Length;
            isRestoreActiveCurrently = true;
            isRestoreSilent = true;
            Unibiller.restoreTransactions();
            // New errors after restoreTransactions end the restore and drop the pending item here,
            // so no purchase follows; the saved flag stays true, so the next attempt buys
            // directly.
            if (lastError < Unibiller.Errors.Length)
            {
                isRestoreActiveCurrently = false;
                Framework.MenuManager.TogglePopup("PurchasingScreen", false);
            }

            if (lastError < Unibiller.Errors.Length)
            {
                isPendingPurchase = false;
                isPendingPurchaseItem = IAPItem.IAP_NO_ITEM;
            }

            HandlePurchaseErrors(lastError);
        }
        else
        {
            Framework.MenuManager.TogglePopup("PurchasingScreen", true, new object[] { LoadingTextType.LoadingTextPurchasing });
            int lastError = Unibiller.Errors.Length;
            Debug.Log("IAPManager: doing normal purchase: " + p_ProductID);
            PurchasableItem item = GetPurchasableItemByShortId(p_ProductID.IAPId);
            if(item != null)
            {
                Unibiller.initiatePurchase(item.Id, string.Empty);
            }
            else
            {
                Debug.LogError("Error: An item pending purchase (" + p_ProductID.IAPId + ") is null"); 
                Framework.MenuManager.TogglePopup("PurchasingScreen", false);
            }
            
            if (lastError != Unibiller.Errors.Length)
            {
                Debug.LogWarning("More unibiller errors since last check");
            }

            HandlePurchaseErrors(lastError);
        }
    }

    /// <summary>
    /// Takes the error count recorded before a store call and handles only entries from that index
    /// on. For example, 2 before and 3 after handles only Errors[2]. Any new entry hides the popup,
    /// and default(UnibillError) or UNIBILL_INITIALISE_FAILED_WITH_CRITICAL_ERROR also shows the
    /// purchase-failed message.
    /// </summary>
    static void HandlePurchaseErrors(int _lastError)
    {
        if (_lastError < Unibiller.Errors.Length)
        {
            Framework.MenuManager.TogglePopup("PurchasingScreen", false);
        }

        for(int i = _lastError; i < Unibiller.Errors.Length; i++)
        {
            Debug.LogError("IAPManager: Purchase: UNIBILLERROR: " + Unibiller.Errors[i]);

            if(Unibiller.Errors[i] == default(UnibillError) || Unibiller.Errors[i] == UnibillError.UNIBILL_INITIALISE_FAILED_WITH_CRITICAL_ERROR)
            {
                AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_PURCHASE_FAILED_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_PURCHASE_FAILED_TEXT"));
            }

        }
    }

    public void RestoreAllPurchasedItems(bool p_ShowResult)
    {
        isPendingPurchase = false;
        isPendingPurchaseItem = IAPItem.IAP_NO_ITEM;
        // The early returns below and the restore callbacks read this flag to decide whether to
        // show a message.
        isRestoreSilent = !p_ShowResult;
        // The popup is shown before the checks, so each early return below hides it again.
        Framework.MenuManager.TogglePopup("PurchasingScreen", true, new object[] { LoadingTextType.LoadingTextRestoring });
        if (GameManager.Instance.IsIAPDisabled)
        {
            if (!isRestoreSilent)
            {
                AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_DISABLED"), Localizer.Instance.Localize("MESSAGE_STOREKIT_BILLING_UNAVAILABLE"));
            }
            GA.API.Design.NewEvent("IAP:Action:Disabled");
            Framework.MenuManager.TogglePopup("PurchasingScreen", false);
            return;
        }

        if (! GameManager.Instance.UserHasInternet)
        {
            if(!isRestoreSilent)
            {
                AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_NO_INTERNET_ACCESS_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_ENABLE_INTERNET_ACCESS"));
            }
            Framework.MenuManager.TogglePopup("PurchasingScreen", false);
            return;
        }
        
        int lastError = Unibiller.Errors.Length;

        isRestoreActiveCurrently = true;
        // Only this explicit restore sets IsRestoreIAPCalledSinceStart; the silent restore in
        // PurchaseWithOptionalRestore does not.
        Framework.SaveDataManager.GlobalData.IsRestoreIAPCalledSinceStart = true;
        Unibiller.restoreTransactions();
        if (lastError < Unibiller.Errors.Length)
        {
            isRestoreActiveCurrently = false;
            Framework.MenuManager.TogglePopup("PurchasingScreen", false);
        }
        // Only errors added by restoreTransactions are logged; just default(UnibillError) entries
        // produce the restore-failed message, and only when not silent.
        for (int i = lastError; i < Unibiller.Errors.Length; i++)
        {
            Debug.LogError("IAPManager: RestoreAllPurchasedItems: UNIBILLERROR: " + Unibiller.Errors[i]);

            if (Unibiller.Errors[i]  == default(UnibillError))
            {
				
                if(!isRestoreSilent)
                {
                    AndroidMessage.Create(Localizer.Instance.Localize("MESSAGE_IAP_RESTORE_FAILED_TITLE"), Localizer.Instance.Localize("MESSAGE_IAP_RESTORE_FAILED_TEXT"));
                }
            }
            
        }
    }

    public bool IsNonConsumableItemPurchased(IAPItem productID)
    {
        PurchasableItem item = GetPurchasableItemByShortId(productID.IAPId);
        if(item != null)
        {
            // Counts as owned only when the purchase count is exactly 1; unknown ids return false.
            return Unibiller.GetPurchaseCount(item.Id) == 1;
        }

        return false;
    }

    public string GetLocalizedTitle(IAPItem productID)
    {
        // NO_ITEM gives an empty string and an unmapped id gives the fixed text "ERROR: ITEM
        // MISSING"; the description and price getters below follow the same rule.
        if(productID.IAPId == IAPItem.IAP_NO_ITEM.IAPId)
        {
            return string.Empty;
        }

        PurchasableItem item = GetPurchasableItemByShortId(productID.IAPId);
        if(item != null)
        {
            string s = item.localizedTitle;
            // Cuts at the first "(" and trims, e.g. "Map Pack (Extra)" becomes "Map Pack". The
            // two-character sequence backslash-n is then turned into a real line break.
            if (s.IndexOf("(") != -1)
            {
                s = s.Substring(0, s.IndexOf("(")).Trim();
            }
            return s.Replace("\\n", "\n");
        }
        else
        {
            return "ERROR: ITEM MISSING";
        }
    }

    public string GetLocalizedDescription(IAPItem productID)
    {
        if(productID.IAPId == IAPItem.IAP_NO_ITEM.IAPId)
        {
            return string.Empty;
        }

        PurchasableItem item = GetPurchasableItemByShortId(productID.IAPId);
        if(item != null)
        {
            return item.localizedDescription.Replace("\\n", "\n");
        }
        else
        {
            return "ERROR: ITEM MISSING";
        }
    }

    public string GetLocalizedPrice(IAPItem productID)
    {
        if(productID.IAPId == IAPItem.IAP_NO_ITEM.IAPId)
        {
            return string.Empty;
        }

        PurchasableItem item = GetPurchasableItemByShortId(productID.IAPId);
        if(item != null)
        {
           return item.localizedPriceString; 
        }
        else
        {
            return "ERROR: ITEM MISSING";
        }
            
    }

    public PurchaseType GetPurchaseType(IAPItem productID)
    {
        PurchasableItem item = GetPurchasableItemByShortId(productID.IAPId);
        if(item != null)
        {
           return item.PurchaseType; 
        }

        // Unknown ids fall back to NonConsumable.
        return PurchaseType.NonConsumable;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            wasPaused = true;
        }
        else if (wasPaused && !pauseStatus && GameManager.Instance.IsIAPDisabled)
        {
        }
    }

    /// <summary>
    /// The public setter lets other code mark or end a restore, which changes how PurchaseComplete
    /// reports items and whether it hides the popup.
    /// </summary>
    public bool IsRestoreActiveCurrently
    {
        get { return isRestoreActiveCurrently;  }
        set { isRestoreActiveCurrently = value; }
    }

    private IAPItem GetIAPItemFromPurchasableItem(PurchasableItem item, bool showError = true)
    {
        // The store id's last dot segment becomes the short id, e.g. "shop.pack.levels" yields
        // "levels"; an id without dots is used whole.
        var items = item.Id.Split('.');
        return (IAPItem)items[items.Length-1];
    }

    private PurchasableItem GetPurchasableItemByShortId(string id)
    {
        // Unknown and NO_ITEM ids log an error and return null, so callers must check for null.
        if(!HasItemMapping((IAPItem)id))
        {
            Debug.LogError("IAPManager: Trying to get unknown item: " + id + 
                " which " + (itemMapping.ContainsKey(id) ? "is" : "isn't") + 
                " contained in item mapping"); 
            return null;
        }
        return itemMapping[id];
    }

    public int GetNumIAPItems()
    {
        return itemMapping.Count;
    }

    public string GetIAPItemID(int index)
    {
        // The index follows the dictionary's enumeration order and must run from 0 to
        // GetNumIAPItems() - 1, or ElementAt throws.
        return itemMapping.Keys.ElementAt(index);
    }

    public bool HasItemMapping(IAPItem productID)
    {
        // NO_ITEM is rejected by its id even if a key with that id was mapped.
        return productID.IAPId != IAPItem.IAP_NO_ITEM.IAPId && itemMapping.ContainsKey(productID.IAPId);
    }
}
