/*
 * Builds the room's menu parts: the games list, a watch-ad-for-coins popup, a privacy-policy
 * popup, link buttons, the unlock-all purchase with its product registered on Billing.AppStore,
 * and a free-spawn list whose entries come from prefabs the other room builders made. Popup
 * prefabs go into world.prefabsPopup at their Popups value, while the privacy popup and games list
 * are scene objects that start hidden. MenusState reports the games list, popups, last link
 * opened, purchase state, spawn entries and trophies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

public static partial class RoomScene
{
    /// <summary>The games list, the coins-for-an-ad and privacy popups, links, the unlock-all
    /// purchase and the free-spawn list.</summary>
    static partial void BuildMenus()
    {
        World w = world;
        Transform menu = w.uiMenu.transform;
        BuildGamesList(w);

        PopupController ad = Popup("WatchAdGetCoins", prefabs, Popups.WatchAdGetCoins);
        // Pulses with frequency 5 and amplitude 0.1; MenusState prints the button's current scale.
        UIPulsate pulse = B.Button("WatchAd", ad.transform, ad.ButtonPress).gameObject.AddComponent<UIPulsate>();
        pulse.frequency = 5;
        pulse.amplitude = 0.1f;
        B.Button("CloseWatchAd", ad.transform, ad.Close);
        w.prefabsPopup[(int)Popups.WatchAdGetCoins] = ad.gameObject;
        // The coins bar's add button opens this popup.
        w._coinsBar.addCoinsButton.onClick.AddListener(w.OpenWatchAdGetCoinsPopUp);

        // Built under the canvas as a scene object; its close button runs both the popup's Close
        // and World.ClosePrivacyPolicy.
        PopupController policy = w.privacyPolicy = Popup("PrivacyPolicyPopup", canvas, Popups.PrivacyPolicy);
        B.Button("ClosePrivacyPolicy", policy.transform, policy.Close).onClick.AddListener(w.ClosePrivacyPolicy);
        policy.gameObject.SetActive(false);
        B.Button("PrivacyPolicy", menu, w.PrivacyPolicy);
        B.Button("Youtube", menu, w.Youtube);

        // The store's catalogue, as its console would list it.
        Billing.AppStore.AddProduct(Purchaser.PRODUCT_UNLOCK_ALL, "$2.99");
        Purchaser store = B.Add<Purchaser>("Purchaser");
        w.restorePurchase = B.Button("RestorePurchase", menu, store.RestorePurchases).gameObject;
        // The unlock-all button sits under uiNoDecorate and gets an IAPItem with a price text and
        // a colour lerp on its own image.
        w.IAPobject = B.Button("UnlockAll", uiNoDecorate, store.BuyUnlockAll).gameObject.AddComponent<IAPItem>();
        w.IAPobject.price = B.Text("Price", w.IAPobject.transform);
        w.IAPobject.lerpColor = w.IAPobject.gameObject.AddComponent<LerpColor>();
        w.IAPobject.lerpColor.image = w.IAPobject.GetComponent<Image>();
        w.iapShopParticles = B.Add<ParticleSystem>("IAPShopParticles", uiNoDecorate).gameObject;
        w.IapFade = B.Image("IAPFade", canvas);
        // The purchase fade starts at zero.
        w.SetIAPFade(0);

        B.Button("ShopFake", uiNoDecorate, w.ShopFake);
        w.uiShopFake = B.Image("ShopFakeList", uiNoDecorate).gameObject;
        w.uiShopFakeContainer = B.UI<RectTransform>("ShopFakeContainer", w.uiShopFake.transform);
        w.uiShopFake.SetActive(false);
        Button button = B.Button("ShopFakeButton", prefabs);
        B.Text("Label", button.transform);
        w.prefabShopFakeButton = button.gameObject;
        // What exists in this build: eggs, then the toys, beds and machine the other room parts made.
        List<SpawnData> spawn = new List<SpawnData>();
        // One egg per AnimalTypes value below Count − 1, named after the species, such as "cat
        // egg".
        for (int i = 0; i < Count<AnimalTypes>() - 1; i++)
        {
            Spawn(spawn, (AnimalTypes)i + " egg", SpawnType.Animal, w.prefabAnimalBaby).animalType = (AnimalTypes)i;
        }
        for (int i = 0; i < w.prefabsToys.Length; i++)
        {
            ToyType t = (ToyType)i;
            // The Ball is the only toy spawned as ToyNoDecorate.
            Spawn(spawn, t.ToString(), t == ToyType.Ball ? SpawnType.ToyNoDecorate : SpawnType.Toy, w.prefabsToys[i]).toyType = t;
        }
        for (int i = 0; i < w.prefabsBeds.Length; i++)
        {
            Spawn(spawn, "Bed " + i, SpawnType.Bed, w.prefabsBeds[i]).bedType = i;
        }
        Spawn(spawn, "Machine", SpawnType.MatchingMachine, w.prefabMatchingMachine);
        // Entries without a prefab are dropped, so the indices MenusState prints are positions in
        // the filtered array.
        w.spawnDataObjects = spawn.Where(d => d.prefab != null).ToArray();
    }

    /// <summary>
    /// Returns the new entry so the caller can set its type-specific field.
    /// </summary>
    static SpawnData Spawn(List<SpawnData> list, string name, SpawnType type, GameObject prefab)
    {
        SpawnData d = new SpawnData { name = name, spawnType = type, prefab = prefab };
        list.Add(d);
        return d;
    }

    static PopupController Popup(string name, Transform parent, Popups type)
    {
        PopupController p = B.UI<PopupController>(name, parent);
        p.popupType = type;
        return p;
    }

    /// <summary>World.uiGamesList: one entry per game, unlocked by an adult of its species.</summary>
    static void BuildGamesList(World w)
    {
        PopupController list = Popup("GamesList", uiGame, Popups.Games);
        w.uiGamesList = list.gameObject;
        B.Button("CloseGames", list.transform, list.Close);
        TrophyForPopUp trophy = B.UI<TrophyForPopUp>("LatestTrophy", list.transform);
        // Seven sprites of sizes 40, 44 and so on up to 64.
        trophy.trophies = Enumerable.Range(0, 7).Select(i => B.Sprite(40 + i * 4)).ToArray();
        trophy.trophy = B.Image("TrophyImage", trophy.transform);

        // Parallel arrays: game i is played by plays[i] and unlocked by species[i], and its name
        // comes from GamesList value i, so all three orders must agree.
        UnityAction[] plays = { w.PlayJumperV2, w.PlayDrawing, w.PlayBasketball, w.PlayPostcard };
        AnimalTypes[] species = { AnimalTypes.cat, AnimalTypes.dog, AnimalTypes.bunny, AnimalTypes.fox };
        LockedGames[] data = new LockedGames[plays.Length];
        for (int i = 0; i < plays.Length; i++)
        {
            string name = ((GamesList)i).ToString();
            // Entries step down 100 from y 150: 150, 50, −50, −150.
            GameListGame g = B.UI<GameListGame>("Game" + name, list.transform, 0, 150 - i * 100);
            g.background = Group("Background", g.transform);
            g.animal = Group("Animal", g.transform);
            g.animalEgg = Group("Egg", g.transform);
            g.play = Group("Play" + name, g.transform, plays[i]);
            g.play.gameObject.AddComponent<UIClickDisabled>();
            g.inactiveClickHandler = Group("Locked" + name, g.transform, g.OnClickInactive);
            // Feedback for a tap on a locked game plays on the egg image.
            g.inactiveScaleFeedback = g.animalEgg.gameObject.AddComponent<LerpScale>();
            g.inactiveColorFeedback = g.animalEgg.gameObject.AddComponent<LerpColor>();
            g.inactiveColorFeedback.image = g.animalEgg.GetComponent<Image>();
            data[i] = new LockedGames { game = (GamesList)i, lockItem = species[i], displayObject = g.gameObject, displaySprite = g.animal.GetComponent<Image>().sprite };
        }
        // World.Start reads selectedLockData before GamesManager.Start sets it on a return from a game.
        w.gamesManager.lockData = w.gamesManager.selectedLockData = data;
        w.uiGamesList.SetActive(false);
    }

    /// <summary>An image, or a button when it answers a click, under a CanvasGroup.</summary>
    static CanvasGroup Group(string name, Transform parent, UnityAction click = null)
    {
        // With a click the object is a Button, otherwise a plain Image; either way the CanvasGroup
        // is what gets returned.
        GameObject go = click == null ? B.Image(name, parent).gameObject : B.Button(name, parent, click).gameObject;
        return go.AddComponent<CanvasGroup>();
    }
}

public static partial class Commands
{
    static partial void MenusState(StringBuilder s)
    {
        World w = World.instance;
        if (w == null || w.uiGamesList == null)
        {
            return;
        }
        GamesManager g = w.gamesManager;
        // A game counts as locked, "egg", while its egg image is active.
        s.AppendLine("games list " + (w.uiGamesList.activeInHierarchy ? "open: " + List(g.selectedLockData, d => d.game + " "
            + (d.displayObject.GetComponent<GameListGame>().animalEgg.gameObject.activeSelf ? "egg" : "playable") + (d.isPlayed ? " played" : "")) : "closed")
            + "; games notification " + g.gamesNotification.state + "; tutorial " + (World.tutorialMode ? "on" : "off"));
        s.AppendLine("watch-ad popup " + (w.watchAdGetCoinsPopup != null ? "open, WatchAd size " + w.watchAdGetCoinsPopup.GetComponentInChildren<UIPulsate>().transform.localScale.x.ToString("0.00") : "closed") + ", privacy policy " + (w.privacyPolicy.gameObject.activeSelf ? "open" : "closed")
            + ", last link " + (Application.lastUrl ?? "none"));
        // Newlines in the price text are flattened so the report stays on one line.
        s.AppendLine("unlock all " + (w.unlockAll ? "bought" : "not bought") + ", button " + (w.IAPobject.gameObject.activeSelf ? w.IAPobject.price.text.Replace("\n", " ") : "hidden")
            + ", add coins " + (World.coinsBar.addCoinsButton.gameObject.activeSelf ? "shown" : "hidden"));
        s.AppendLine("free-spawn list " + (w.uiShopFake.activeInHierarchy ? "open" : "closed") + " (click ShopFakeButton(Clone)#N): "
            + List(w.spawnDataObjects.Select((d, i) => i + " " + d.name), t => t));
        // Searching inactive children too lets the trophy be found while the games list is closed.
        Image latest = w.uiGamesList.GetComponentInChildren<TrophyForPopUp>(true).trophy;
        s.AppendLine("trophies " + w.trophies.trophieLevel + (w.trophies.shelf.activeSelf ? " on the shelf" : "") + "; games list trophy "
            + (latest.gameObject.activeSelf ? "shown" : "hidden"));
    }
}
