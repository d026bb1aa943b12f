/*
 * Exercises UI behaviour through a test harness that enters a room or starts a game, issues text
 * commands such as "click Shop", and advances the engine by time or single steps. Each test builds
 * its own world, then reads transforms and the recorded sounds. Together they check a button's
 * bounce, a locked entry's sound, sizing by depth, and the shop's item shake before and after
 * everything is unlocked.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The UI helpers in their scenes: bouncing buttons, locked entries, sizes by depth, the shop's shake.</summary>
public class UITests
{
    /// <summary>
    /// Counts every recorded "ButtonClick" play, so a test can compare the count before and after
    /// one press.
    /// </summary>
    static int Clicks() => AudioSource.played.Count(c => c == "ButtonClick");

    [Fact]
    public void APressFiresTheButtonOnPointerDownAndBouncesItAlongTheCurveTillReleased()
    {
        World w = TestGame.EnterRoom();
        Transform shop = w.uiShopButton;
        UIAnimatedButtonEventTrigger press = shop.GetComponentInChildren<UIAnimatedButtonEventTrigger>();
        PointerEventData e = new PointerEventData(null);
        // The pointer-down alone must open the shop, before any release.
        press.OnPointerDown(e);
        Assert.True(w.uiShop.activeSelf);
        Engine.Run(0.3f);
        // Time 0.6 of the Bounce curve (1.1) times amplitude 0.2.
        Assert.Equal(1.22f, shop.localScale.x, 2);
        press.OnPointerUp(e);
        Engine.Run(0.5f);
        // After release and half a second, the scale must be back to 1 within three decimals.
        Assert.Equal(1, shop.localScale.x, 3);
        // The click command presses through the trigger: the button fires once, not twice.
        TestGame.Do("click CloseShop");
        int clicks = Clicks();
        TestGame.Do("click Shop");
        Assert.True(w.uiShop.activeSelf);
        Assert.Equal(clicks + 1, Clicks());
    }

    [Fact]
    public void ALockedGameEntryAnswersAPressWithTheNotEnoughSound()
    {
        TestGame.Start(1);
        // With GamesUnlocked at 1, PlayJumper is reported disabled, and the last sound played must
        // be NotEnough.
        SavedData.SetInt("GamesUnlocked", 1);
        TestGame.Do("click Play");
        TestGame.Do("click Games");
        Assert.Equal("PlayJumper is disabled", TestGame.Do("click PlayJumper"));
        Assert.Equal("NotEnough", AudioSource.played.Last());
    }

    [Fact]
    public void RoomObjectsAreSizedOneMinusTheirDepthOverTwenty()
    {
        World w = TestGame.EnterRoom();
        AnimalBabyBehaviour egg = Assert.Single(w.babyAnimals);
        Vector3 p = egg.transform.position;
        // A depth of 10 gives 1 - 10/20 = 0.5, the scale checked after a single step.
        egg.transform.position = new Vector3(p.x, p.y, 10);
        Engine.Step();
        Assert.Equal(0.5f, egg.eggSpine.transform.localScale.x, 4);
    }

    [Fact]
    public void TheShopShakesOneItemAtATimeUntilEverythingIsUnlocked()
    {
        World w = TestGame.EnterRoom();
        TestGame.Do("click Shop");
        RandomItemShake shake = w.uiShop.GetComponent<RandomItemShake>();
        // Exactly one item sits off x 0 once the shop opens.
        Assert.Single(shake.objList, r => r.localPosition.x != 0);
        Billing.AppStore.MarkPaid(Purchaser.PRODUCT_UNLOCK_ALL);
        TestGame.Do("click UnlockAll");
        // Positions are taken right after unlocking, and a second of running must leave them
        // unchanged, so the shake has stopped.
        float[] xs = shake.objList.Select(r => r.localPosition.x).ToArray();
        Engine.Run(1);
        Assert.Equal(xs, shake.objList.Select(r => r.localPosition.x));
        // After a reload with everything unlocked the shake never starts.
        TestGame.Do("click Back");
        TestGame.Do("click Play");
        TestGame.Do("click Shop");
        Assert.True(World.instance.uiShop.activeSelf);
        Assert.False(World.instance.uiShop.GetComponent<RandomItemShake>().enabled);
    }

    [Fact]
    public void AShakingShopItemSwingsAboutItsOwnPlace()
    {
        World w = TestGame.EnterRoom();
        RandomItemShake shake = w.uiShop.GetComponent<RandomItemShake>();
        foreach (RectTransform r in shake.objList)
        {
            // Every item is moved to x 100 first, so the later range check shows the swing stays
            // within amount of its own place.
            r.localPosition = new Vector3(100, r.localPosition.y, 0);
        }
        TestGame.Do("click Shop");
        Assert.All(shake.objList, r => Assert.InRange(r.localPosition.x, 100 - shake.amount, 100 + shake.amount));
    }
}
