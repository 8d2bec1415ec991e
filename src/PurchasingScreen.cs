/*
 * Loading overlay whose label text is chosen by a LoadingTextType passed as the first parameter.
 */
using UnityEngine;

public class PurchasingScreen : IMenu
{
	public UILabel loadingTextLabel;

	public override void Initialise(object[] p_params)
	{
		// p_params needs at least one element holding an int value, which is unboxed and then cast
		// to the enum. A value with no case leaves the label text as it was.
		LoadingTextType textType = (LoadingTextType)(int)p_params[0];
		switch (textType)
		{
		case LoadingTextType.LoadingTextRestoring:
			loadingTextLabel.text = Localizer.Instance.Localize("LABEL_LOADING_IAP_RESTORE").Replace("\\n", "\n");
			break;
		case LoadingTextType.LoadingTextChecking:
			loadingTextLabel.text = Localizer.Instance.Localize("LABEL_CHECKING_IAP_RESTORE");
			break;
		case LoadingTextType.LoadingTextPurchasing:
			loadingTextLabel.text = Localizer.Instance.Localize("LABEL_PURCHASING_IAP_ITEM");
			break;
		}
	}
}
