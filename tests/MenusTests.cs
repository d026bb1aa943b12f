/*
 * Checks the room's menus: the games list with its notification, locks and launch, and the
 * coins-for-ad popup. It also covers the privacy policy and ad panel, trophies on the shelf and in
 * the games list, unlock-all against a paid or unpaid store, and the free-spawn list. Room writes
 * saved ints on a launch in scene 1 before clicking Play, so the room reads them as it opens.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Games list, coins for an ad, privacy policy, trophies, unlock all, free spawns.</summary>
public class MenusTests
{
    // A first launch in scene 1 with these saved ints, then Play.
    static World Room(params (string key, int value)[] saved)
    {
        // The keys are written after Start but before Play, so the room finds them when it loads.
        TestGame.Start(1);
        foreach (var s in saved)
        {
            SavedData.SetInt(s.key, s.value);
        }
        TestGame.Do("click Play");
        return World.instance;
    }

    [Fact]
    public void GamesListUnlocksBySpeciesNotifiesAndPlaysTheGame()
    {
        World w = Room(("GamesUnlocked", 1));
        // An adult dog beside the starter egg.
        GameObject pet = new GameObject("Pet");
        pet.SetActive(false);
        AnimalBehaviour dog = pet.AddComponent<AnimalBehaviour>();
        dog.animalData = new AnimalData { type = AnimalTypes.dog, lifeType = AnimalLifeTypes.Adult };
        World.AddNewAnimal(dog);
        NewItemNotification games = w.gamesManager.gamesNotification;
        Assert.Equal(NotificationState.Enabled, games.state);
        // After one frame with the shop's new-item notification showing, the games notification is
        // disabled.
        w.shopController.newItemNotification.Show(NotificationType.NewItem, Build.Sprite());
        Engine.Step();
        Assert.Equal(NotificationState.Disabled, games.state);

        TestGame.Do("click Games");
        Assert.True(w.uiGamesList.activeSelf);
        // Jumper is still locked, so its play button is disabled and its locked button plays the
        // NotEnough sound.
        Assert.Equal("PlayJumper is disabled", TestGame.Do("click PlayJumper"));
        TestGame.Do("click LockedJumper");
        Assert.Equal("NotEnough", AudioSource.played.Last());
        // Drawing opens scene 3 and saves both Drawing_isPlayed and tutorialMode as 1.
        TestGame.Do("click PlayDrawing");
        Assert.Equal(3, Engine.Scene);
        Assert.Equal(1, SavedData.GetInt("Drawing_isPlayed", 0));
        Assert.Equal(1, SavedData.GetInt("tutorialMode", 0));
    }

    [Fact]
    public void AddCoinsOpensOneAdPopupOverTheGamesListThatPaysAndCloses()
    {
        World w = Room(("GamesUnlocked", 1));
        TestGame.Do("click Games");
        // Two clicks on AddCoins still leave a single popup, and the games list is hidden behind
        // it.
        TestGame.Do("click AddCoins");
        TestGame.Do("click AddCoins");
        Assert.False(w.uiGamesList.activeSelf);
        Assert.Single(Engine.Objects(), g => g.name == "WatchAdGetCoins(Clone)");
        // Watching the ad sets the coins bar to 50, and the popup reference goes null.
        TestGame.Do("click WatchAd");
        Assert.Equal(50, World.coinsBar.value);
        Assert.True(w.watchAdGetCoinsPopup == null);
    }

    [Fact]
    public void PrivacyPolicyHidesTheAdPanelWhichComesBackAfterTheFirstRun()
    {
        // On the first run, closing the privacy policy still leaves the ad panel hidden.
        TestGame.Start(1);
        TestGame.Do("click PrivacyPolicy");
        Assert.True(World.instance.privacyPolicy.gameObject.activeSelf);
        TestGame.Do("click ClosePrivacyPolicy");
        Assert.False(World.instance.privacyPolicy.gameObject.activeSelf);
        Assert.False(World.instance.panelAd.panel.activeSelf);

        // After a relaunch the panel hides while the policy is open and shows again once it is
        // closed.
        TestGame.Relaunch(1);
        TestGame.Do("click PrivacyPolicy");
        Assert.False(World.instance.panelAd.panel.activeSelf);
        TestGame.Do("click ClosePrivacyPolicy");
        Assert.True(World.instance.panelAd.panel.activeSelf);
        TestGame.Do("click Youtube");
        // The Youtube button opens a URL that contains "youtube".
        Assert.Contains("youtube", Application.lastUrl);
    }

    [Fact]
    public void TrophiesFillTheShelfScrollToTheNewestAndThePopupHidesAfterTheSeventh()
    {
        // trophieLevel 3 shows the first three shelf trophies and widens the room's right side to
        // 15.5. Stars appear at the third trophy's x, and scrollToTrophy is saved back as 0.
        World w = Room(("GamesUnlocked", 1), ("trophieLevel", 3), ("scrollToTrophy", 1));
        Assert.Equal(new[] { true, true, true, false }, w.trophies.trophies.Take(4).Select(t => t.activeSelf));
        Assert.Equal(15.5f, w.roomWidthRight);
        Assert.Contains(Engine.Objects(), g => g.name == "FXStars(Clone)" && g.transform.position.x == w.trophies.trophies[2].transform.position.x);
        Assert.Equal(0, SavedData.GetInt("scrollToTrophy", 1));

        TrophyForPopUp popup = w.uiGamesList.GetComponentInChildren<TrophyForPopUp>(true);
        // At level 7 the games-list popup shows the seventh trophy sprite. It hides again on the
        // next opening.
        SavedData.SetInt("trophieLevel", 7);
        TestGame.Do("click Games");
        Assert.Same(popup.trophies[6], popup.trophy.sprite);
        Assert.True(popup.trophy.gameObject.activeSelf);
        TestGame.Do("click CloseGames");
        TestGame.Do("click Games");
        Assert.False(popup.trophy.gameObject.activeSelf);
    }

    [Fact]
    public void UnlockAllPaidByTheStoreFinalizesAndHoldsAfterAReload()
    {
        World w = TestGame.EnterRoom();
        // The store price is followed by a line break and BUY.
        Assert.Equal("$2.99\nBUY", w.IAPobject.price.text);
        // Once the store marks the product paid, the click unlocks all and hides the purchase
        // panel and the add-coins button. It also logs the purchase event, and the next room loads
        // with unlockAll still set.
        Billing.AppStore.MarkPaid(Purchaser.PRODUCT_UNLOCK_ALL);
        TestGame.Do("click UnlockAll");
        Assert.True(w.unlockAll);
        Assert.False(w.IAPobject.gameObject.activeSelf);
        Assert.False(World.coinsBar.addCoinsButton.gameObject.activeSelf);
        Assert.Contains("event Purchased IAP / 1", GoogleAnalytics.events);
        TestGame.Do("click Back");
        Assert.True(World.instance != w && World.instance.unlockAll);
    }

    [Fact]
    public void TheUnpaidStoreRefusesRestoreAndBuyAndNothingUnlocks()
    {
        TestGame.Start(1);
        // Restore with nothing paid leaves unlockAll false.
        TestGame.Do("click RestorePurchase");
        Assert.False(World.instance.unlockAll);
        TestGame.Do("click Play");
        // The buy attempt is logged as refused. The purchase panel stays with its fade not taking
        // raycasts, and the product key is not saved.
        Assert.Contains("refused", TestGame.Logged("click UnlockAll"));
        World w = World.instance;
        Assert.False(w.unlockAll);
        Assert.True(w.IAPobject.gameObject.activeSelf && !w.IapFade.raycastTarget);
        Assert.Equal(0, SavedData.GetInt(Purchaser.PRODUCT_UNLOCK_ALL, 0));
    }

    [Fact]
    public void FreeSpawnListTogglesAndItsButtonSpawnsAnEgg()
    {
        World w = TestGame.EnterRoom();
        TestGame.Do("click ShopFake");
        Assert.True(w.uiShopFake.activeSelf);
        // The second row's label reads "dog egg", and its button, clone #1, spawns a dog egg.
        Assert.Equal("dog egg", w.uiShopFakeContainer.GetChild(1).GetChild(0).GetComponent<Text>().text);
        TestGame.Do("click ShopFakeButton(Clone)#1");
        Assert.Contains(w.babyAnimals, b => b.animalData.type == AnimalTypes.dog);
        TestGame.Do("click ShopFake");
        Assert.False(w.uiShopFake.activeSelf);
    }

    [Fact]
    public void AFirstTrophyShowsInTheGamesListThatHidItAtLevelZero()
    {
        World w = Room(("GamesUnlocked", 1));
        TestGame.Do("click Games");
        TrophyForPopUp popup = w.uiGamesList.GetComponentInChildren<TrophyForPopUp>(true);
        // At trophy level 0 the games list hides the trophy. The next opening after the level
        // becomes 1 shows it.
        Assert.False(popup.trophy.gameObject.activeSelf);
        TestGame.Do("click CloseGames");
        SavedData.SetInt("trophieLevel", 1);
        TestGame.Do("click Games");
        Assert.True(popup.trophy.gameObject.activeSelf);
    }
}
