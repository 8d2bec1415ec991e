public partial class MenuManager
{
	/// <summary>
	/// Names of menus the code compares with ActiveMenu or activates by name.
	/// </summary>
	public static class MenuType
	{
		public const string AdvertMenu = "AdvertMenu";
		public const string LoadingScreen = "LoadingScreen";
		public const string PurchasingScreen = "PurchasingScreen";
		public const string RateAppMenu = "RateAppMenu";
		public const string ShopMenu = "ShopMenu";
		public const string SplashScreen = "SplashScreen";
	}
}
