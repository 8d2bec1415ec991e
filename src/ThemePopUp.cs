/*
 * Theme purchase popup. Both handlers play the click sound, hide the popup by deactivating its
 * children rather than its own object, and hide the shop's alpha curtain; the buy handler first
 * starts the purchase of IAPItemID.
 */
using UnityEngine;

public class ThemePopUp : MonoBehaviour
{
	
	public UILabel buyNowButtonLabel;
	public UILabel contentLabel;
	public UILabel popUpTitleLabel;
	
	public IAPItem IAPItemID = IAPItem.IAP_NO_ITEM;
	
	void OnBuyMapPackFromPopUpClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		
		// Do Mappack purchase !!
		IAPManager.Instance.Purchase(IAPItemID);
		
		
		// Disable popup
		foreach (Transform child in this.gameObject.transform)
		{
			NGUITools.SetActive(child.gameObject, false);
		}

		// Needs an active object named ShopMenu that has a ShopMenu component.
		GameObject alphaCurtain = GameObject.Find("ShopMenu").GetComponent<ShopMenu>().alphaCurtain;
		NGUITools.SetActive(alphaCurtain, false);

	}
	
	
	
	
	void OnCloseMapPackFromPopUpClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		
		// Disable popup
		foreach (Transform child in this.gameObject.transform)
		{
			NGUITools.SetActive(child.gameObject, false);
		}

		GameObject alphaCurtain = GameObject.Find("ShopMenu").GetComponent<ShopMenu>().alphaCurtain;
		NGUITools.SetActive(alphaCurtain, false);

	}
}
