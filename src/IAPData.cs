/*
 * Holds one in-app product's id, price text and purchase flag; SetPurchased can only set the flag
 * to true.
 */
using UnityEngine;

public class IAPData
{
	public string id;
	public bool purchased;
	public string priceString;

	public IAPData (string _id, bool _purchased, string _priceStr)
	{
		this.id = _id;
		this.purchased = _purchased;
		this.priceString = _priceStr;
	}

	internal void SetPurchased ()
	{
		if (purchased) {
			return;
		}
		purchased = true;
	}
}
