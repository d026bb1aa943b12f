/*
 * Tests the room's shop, gift boxes and floor trash. Each test starts in a fresh room from
 * TestGame.EnterRoom, and coins are added through World.coinsBar. A refused click shows as the
 * string Commands returns, "... is not clickable now" or "... is disabled". Entering the room
 * again on the same folder checks what was saved.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>The room's shop, gifts and trash.</summary>
public class ShopTests
{
    [Fact]
    public void BuyingAnEggSpawnsItTakesTheCoinsAndStaysOwned()
    {
        World w = TestGame.EnterRoom();
        World.coinsBar.AddCoins(100, Vector3.zero);
        TestGame.Do("click Shop");
        Assert.True(w.uiShop.activeSelf);
        // The shop shows the 100 coins, and item 0, the dog egg, costs 30.
        Assert.Equal("100", w.textShopCoins.text);
        Assert.Equal("30", w.shopItems[0].priceField.text);

        // Buying closes the shop, takes 100 - 30 = 70, and spawns a dog egg.
        TestGame.Do("click DogEgg");
        Assert.False(w.uiShop.activeSelf);
        Assert.Equal(70, World.coinsBar.value);
        Assert.Contains(w.babyAnimals, b => b.animalData.type == AnimalTypes.dog);
        // The bunny egg (60) is still affordable: the notification shows.
        Assert.Equal(NotificationState.Enabled, w.shopController.newItemNotification.state);

        // After the relaunch item 0 is owned and its price button hidden. There are two eggs: the
        // starter cat and the bought dog.
        TestGame.EnterRoom(true);
        w = World.instance;
        Assert.True(w.shopItems[0].owned);
        Assert.False(w.shopItems[0].priceButton.gameObject.activeSelf);
        Assert.Equal(2, w.babyAnimals.Count);
    }

    [Fact]
    public void AnEggOfASpeciesAlreadyInTheRoomIsNotForSale()
    {
        World w = TestGame.EnterRoom();
        World.coinsBar.AddCoins(100, Vector3.zero);
        // A dog egg that came another way (the machine, the free-spawn list).
        w.SpawnObject(w.shopItems[0].spawnData);
        TestGame.Do("click Shop");
        // The shop refuses the dog egg. The coins stay at 100 and the item is not marked owned.
        Assert.Equal("DogEgg is not clickable now", TestGame.Do("click DogEgg"));
        Assert.Equal(100, World.coinsBar.value);
        Assert.False(w.shopItems[0].owned);
    }

    [Fact]
    public void ShortCoinsRefuseThePurchase()
    {
        World w = TestGame.EnterRoom();
        World.coinsBar.AddCoins(20, Vector3.zero);
        TestGame.Do("click Shop");
        // 20 coins is below the price of 30, so the button is disabled and NotEnough plays. The
        // shop stays open and nothing is spawned.
        Assert.Equal("DogEgg is disabled", TestGame.Do("click DogEgg"));
        Assert.Equal("NotEnough", AudioSource.played.Last());
        Assert.True(w.uiShop.activeSelf);
        Assert.Equal(20, World.coinsBar.value);
        Assert.False(w.shopItems[0].owned);
        Assert.Single(w.babyAnimals);
        TestGame.Do("click CloseShop");
        // After closing, the new-item notification is off.
        Assert.Equal(NotificationState.Disabled, w.shopController.newItemNotification.state);
    }

    [Fact]
    public void TheMachineIsNotSoldWhileItsGiftWaitsOrOneStandsInTheRoom()
    {
        World w = TestGame.EnterRoom();
        World.coinsBar.AddCoins(200, Vector3.zero);
        // A machine gift, given 1 s to grow. The machine is refused while the gift waits.
        w.CreateGift(GiftboxType.MatchingMachine, true, new Vector3(4, 0, 0));
        Engine.Run(1);
        TestGame.Do("click Shop");
        Assert.Equal("Machine is not clickable now", TestGame.Do("click Machine"));
        TestGame.Do("click CloseShop");

        // Opening the gift puts the machine in the room. It is still refused, no coins move, and
        // exactly one machine object exists.
        TestGame.Do("tap Gift(Clone)");
        TestGame.Do("click Shop");
        Assert.Equal("Machine is not clickable now", TestGame.Do("click Machine"));
        Assert.Equal(200, World.coinsBar.value);
        Assert.Single(Engine.Objects(), g => g.name == "Machine(Clone)");
    }

    [Fact]
    public void GiftsPayBonusCoinsOrShowTheShelfItemAndAreGoneOnceTaken()
    {
        World w = TestGame.EnterRoom();
        // A gift grows in from nothing: it is tapped once grown.
        w.CreateGift(GiftboxType.Coins, true, new Vector3(4, 0, 0));
        Engine.Run(1);
        // Tapping the grown coin gift shows BonusCoins. TakeCoins brings the fresh room's coins to
        // 10.
        TestGame.Do("tap Gift(Clone)");
        Assert.NotNull(Engine.Find("BonusCoins(Clone)"));
        TestGame.Do("click TakeCoins");
        Assert.Equal(10, World.coinsBar.value);

        // With ToyGiftIndex set to 1, an item-level gift opens the shelf display, whose first
        // object is then active.
        SavedData.SetInt("ToyGiftIndex", 1);
        w.CreateGift(GiftboxType.ItemLevel, true, Vector3.zero);
        Engine.Run(1);
        TestGame.Do("tap Gift(Clone)");
        Assert.True(ItemsDisplay.instance.gameObjects[0].activeSelf);

        // After the relaunch no taken gift is listed or spawned.
        TestGame.EnterRoom(true);
        Assert.Empty(World.instance.listGifts.list);
        Assert.Null(Engine.Objects().FirstOrDefault(g => g.name == "Gift(Clone)"));
    }

    [Fact]
    public void TrashOnTheFloorComesBackAndATapRemovesItAndPaysItsCoin()
    {
        TestGame.Start(1);
        // One saved trash entry at x 2, z 1, whose type 3 casts to TrashType.Sock, worth 1 coin.
        SavedData.SetJSON("TrashList", "{\"list\":[{\"x\":2,\"z\":1,\"type\":3,\"coinAmount\":1}]}");
        TestGame.Do("click Play");
        World w = World.instance;
        Assert.Equal(TrashType.Sock, (TrashType)Assert.Single(w.listTrash.list).type);

        // A tap removes the entry and its object, pays its 1 coin, and saves an empty list.
        TestGame.Do("tap Sock(Clone)");
        Assert.Empty(w.listTrash.list);
        Assert.Equal(1, World.coinsBar.value);
        Assert.Equal("{\"list\":[]}", SavedData.GetJSON("TrashList", null));
        Assert.Null(Engine.Find("Sock(Clone)"));
    }
}
