// Stand-in for Unibill's PurchasableItem: one catalogue entry.
public class PurchasableItem
{
    public PurchasableItem(string id, PurchaseType purchaseType) { Id = id; PurchaseType = purchaseType; }

    public string Id { get; private set; }
    public PurchaseType PurchaseType { get; private set; }
    public string name;
    public string localizedTitle;
    public string localizedDescription;
    public string localizedPriceString;

    public override string ToString() => Id;
}
