// Stand-in for Unibill's UnibillError: the errors the game checks for (the first is the default value).
public enum UnibillError
{
    UNIBILL_UNKNOWN_ERROR,
    UNIBILL_INITIALISE_FAILED_WITH_CRITICAL_ERROR,
    STOREKIT_BILLING_UNAVAILABLE,
    UNIBILL_ATTEMPTING_TO_PURCHASE_UNKNOWN_ITEM
}
