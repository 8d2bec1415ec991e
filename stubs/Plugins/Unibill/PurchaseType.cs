// Stand-in for Unibill's PurchaseType.
public enum PurchaseType { NonConsumable }
