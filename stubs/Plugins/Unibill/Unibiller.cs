// Stand-in for Unibill's Unibiller: a billing service that answers unpaid (nothing owned, purchases cancelled).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

public static class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseRefunded;

    static List<PurchasableItem> items = new List<PurchasableItem>();
    static readonly List<UnibillError> errors = new List<UnibillError>();
    static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

    public static PurchasableItem[] AllPurchasableItems => items.ToArray();
    public static UnibillError[] Errors => errors.ToArray();

    public static void Initialise(object runtimeProducts = null)
    {
        LoadDatabase();
        Debug.Log("Unibiller.Initialise: " + items.Count + " items");
        // No store is contacted and readiness is always reported as SUCCESS; Unibill reports the
        // store's own answer.
        onBillerReady?.Invoke(UnibillState.SUCCESS);
    }

    public static void InitialiseDatabaseOnly() => LoadDatabase();

    // Catalogue: Resources "Unibill/resources/unibillInventory.json" (file unibillInventory.json.txt), as
    // {"purchasableItems": [{"id", "purchaseType", "localizedTitle", "localizedDescription", "localizedPriceString"}]}.
    static void LoadDatabase()
    {
        items = new List<PurchasableItem>();
        var asset = Resources.Load("Unibill/resources/unibillInventory.json") as TextAsset;
        if (asset == null || string.IsNullOrWhiteSpace(asset.text)) return;
        foreach (JsonNode n in JsonNode.Parse(asset.text)["purchasableItems"].AsArray())
        {
            string Str(string key) => n[key].GetValue<string>();
            Enum.TryParse(Str("purchaseType"), true, out PurchaseType type);
            items.Add(new PurchasableItem(Str("id"), type)
            {
                name = Str("id"),
                localizedTitle = Str("localizedTitle"),
                localizedDescription = Str("localizedDescription"),
                localizedPriceString = Str("localizedPriceString")
            });
        }
    }

    static PurchasableItem Find(string id) => items.FirstOrDefault(i => i.Id == id);

    public static int GetPurchaseCount(PurchasableItem item) => item == null ? 0 : GetPurchaseCount(item.Id);
    public static int GetPurchaseCount(string id) => id != null && purchases.TryGetValue(id, out int n) ? n : 0;

    public static void initiatePurchase(string purchasableId, string developerPayload = "")
    {
        PurchasableItem item = Find(purchasableId);
        if (item == null) { errors.Add(UnibillError.UNIBILL_ATTEMPTING_TO_PURCHASE_UNKNOWN_ITEM); return; }
        Debug.Log("Unibiller.initiatePurchase " + item.Id + ": not paid, cancelled");
        // Every known item is reported cancelled with no payment taken; Unibill would open the
        // store's purchase flow.
        onPurchaseCancelled?.Invoke(item);
    }

    public static void restoreTransactions()
    {
        Debug.Log("Unibiller.restoreTransactions: nothing owned");
        // Success comes at once with nothing restored, since owned items exist here only through
        // CompletePurchaseForTest.
        onTransactionsRestored?.Invoke(true);
    }

    // Stand-in's own (not Unibill API): a test completes a purchase of a catalogue item.
    public static void CompletePurchaseForTest(string id)
    {
        PurchasableItem item = Find(id) ?? throw new ArgumentException("Unknown item " + id);
        purchases[id] = GetPurchaseCount(id) + 1;
        onPurchaseComplete?.Invoke(item);
    }

    // Stand-in's own (not Unibill API): forget the catalogue, purchases, errors and listeners.
    public static void ResetForTest()
    {
        items = new List<PurchasableItem>();
        errors.Clear();
        purchases.Clear();
        onBillerReady = null; onTransactionsRestored = null; onPurchaseComplete = null;
        onPurchaseCancelled = null; onPurchaseFailed = null; onPurchaseRefunded = null;
    }
}
