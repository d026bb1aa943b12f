/*
 * Calls World.ExtendRoomWidth and MatchingScheme.TryMatch directly on components built by hand,
 * outside a loaded scene. Room adds World to an inactive holder and gives it only its two wall
 * transforms, so the width tests see just the widths, the walls and the saved keys.
 */
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>First-commit rules on the stand-in alone: the room's walls and the pairing recipes.</summary>
public class BuildTests
{
    static World Room()
    {
        TestGame.Start();
        GameObject holder = new GameObject("Holder");
        // The holder is deactivated before World is added. This way the room is exercised through
        // the two wall transforms set below and nothing else.
        holder.SetActive(false);
        World w = holder.AddComponent<World>();
        w.leftWall = new GameObject("LeftWall").transform;
        w.rightWall = new GameObject("RightWall").transform;
        return w;
    }

    [Fact]
    public void ExtendRoomWidthWidensOnlyTheSideXComesNear()
    {
        World w = Room();
        // x = -10 lies near the left side, so only the left width grows, to 13, and only
        // RoomWidthLeft is saved. The left wall sits one unit inside, at -12, and the right side
        // keeps 8.5 and writes no key.
        w.ExtendRoomWidth(-10);
        Assert.Equal(13, w.roomWidthLeft);
        Assert.Equal(8.5f, w.roomWidthRight);
        Assert.Equal(-12, w.leftWall.localPosition.x);
        Assert.Equal("13", SavedData.GetString("RoomWidthLeft", null));
        Assert.Null(SavedData.GetString("RoomWidthRight", null));

        // x = 7 comes near the right side and takes its width from 8.5 to 10. The right wall goes
        // one unit inside, to 9, and the left side stays at 13.
        w.ExtendRoomWidth(7);
        Assert.Equal(10, w.roomWidthRight);
        Assert.Equal(9, w.rightWall.localPosition.x);
        Assert.Equal(13, w.roomWidthLeft);

        // Well inside both walls nothing moves.
        w.ExtendRoomWidth(0);
        Assert.Equal(13, w.roomWidthLeft);
        Assert.Equal(10, w.roomWidthRight);
    }

    [Fact]
    public void TryMatchFindsARecipeInEitherOrder()
    {
        TestGame.Start();
        MatchingScheme m = new GameObject("Scheme").AddComponent<MatchingScheme>();
        m.combinations = new[]
        {
            new AnimalCombination { resultType = AnimalTypes.bunny, type1 = AnimalTypes.cat, type2 = AnimalTypes.dog },
            new AnimalCombination { resultType = AnimalTypes.fox, type1 = AnimalTypes.dog, type2 = AnimalTypes.bunny },
        };
        m.combineArray = m.combinations;
        // Cat with dog matches in either order, and bunny with dog matches the second recipe
        // reversed. A pair with no recipe gives AnimalTypes.None.
        Assert.Equal(AnimalTypes.bunny, m.TryMatch(AnimalTypes.cat, AnimalTypes.dog));
        Assert.Equal(AnimalTypes.bunny, m.TryMatch(AnimalTypes.dog, AnimalTypes.cat));
        Assert.Equal(AnimalTypes.fox, m.TryMatch(AnimalTypes.bunny, AnimalTypes.dog));
        Assert.Equal(AnimalTypes.None, m.TryMatch(AnimalTypes.cat, AnimalTypes.owl));
    }
}
