using CalneNor;
using UnityEngine;

/// <summary>
/// The shop's items (World.selectedShopItems, in ShopItem order), the coins shown in the shop and
/// the notification for an egg the player can buy.
/// </summary>
public class ShopController : MonoBehaviour
{
    public NewItemNotification newItemNotification;

    /// <summary>
    /// Shows the notification for the first egg for sale that the coins pay for; else hides it.
    /// </summary>
    public void CanPurchaseNewEgg()
    {
        foreach (ShopItemData d in World.instance.selectedShopItems)
        {
            if (d.spawnData.spawnType == SpawnType.Animal && EggForSale(d) && !d.owned && World.coinsBar.value >= d.price)
            {
                newItemNotification.Show(NotificationType.NewItem, d.egg);
                return;
            }
        }
        newItemNotification.Hide();
    }

    // An egg is for sale while its species is not in the room; the item then shows the pet.
    static bool EggForSale(ShopItemData egg)
    {
        return !World.instance.AnimalExists(egg.spawnData.animalType);
    }

    // Only one machine may stand in the room: it is for sale while none does and no gift holds one.
    static bool MachineForSale()
    {
        return World.instance.machine == null
            && !World.instance.listGifts.list.Exists(g => g.type == (byte)GiftboxType.MatchingMachine);
    }

    /// <summary>
    /// Inits every item's button; a price the coins do not cover leaves its button's group not
    /// interactable (UIClickDisabled answers a press). Owned items are saved as "Shop" + item,
    /// which World.LoadData reads.
    /// </summary>
    public void RefreshShop()
    {
        int coins = World.coinsBar.value;
        World.instance.textShopCoins.text = coins.ToString();
        ShopItemData[] items = World.instance.selectedShopItems;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].spawnData.spawnType == SpawnType.Animal)
            {
                items[i].canPurchase = EggForSale(items[i]);
            }
            else if (items[i].spawnData.spawnType == SpawnType.MatchingMachine)
            {
                // The machine bought here keeps the owned look: no price, full alpha.
                items[i].canPurchase = items[i].owned || MachineForSale();
            }
            items[i].InitShopButton();
            items[i].priceButton.GetComponent<CanvasGroup>().interactable = coins >= items[i].price;
            if (items[i].owned)
            {
                SavedData.SetInt("Shop" + (ShopItem)i, 1);
            }
        }
    }
}
