/// <summary>
/// Text shown by the PurchasingScreen pop-up; passed boxed and read back as an int.
/// </summary>
public enum LoadingTextType
{
	LoadingTextPurchasing,
	LoadingTextRestoring,
	LoadingTextChecking
}
