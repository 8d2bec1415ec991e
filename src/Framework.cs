/// <summary>
/// The managers created by FrameworkSelector, reached through their interfaces.
/// </summary>
public static class Framework
{
	public static ILocalizer Localizer;
	public static ISoundManager SoundManager;
	public static IMenuManager MenuManager;
	public static ISaveDataManager SaveDataManager;
	public static IGameManager GameManager;
	public static IThemeManager ThemeManager;
	public static IRuntimeDataStorage RuntimeDataStorage;
	public static IIAPManager IAPManager;
	public static INotificationManager NotificationManager;
}
