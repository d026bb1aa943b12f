/*
 * Tests adult pets in the room. Pets writes each pet's life stage and position into SavedData,
 * then relaunches on the same data folder, so the room builds the pets from the save. Each test
 * then steps the engine frame by frame and checks positions, states and the Spine animation
 * playing. Taps and drags go through TestGame.Do, either by screen coordinates or by object name.
 */
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>Adult pets in the room: walking, talking, eating, drag and drop, the ball.</summary>
public class PetsTests
{
    // The room after a restart on a save holding these adults.
    static World Pets(params AnimalTypes[] kinds)
    {
        // A first launch in a new data folder. The saves written next go into this folder before
        // the relaunch reads them.
        TestGame.EnterRoom();
        for (int i = 0; i < kinds.Length; i++)
        {
            // The kind's name holds its life stage, and "<kind>Number" holds its place in the
            // arguments. So Pets(cat, dog) writes catNumber 0 and dogNumber 1, and the talking
            // test reads w.animals[0] as the cat and w.animals[1] as the dog.
            SavedData.SetInt(kinds[i].ToString(), (int)AnimalLifeTypes.Adult);
            SavedData.SetInt(kinds[i] + "Number", i);
        }
        // Relaunches on the same folder, so the room is rebuilt from the entries just saved.
        TestGame.EnterRoom(true);
        return World.instance;
    }

    /// <summary>
    /// The name of the animation on track 0 of the pet's skeleton, such as "Idle" or "InTheAir".
    /// </summary>
    static string Moving(AnimalBehaviour pet) => pet.animList.skeleton.AnimationState.GetCurrent(0).Animation.Name;

    [Fact]
    public void ASavedPetComesBackAndWalksFacingWhereItGoesAndStopsAtEachSpot()
    {
        World w = Pets(AnimalTypes.dog);
        // Assert.Single checks that exactly one pet came back and also returns it.
        AnimalBehaviour pet = Assert.Single(w.animals);
        Assert.Equal("dog", pet.animList.skeleton.Skeleton.SkinName);
        int walked = 0, stood = 0;
        // Over 900 frames, any frame where x changed counts as walking. The facing must match the
        // move: localScale.x is 1 when moving right and -1 when moving left. The two thresholds
        // show that the pet both walked and stopped.
        for (int i = 0; i < 900; i++)
        {
            float x = pet.transform.position.x;
            Engine.Step();
            float dx = pet.transform.position.x - x;
            if (dx != 0)
            {
                walked++;
                Assert.Equal(dx > 0 ? 1 : -1, pet.animList.transform.localScale.x);
            }
            stood += Moving(pet) == "Idle" ? 1 : 0;
        }
        Assert.True(walked > 60 && stood > 30);
    }

    [Fact]
    public void PetsThatMeetSideBySideStandAndTalkUntilTheDialogSendsThemOn()
    {
        World w = Pets(AnimalTypes.cat, AnimalTypes.dog);
        AnimalBehaviour cat = w.animals[0], dog = w.animals[1];
        Engine.Run(1);
        // The two pets are one unit apart in x and 0.2 apart in z, so the next step finds them
        // side by side.
        cat.transform.position = new Vector3(0, 0, 1);
        dog.transform.position = new Vector3(1, 0, 1.2f);
        Engine.Step();
        Assert.Equal(AnimalState.Talking, cat.state);
        Vector3 at = dog.transform.position;
        // The loop ends when the dog stops talking or after 1800 frames. Until then the dog must
        // not move, and if it is still talking at the end, the Walking assert fails.
        for (int i = 0; i < 1800 && dog.state == AnimalState.Talking; i++)
        {
            Assert.True(at == dog.transform.position);
            Engine.Step();
        }
        Assert.Equal(AnimalState.Walking, dog.state);
    }

    [Fact]
    public void FoodDraggedOntoAPetMakesItStopAndEatThenWalkOn()
    {
        World w = Pets(AnimalTypes.cat);
        AnimalBehaviour pet = w.animals[0];
        // Drags from screen point (1180, 90) and releases on the pet. The mind bubble then shows
        // the AdultFeed icon.
        TestGame.Do("drag 1180 90 Pet(Clone)");
        Assert.Equal("AdultFeed", pet.mindBubble.iconPlaceholder.sprite.name);
        Vector3 at = pet.transform.position;
        // The pet is still in place after 2 s, but has moved by 5 s.
        Engine.Run(2);
        Assert.True(at == pet.transform.position);
        Engine.Run(3);
        Assert.False(at == pet.transform.position);
    }

    [Fact]
    public void APetLetGoOrLiftedOutOfAPodDropsToTheFloorAndAThrownOneCannotBeTakenTillItLands()
    {
        World w = Pets(AnimalTypes.cat);
        AnimalBehaviour pet = w.animals[0];
        // Right after the release the pet is still high, with y between 3 and 6, and plays
        // InTheAir, so the fall has not ended when Do returns.
        TestGame.Do("drag Pet(Clone) 640 600");
        Assert.InRange(pet.transform.position.y, 3, 6);
        Assert.Equal("InTheAir", Moving(pet));
        // A pet put inside stays exactly at that point through a full second. A single tap then
        // brings it to y 0, walking.
        pet.PutInside(new Vector3(2, 1, 3));
        Engine.Run(1);
        Assert.True(pet.transform.position == new Vector3(2, 1, 3));
        TestGame.Do("tap Pet(Clone)");
        Assert.Equal(0, pet.transform.position.y);
        Assert.Equal(AnimalState.Walking, pet.state);

        // As the treadmill throws it off.
        pet.EnableRagdoll();
        pet.rb.AddForce(new Vector3(-4, 3, 0), ForceMode.VelocityChange);
        pet.SetState(AnimalState.PhysicsTakeOver);
        Vector3 from = pet.transform.position;
        // Tapping where the pet is must not take it while physics drives it. After 0.6 s it has
        // travelled more than 2 units left on the (-4, 3, 0) push and is walking again.
        Commands.Tap(Commands.ScreenPoint(from));
        Assert.Equal(AnimalState.PhysicsTakeOver, pet.state);
        Engine.Run(0.6f);
        Assert.True(pet.transform.position.x < from.x - 2);
        Assert.Equal(AnimalState.Walking, pet.state);
    }

    [Fact]
    public void ATappedBallRollsAndDrawsPetsNearIt()
    {
        World w = Pets(AnimalTypes.cat);
        AnimalBehaviour pet = w.animals[0];
        // Spawns the ball prefab, indexed by ToyType.Ball, at x -2 under the game parent. A frame
        // runs before the test reads w.ball.
        Object.Instantiate(w.prefabsToys[(int)ToyType.Ball], new Vector3(-2, 0, 1), Quaternion.identity, w.gameParent);
        Engine.Step();
        // The pet is at x -5, left of the ball. After the tap the ball must roll past x -4 and end
        // within 0.1 of the pet.
        pet.transform.position = new Vector3(-5, 0, 2);
        TestGame.Do("tap Ball(Clone)");
        Assert.True(w.ball.interestTimer > 0);
        Engine.Run(4);
        Assert.True(w.ball.transform.position.x < -4);
        Assert.True(Vector3.Distance(w.ball.transform.position, pet.transform.position) < 0.1f);
    }
}
