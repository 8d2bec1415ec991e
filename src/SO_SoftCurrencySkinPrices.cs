/*
 * Skin price asset whose item comes from parsing its own name as a SoftCurrencyItem;
 * GetPriceInCarrots returns priceInCarrots3rd.
 */
using UnityEngine;

public class SO_SoftCurrencySkinPrices : ScriptableObject
{
	public int priceInCarrots;

	public int priceInCarrots3rd;

	public SoftCurrencyItem softCurrencyItem
	{
		get {
			return (SoftCurrencyItem)System.Enum.Parse(typeof(SoftCurrencyItem), this.name);
		}
	}

	public int GetPriceInCarrots()
	{
		return priceInCarrots3rd;
	}
}
