using UnityEngine;

// filled by issue 8
public class ShopController : MonoBehaviour
{
    public NewItemNotification newItemNotification;

    public void CanPurchaseNewEgg() { }
    public void RefreshShop() { }
}
