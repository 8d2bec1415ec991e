/// <summary>
/// Dialog kinds; MenuManager.CreateDialog loads the prefab named prefix + value + "Dialog".
/// </summary>
public enum DialogType
{
	ParentalGate,
	NotEnoughCurrency,
	NotMonetizedPopup,
	EnteringFullScreen,
	ItemUnlockedMenuDialog
}
