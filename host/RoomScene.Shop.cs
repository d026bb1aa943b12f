using System;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class RoomScene
{
    // Prices in ShopItem order: five eggs, six toys, the bed, the machine.
    static readonly int[] prices = { 30, 60, 90, 120, 150, 40, 50, 60, 70, 80, 20, 40, 200 };

    /// <summary>
    /// The Shop button and the shop (a reused Shop popup: an item per ShopItem, coins, close), the
    /// gift prefab with the bonus-coins popup, and the trash prefabs.
    /// </summary>
    static partial void BuildShop()
    {
        World w = world;
        w.uiShopButton = Animated(B.Button("Shop", uiNoDecorate, w.Shop)).transform;
        PopupController shop = Popup("ShopUI", canvas, Popups.Shop);
        w.uiShop = shop.gameObject;
        B.Button("CloseShop", shop.transform, shop.Close);
        w.textShopCoins = B.Text("ShopCoins", shop.transform);
        // The item list scrolls by its scrollbar (at the top: value 1); one item at a time shakes.
        UIScrollbarFix list = B.UI<UIScrollbarFix>("ShopList", shop.transform);
        list.scrollRect = list.gameObject.AddComponent<ScrollRect>();
        list.scrollbar = B.UI<Scrollbar>("ShopScrollbar", shop.transform);
        list.scrollbar.value = 1;
        RandomItemShake shake = shop.gameObject.AddComponent<RandomItemShake>();
        shake.speed = 20;
        shake.amount = 8;
        shake.objList = new RectTransform[w.shopItems.Length];
        for (int i = 0; i < w.shopItems.Length; i++)
        {
            ShopItemData d = w.shopItems[i];
            SpawnData s = d.spawnData = new SpawnData { name = d.name };
            // An egg's image is named after its species: ShopItemData shows a pet that exists by it.
            string image = "Icon";
            if (d.name.EndsWith("Egg"))
            {
                s.animalType = Enum.Parse<AnimalTypes>(d.name.Replace("Egg", "").ToLower());
                s.prefab = w.prefabAnimalBaby;
                image = s.animalType.ToString();
                d.grownUp = B.Sprite();
            }
            else if (Enum.TryParse(d.name, out s.toyType))
            {
                s.spawnType = s.toyType == ToyType.Ball ? SpawnType.ToyNoDecorate : SpawnType.Toy;
                s.prefab = w.prefabsToys[(int)s.toyType];
            }
            else
            {
                s.spawnType = d.name == "Bed" ? SpawnType.Bed : SpawnType.MatchingMachine;
                s.prefab = d.name == "Bed" ? w.prefabsBeds[0] : w.prefabMatchingMachine;
            }
            d.price = prices[i];
            d.canPurchase = true;
            d.egg = B.Sprite();
            d.uiGO = B.Obj(d.name + "Item", list.transform);
            B.Image(image, shake.objList[i] = B.UI<RectTransform>("Frame", d.uiGO.transform));
            // The price button: its group is left not interactable when the coins fall short.
            Button buy = B.Button(d.name, d.uiGO.transform, d.Buy);
            buy.gameObject.AddComponent<CanvasGroup>();
            buy.gameObject.AddComponent<UIClickDisabled>();
            buy.gameObject.AddComponent<LerpScale>();
            B.Text("Price", buy.transform);
        }
        shop.gameObject.SetActive(false);

        GameObject gift = B.Obj("Gift", prefabs);
        gift.AddComponent<Giftbox>().scaleSmoothTime = 0.2f;
        gift.AddComponent<CircleCollider2D>().radius = 0.6f;
        gift.AddComponent<Touchable>().type = TouchableTypes.Gift;
        // Looks by Giftbox.Start: coins, two item boxes, the machine.
        Transform looks = B.Obj("Looks", gift.transform).transform;
        gift.GetComponent<Giftbox>().scaleByZ = looks.gameObject.AddComponent<ScaleByZ>();
        foreach (string n in new[] { "CoinsBox", "ItemBox1", "ItemBox2", "MachineBox" })
        {
            B.Obj(n, looks).SetActive(false);
        }
        w.prefabGiftCoins = gift;

        PopupController bonus = Popup("BonusCoins", prefabs, Popups.BonusCoins);
        B.Text("Amount", B.UI<RectTransform>("Panel", bonus.transform));
        B.Button("TakeCoins", bonus.transform, bonus.ButtonPress);
        w.prefabsPopup[(int)Popups.BonusCoins] = bonus.gameObject;

        string[] trash = Enum.GetNames(typeof(TrashType));
        for (int i = 0; i < trash.Length; i++)
        {
            GameObject t = w.prefabsTrash[i] = B.Obj(trash[i], prefabs);
            t.AddComponent<CircleCollider2D>().radius = 0.4f;
            t.AddComponent<Touchable>().type = TouchableTypes.Trash;
            // Pieces lying on the floor each sit a little further back, so none flickers through another.
            t.AddComponent<ScaleByZ>().incrementOffset = true;
        }
    }
}
