using System;
using System.Collections.Generic;
using UnityEngine;
using Billing;

/// <summary>
/// The in-app purchase of unlock-all through the app store: its products with the store's prices,
/// buying and restoring. A paid answer unlocks through World; nothing is saved here.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public const string PRODUCT_UNLOCK_ALL = "unlock_all";
    public static Purchaser instance;

    List<IAPData> products = new List<IAPData>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The store tells what is owned, so an unlock bought earlier holds again after a reload.
        AppStore.Restore(owned =>
        {
            IAPData p = new IAPData(PRODUCT_UNLOCK_ALL, Array.IndexOf(owned, PRODUCT_UNLOCK_ALL) >= 0, AppStore.Price(PRODUCT_UNLOCK_ALL));
            products.Add(p);
            if (p.purchased)
            {
                World.instance.FinalizeUnlockAllIAP();
            }
        });
        World.instance.IAPobject.InitPrice();
    }

    public string GetPriceString(string productId)
    {
        IAPData p = products.Find(d => d.id == productId);
        return p == null ? "" : p.priceString;
    }

    public void BuyUnlockAll()
    {
        // The fade blocks the UI while the store answers.
        World.instance.SetIAPFade(0.5f);
        AppStore.Buy(PRODUCT_UNLOCK_ALL, paid =>
        {
            if (paid)
            {
                Purchased(PRODUCT_UNLOCK_ALL);
                return;
            }
            Debug.Log("Purchase of " + PRODUCT_UNLOCK_ALL + " refused by the store");
            World.instance.SetIAPFade(0);
        });
    }

    public void RestorePurchases()
    {
        AppStore.Restore(owned => Array.ForEach(owned, Purchased));
    }

    void Purchased(string id)
    {
        if (id != PRODUCT_UNLOCK_ALL)
        {
            return;
        }
        products.Find(d => d.id == id).SetPurchased();
        World.instance.FinalizeUnlockAllIAP();
        World.instance.TrackPurchase();
    }
}
