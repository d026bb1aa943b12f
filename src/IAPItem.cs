/*
 * Shows the unlock-all price from Purchaser with a BUY label, and flashes a color lerp to prompt a
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPItem : MonoBehaviour
{
	public Text price;
	public LerpColor lerpColor;

	public void InitPrice(){
		price.text = Purchaser.instance.GetPriceString(Purchaser.PRODUCT_UNLOCK_ALL) + "\nBUY";
		Debug.Log ("IAPItem.InitPrice() price.text "+price.text);

	}

	public void NotifyToBuy(){
		lerpColor.StartLerp ();
	}

}
