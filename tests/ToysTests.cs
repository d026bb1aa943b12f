/*
 * Tests toys, beds and decorate mode. Room saves a cat, a dog and 500 coins, relaunches, buys the
 * named item from the shop and leaves decorate mode. Each test therefore starts with that item
 * placed. Drop puts a pet on a named object by dragging it from a fixed spot. Until steps frames
 * until a condition holds, and Played counts sounds in AudioSource.played to tell how often things
 * such as jumps happened.
 */
using System;
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>Toys, beds and decorate mode in the room.</summary>
public class ToysTests
{
    // A cat and a dog and coins, then the item bought from the shop and placed where it spawned.
    static World Room(string item)
    {
        TestGame.EnterRoom();
        // catNumber is left unset, while dogNumber is 1.
        SavedData.SetInt("cat", 2);
        SavedData.SetInt("dog", 2);
        SavedData.SetInt("dogNumber", 1);
        SavedData.SetInt("Coins", 500);
        TestGame.EnterRoom(true);
        TestGame.Do("click Shop");
        TestGame.Do("click " + item);
        // Buying a toy opens decorate mode, and DecorateDone closes it with the toy where it
        // spawned.
        Assert.True(World.instance.decorateMode);
        TestGame.Do("click DecorateDone");
        return World.instance;
    }

    // Picked up away from the toys and let go over on.
    static void Drop(AnimalBehaviour pet, string on)
    {
        // Moved to x -6 first, so every drag starts from the same spot. The pet is named by its
        // index in animals, as in "Pet(Clone)#1" for the dog.
        pet.transform.position = new Vector3(-6, 0, 1);
        TestGame.Do("drag Pet(Clone)#" + World.instance.animals.IndexOf(pet) + " " + on);
    }

    static int Played(string sound) => AudioSource.played.Count(s => s == sound);

    // Frames until done, at most 20 s.
    static void Until(Func<bool> done)
    {
        // Steps at most 1200 frames and stops early once done holds. If it never holds, the final
        // assert fails.
        for (int i = 0; i < 1200 && !done(); i++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    [Fact]
    public void APetDroppedOnAToyIsHeldThereABusyToyRefusesAndThePetHopsHomeWalking()
    {
        World w = Room("Trampoline");
        AnimalBehaviour cat = w.animals[0], dog = w.animals[1];
        ToyTrampoline toy = w.toys[0].GetComponent<ToyTrampoline>();
        Drop(cat, "Trampoline(Clone)");
        Vector3 home = toy.beginPos;
        // Once dropped, the cat is on the toy and cannot interact. Equipping the busy toy with the
        // dog leaves the cat on it and the dog free.
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.Same(toy, cat.activeToy);
        Assert.False(cat.CanInteract());
        toy.EquipToy(dog);
        Assert.Same(cat, toy.animal);
        Assert.True(dog.enabled);

        // When the cat is enabled again it has left the toy, is walking, and stands exactly at the
        // toy's beginPos. The freed toy then takes the dog.
        Until(() => cat.enabled);
        Assert.Null(cat.activeToy);
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.True(home == cat.transform.position);
        Drop(dog, "Trampoline(Clone)");
        Assert.Same(dog, toy.animal);
    }

    [Fact]
    public void TheTrampolineSendsThePetHomeAfterJumpCountJumps()
    {
        World w = Room("Trampoline");
        AnimalBehaviour cat = w.animals[0];
        ToyTrampoline toy = w.toys[0].GetComponent<ToyTrampoline>();
        Drop(cat, "Trampoline(Clone)");
        // Waits until the toy leaves the Equipped state.
        Until(() => toy.state != ToyState.Equipped);
        // A hit starts each jump; the one after the last landing sends the pet home.
        Assert.Equal(toy.jumpCount + 1, Played("TrampolineHit"));
    }

    [Fact]
    public void TheSlideTakesThePetDownToTheFloorOrKeepsItOnTop()
    {
        World w = Room("Slide");
        AnimalBehaviour cat = w.animals[0], dog = w.animals[1];
        ToySlide slide = w.toys[0].GetComponent<ToySlide>();
        // Seeds drawing a slide (1) and a stay (0) in ToySlide.EndEquip.
        UnityEngine.Random.InitState(1);
        // Riding the slide makes the cat's 2D body non-kinematic.
        slide.EquipToy(cat);
        Assert.False(cat.rb2d.isKinematic);
        // After one SlideDown the body is kinematic again, and the cat stands on the floor at y 0,
        // 1.7 to 1.8 units right of the slide.
        Until(() => cat.enabled);
        Assert.Equal(1, Played("SlideDown"));
        Assert.True(cat.rb2d.isKinematic);
        Assert.Equal(0, cat.transform.position.y);
        Assert.InRange(cat.transform.position.x, slide.transform.position.x + 1.7f, slide.transform.position.x + 1.8f);

        UnityEngine.Random.InitState(0);
        // With seed 0 the dog stays: after 3 s it is still disabled and at the snap position.
        slide.EquipToy(dog);
        Engine.Run(3);
        Assert.False(dog.enabled);
        Assert.True(dog.transform.position == slide.toySnapPosition.position);
    }

    [Fact]
    public void TheSeesawLaunchesOnlyWithBothSeatsFull()
    {
        World w = Room("Seesaw");
        AnimalBehaviour cat = w.animals[0], dog = w.animals[1];
        // Alone on the right seat, the cat does not move for 4 s and no jump plays.
        Drop(cat, "SeesawRight");
        float y = cat.transform.position.y;
        Engine.Run(4);
        Assert.Equal(y, cat.transform.position.y);
        Assert.Equal(0, Played("AnimalJump"));
        // With the dog on the left seat, one AnimalJump plays and the cat rises above its seat
        // height.
        Drop(dog, "SeesawLeft");
        Engine.Run(4);
        Assert.Equal(1, Played("AnimalJump"));
        Assert.True(cat.transform.position.y > y);
    }

    [Fact]
    public void TheTreadmillThrowsThePetOffOneTapPastTheClickLimit()
    {
        World w = Room("Treadmill");
        AnimalBehaviour cat = w.animals[0];
        ToyTreadmill toy = w.toys[0].GetComponent<ToyTreadmill>();
        Drop(cat, "Treadmill(Clone)");
        // clickLimit taps keep the cat on the treadmill.
        for (int i = 0; i < toy.clickLimit; i++)
        {
            TestGame.Do("tap Treadmill(Clone)");
        }
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.False(cat.enabled);
        // One tap past the limit removes the toy and frees the cat. The cat lands more than 2
        // units left of the treadmill and walks on.
        TestGame.Do("tap Treadmill(Clone)");
        Assert.Equal(ToyState.Removed, toy.state);
        Assert.True(cat.enabled);
        Assert.True(cat.transform.position.x < toy.transform.position.x - 2);
        Assert.Equal(AnimalState.Walking, cat.state);
    }

    [Fact]
    public void PetsSleepInTheBedsSeatsThenWakeAndPayCoins()
    {
        World w = Room("Bed");
        AnimalBehaviour cat = w.animals[0], dog = w.animals[1];
        BedBehaviour bed = w.beds[0].GetComponent<BedBehaviour>();
        Drop(cat, "Bed(Clone)");
        Drop(dog, "Bed(Clone)");
        // Seats fill in drop order. The dog's timer shows 13 to 15 s left.
        Assert.Same(cat, bed.sleepers[0]);
        Assert.Same(dog, bed.sleepers[1]);
        Assert.True(bed.timers[1].gameObject.activeSelf);
        Assert.InRange((bed.timers[1].targetTime - DateTime.Now).TotalSeconds, 13, 15);
        int coins = World.coinsBar.value;

        // The wall clock reaches the cat's time only.
        bed.timers[0].targetTime = DateTime.Now;
        Engine.Step();
        Assert.True(cat.enabled && bed.IsSeatEmpty(0) && !bed.timers[0].gameObject.activeSelf);
        Assert.False(dog.enabled);
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Equal(coins + w.coinsAfterSleep[0], World.coinsBar.value);
    }

    [Fact]
    public void DecorateModeMovesACopyAlongTheRoomAndInDepthAndTheToyKeepsThePlace()
    {
        World w = Room("Trampoline");
        TestGame.Do("click Decorate");
        // Decorate mode hides the game parent and holds one copy under the decorate parent.
        Assert.False(w.gameParent.gameObject.activeSelf);
        Assert.Equal(1, w.decorateParent.childCount);
        // Dragging the copy to (900, 200) moves it past x 3 and into positive z. DecorateDone
        // gives the toy exactly that position.
        TestGame.Do("drag Trampoline(Clone) 900 200");
        Vector3 at = Engine.Find("Trampoline(Clone)").transform.position;
        Assert.True(at.x > 3 && at.z > 0);
        TestGame.Do("click DecorateDone");
        Assert.True(at == w.toys[0].transform.position);
        Engine.Run(1);

        TestGame.EnterRoom(true);
        Vector3 loaded = World.instance.toys[0].transform.position;
        // After the relaunch the loaded toy's x and z match to one decimal place.
        Assert.Equal(at.x, loaded.x, 1);
        Assert.Equal(at.z, loaded.z, 1);
    }
}
