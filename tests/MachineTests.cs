/*
 * Tests the matching machine through the room. Room reenters on a save holding an adult cat and
 * dog, and Paired taps the machine gift and drags each pet into its pod. The tests then follow the
 * machine's result and the MachineButton that starts a pairing. They also cover the egg it makes,
 * a pairing resumed or broken after a restart, and the hint popup's timed cycle.
 */
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>The matching machine: unlocking it, pairing two pets, a pairing across a restart, the hints.</summary>
public class MachineTests
{
    // The room after a restart on a save holding an adult cat and dog, the pets away from the
    // gift's spot.
    static World Room()
    {
        // The first entry creates the save. The keys below then add an adult cat and dog, which
        // the restart loads.
        TestGame.EnterRoom();
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult);
        SavedData.SetInt("dog", (int)AnimalLifeTypes.Adult);
        SavedData.SetInt("dogNumber", 1);
        SavedData.SetInt("AnimalId", 2);
        TestGame.EnterRoom(true);
        World w = World.instance;
        w.animals[0].transform.position = new Vector3(-4, 0, 0);
        w.animals[1].transform.position = new Vector3(4, 0, 0);
        return w;
    }

    // The machine from its gift, then each pet, picked up where no other thing is, dropped in a pod.
    static Machine Paired()
    {
        World w = World.instance;
        TestGame.Do("tap Gift(Clone)");
        for (int i = 0; i < 2; i++)
        {
            // #i picks the i-th Pet clone. pod1_snap and pod2_snap are the drop targets of the two
            // pods.
            w.animals[i].transform.position = new Vector3(-4, 0, 0);
            TestGame.Do("drag Pet(Clone)#" + i + " pod" + (i + 1) + "_snap");
        }
        return w.machine;
    }

    [Fact]
    public void TwoAdultsAndAMissingSpeciesGiveTheMachineGiftThatPlacesAndSavesIt()
    {
        World w = Room();
        // Assert.Single also checks that the machine is the only gift waiting.
        Assert.Equal((byte)GiftboxType.MatchingMachine, Assert.Single(w.listGifts.list).type);
        TestGame.Do("tap Gift(Clone)");
        Assert.NotNull(w.machine);
        // After a restart the placed machine loads from the save and the gift is not offered
        // again.
        TestGame.EnterRoom(true);
        Assert.NotNull(World.instance.machine);
        Assert.Empty(World.instance.listGifts.list);
    }

    [Fact]
    public void ACorrectPairingMakesAnEggOfTheNewSpeciesOnlyThroughTheButtonAndThenItIsWrong()
    {
        World w = Room();
        // Zeroing hatch timer 2 lets the machine's egg be cracked by the three taps below, which
        // turn it into a newborn.
        w.timersEggHatch[2] = 0;
        Machine m = Paired();
        Assert.Equal(MachineResults.Correct, m.result);
        // Tapping the machine body does not start it, and only the button does.
        TestGame.Do("tap MachineBody");
        Assert.False(m.working);
        TestGame.Do("click MachineButton");
        Assert.True(m.working);
        // 1.2 seconds finish the pairing: both pets walk again and a single bunny egg appears.
        Engine.Run(1.2f);
        Assert.False(m.working);
        Assert.All(w.animals, a => Assert.Equal(AnimalState.Walking, a.state));
        AnimalBabyBehaviour egg = Assert.Single(w.babyAnimals);
        Assert.Equal(AnimalTypes.bunny, egg.animalData.type);
        for (int i = 0; i < 3; i++)
        {
            TestGame.Do("tap Baby(Clone)");
        }
        Assert.Equal(AnimalLifeTypes.Newborn, egg.animalData.lifeType);

        // Pairing the same cat and dog after the bunny egg now gives Wrong.
        Paired();
        Assert.Equal(MachineResults.Wrong, m.result);
    }

    [Fact]
    public void APairingInProgressGoesOnAfterARestart()
    {
        Room();
        Paired();
        TestGame.Do("click MachineButton");
        // A restart in the middle of a pairing resumes it with both pets still in their pods. It
        // finishes within two seconds, makes the bunny egg and saves MatchingMachineActive as 0.
        TestGame.EnterRoom(true);
        World w = World.instance;
        Assert.True(w.machine.working);
        Assert.All(w.animals, a => Assert.Equal(AnimalState.InPod, a.state));
        Engine.Run(2);
        Assert.Equal(AnimalTypes.bunny, Assert.Single(w.babyAnimals).animalData.type);
        Assert.Equal(0, SavedData.GetInt("MatchingMachineActive", 1));
    }

    /// <summary>
    /// Joins the hint's state, popup type and three sprite names into one line such as "Active Hint
    /// cat + dog = bunny".
    /// </summary>
    static string Hint(PopupMatchingHint h) => h.state + " " + h.popupType + " " + h.hintObject.animal1.sprite.name
        + " + " + h.hintObject.animal2.sprite.name + " = " + h.hintObject.result.sprite.name;

    [Fact]
    public void HintsShowFullOrOptionalHideAndCoolDownAndTheSchemeDimsUnownedSpecies()
    {
        Room();
        PopupMatchingHint h = Paired().matchingHint;
        Assert.Equal("Active Hint cat + dog = bunny", Hint(h));
        TestGame.Do("click SchemeButton");
        DisplayMatchingSchemeListItem row = World.instance.machineSchemePopup.items[0];
        // In the scheme's first row the owned cat and dog are fully opaque, while the unowned
        // bunny result has alpha 0.5.
        Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { row.spineObject1.color.a, row.spineObject2.color.a, row.spineResult.color.a });

        // After the pairing starts, nine seconds bring the hint to CoolDown. Three more show an
        // optional hint for the dog and fox-egg recipe, and ten more make it inactive.
        TestGame.Do("click MachineButton");
        Engine.Run(9);
        Assert.Equal(PopupState.CoolDown, h.state);
        Engine.Run(3);
        Assert.Equal("Active OptionalHint dog + fox egg = owl", Hint(h));
        Engine.Run(10);
        Assert.Equal(PopupState.Inactive, h.state);
    }

    [Fact]
    public void APetTakenOutOfItsPodDuringAPairingAfterARestartFreesTheMachine()
    {
        Room();
        Paired();
        TestGame.Do("click MachineButton");
        TestGame.EnterRoom(true);
        World w = World.instance;
        // Dragging a pet out of its pod after the restart stops the machine and saves the active
        // flag as 0. Putting the pet back and pressing the button still makes the bunny egg.
        TestGame.Do("drag Pet(Clone)#0 200 300");
        Assert.False(w.machine.working);
        Assert.Equal(0, SavedData.GetInt("MatchingMachineActive", 1));
        w.animals[0].transform.position = new Vector3(-4, 0, 0);
        TestGame.Do("drag Pet(Clone)#0 pod1_snap");
        TestGame.Do("click MachineButton");
        Engine.Run(2);
        Assert.Equal(AnimalTypes.bunny, Assert.Single(w.babyAnimals).animalData.type);
    }
}
