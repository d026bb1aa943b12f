/*
 * Drives the room's eggs and newborns with TestGame commands, then checks the saved keys, timers,
 * Spine attachments and mind-bubble icons that result. Most tests start from Egg, which zeroes the
 * first hatch timer before Play so the starter egg is already done, taps it a chosen number of
 * times and lets three seconds run. The restart tests write SavedData keys and then reenter the
 * room, so the new World loads its babies from them.
 */
using System;
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>Eggs and newborns: hatch countdown, speed-up ad, cracking, feeding, growing.</summary>
public class BabiesTests
{
    // The starter egg with its countdown done, tapped taps times.
    static AnimalBabyBehaviour Egg(int taps)
    {
        TestGame.Start(1);
        // Zeroing the first hatch timer before Play leaves the starter egg's countdown finished
        // when the room opens. A tap on a still-counting egg opens the speed-up ad instead of
        // cracking it.
        World.instance.timersEggHatch[0] = 0;
        TestGame.Do("click Play");
        // Zero taps leave the done egg whole and one tap shows the first crack. Three taps give
        // the newborn that the feeding tests expect.
        for (int i = 0; i < taps; i++)
        {
            TestGame.Do("tap Baby(Clone)");
        }
        Engine.Run(3);
        return World.instance.babyAnimals[0];
    }

    /// <summary>
    /// Returns null while the bubble is hidden and otherwise the icon sprite's name. This lets
    /// asserts compare directly with names such as Hungry or GrowUp.
    /// </summary>
    static string Icon(AnimalBabyBehaviour b) => b.mindBubble.IsShowing() ? b.mindBubble.iconPlaceholder.sprite.name : null;

    [Fact]
    public void AnEggCountsDownAndAfterARestartGoesOnLessTheSkippedMinutes()
    {
        World w = TestGame.EnterRoom();
        Timer t = w.babyAnimals[0].timer;
        // A fresh egg shows about half a minute left in m:ss. The pattern accepts 0:28 or 0:29, so
        // a second that ticks away before the read does not fail the test.
        Assert.Matches("^0:2[89]$", t.text.text);
        // A hatch time 50 seconds ahead with one skipped minute is already past once the reload
        // takes that minute off. So the reloaded egg is done and its tap hint is enabled.
        SavedData.SetString("Egg0", DateTime.Now.AddSeconds(50).ToString());
        SavedData.SetInt("EggSkipMinutes0", 1);

        TestGame.EnterRoom(true);
        AnimalBabyBehaviour egg = World.instance.babyAnimals[0];
        Assert.True(egg.timer.IsDone());
        Assert.Equal(HintState.Enable, egg.tapHint.state);
    }

    [Fact]
    public void TappingACountingEggOffersAnAdThatTakesTwentyMinutesOff()
    {
        World w = TestGame.EnterRoom();
        AnimalBabyBehaviour egg = w.babyAnimals[0];
        // Tapping while the countdown runs opens the speed-up popup. The popup's text mirrors the
        // timer's remaining time.
        TestGame.Do("tap Baby(Clone)");
        PopupController p = w.watchAdToSpeedupPopup;
        Assert.Equal(egg.timer.TimeLeftText(), p.speedUp.text.text);
        TestGame.Do("click SpeedUpAd");
        // The popup reference compares equal to null once the ad has closed it.
        Assert.True(p == null);
        // Twenty skipped minutes exceed the fresh egg's half-minute countdown, so the timer
        // reports done at once.
        Assert.Equal(20, SavedData.GetInt("EggSkipMinutes0", 0));
        Assert.True(egg.timer.IsDone());
        // Items not shown yet keep their place when the popup puts the items back.
        Assert.True(w.uiMilkBottle.transform.position == new Vector3(1060, 90));
    }

    [Fact]
    public void ADoneEggCracksAtMostTwiceASecondAndHatchesIntoAGreetingNewborn()
    {
        // One tap on the done egg shows the first crack attachment.
        AnimalBabyBehaviour egg = Egg(1);
        Assert.Equal("crack1", egg.eggSpine.Skeleton.GetAttachment("crack"));
        Vector3 p = Commands.ScreenPoint(egg.transform.position);
        // Two taps at the same moment move the egg only one step, from crack1 to crack2. The
        // second tap is held back by the twice-a-second limit.
        Commands.Tap(p);
        Commands.Tap(p);
        Engine.Run(0.5f);
        Assert.Equal("crack2", egg.eggSpine.Skeleton.GetAttachment("crack"));
        // After the half-second run the next tap is accepted and hatches the egg. The new newborn
        // greets with the GotAffection icon.
        TestGame.Do("tap Baby(Clone)");
        Assert.Equal(AnimalLifeTypes.Newborn, egg.animalData.lifeType);
        Assert.Equal("GotAffection", Icon(egg));
    }

    [Fact]
    public void AHungryNewbornFedFromTheBottleEatsSleepsAndGetsHungryAgain()
    {
        AnimalBabyBehaviour baby = Egg(3);
        World.tutorialMode = false;
        Assert.Equal(AnimalBabyStatus.Hungry, baby.status);
        Assert.Equal("Hungry", Icon(baby));
        // The drag starts at screen point (1060, 90), where the speed-up test finds the milk
        // bottle, and ends on the baby, which feeds it.
        TestGame.Do("drag 1060 90 Baby(Clone)");
        Assert.Equal(AnimalBabyStatus.Eat, baby.status);
        // Eating ends within eight seconds and the nap within twelve more, after which the newborn
        // is hungry again.
        Engine.Run(8);
        Assert.Equal(AnimalBabyStatus.Sleep, baby.status);
        Engine.Run(12);
        Assert.Equal(AnimalBabyStatus.Hungry, baby.status);
    }

    [Fact]
    public void ANewbornReadyToGrowAfterARestartBecomesThePetWithGiftsAndTheGames()
    {
        // A newborn fed and run nine seconds is ready to grow. After the restart it shows GrowUp
        // and the games button is still hidden.
        Egg(3);
        TestGame.Do("drag 1060 90 Baby(Clone)");
        Engine.Run(9);
        TestGame.EnterRoom(true);
        World w = World.instance;
        Assert.False(w.uiGames.activeSelf);
        Assert.Equal("GrowUp", Icon(w.babyAnimals[0]));

        // Tapping the GrowUp baby makes it the only adult in w.animals. It also queues two
        // item-level gifts and a coin gift, in that order, and reveals the games button.
        TestGame.Do("tap Baby(Clone)");
        Assert.Single(w.animals);
        Assert.Equal(new[] { GiftboxType.ItemLevel, GiftboxType.ItemLevel, GiftboxType.Coins }, w.listGifts.list.Select(g => (GiftboxType)g.type));
        Assert.True(w.uiGames.activeSelf);
    }

    [Fact]
    public void ADoneEggWobblesOverItsIdleWhichGoesOn()
    {
        // With no taps the done egg stays whole. The hatch wobble plays on track 1 while the idle
        // keeps running on track 0.
        AnimalBabyBehaviour egg = Egg(0);
        Spine.AnimationState s = egg.eggSpine.AnimationState;
        Assert.Equal("egg_hatch", s.GetCurrent(1).Animation.Name);
        Assert.Equal("egg_idle", s.GetCurrent(0).Animation.Name);
    }
}
