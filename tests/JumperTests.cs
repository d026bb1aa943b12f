/*
 * Plays scene 2's jumper the way a player does, tapping right or left of the pet. It checks hops,
 * coins, collapsing and fake platforms, falls, the win gift and the world shift. Load seeds Random
 * with 3 before the scene so each test starts on the same grid. Dir searches that grid recursively
 * for a side whose platform leads up to the last generated row. Next swaps the landing cell for a
 * chosen prefab, or for nothing, before a hop.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>Scene 2, the Jumper, driven by taps beside the pet as a player does.</summary>
public class JumperTests
{
    static JumperControllerV2 C => JumperControllerV2.instance;

    /// <summary>
    /// gridPlatforms is used as a ring of gridHeight rows, and the double modulo maps any row,
    /// negative too, into 0 to gridHeight - 1. For example, with a gridHeight of 8, row 9 maps to 1
    /// and row -1 maps to 7.
    /// </summary>
    static Transform At(int row, int x) => C.gridPlatforms[(row % C.gridHeight + C.gridHeight) % C.gridHeight][x];

    // A side whose platform leads on up to the last generated row (0: none).
    static int Dir(int row, int x) => new[] { 1, -1 }.FirstOrDefault(d => x + d >= 0 && x + d < C.gridWidth && At(row + 1, x + d) != null
        && (row + 1 >= C.gridIndex - 1 || Dir(row + 1, x + d) != 0));

    /// <summary>
    /// Searches from the pet's current row and column. A result of 0 means neither side leads on.
    /// </summary>
    static int Dir() => Dir(C.animalY, C.animalX);

    /// <summary>
    /// Taps x 1200 for right and x 80 for left, both at y 360. Any d that is not positive, 0
    /// included, counts as left.
    /// </summary>
    static void Tap(int d) => TestGame.Do("tap " + (d > 0 ? 1200 : 80) + " 360");

    /// <summary>
    /// Runs 0.3 seconds after the tap, long enough for the first test's hop to land, so the landing
    /// is settled before asserts.
    /// </summary>
    static void Hop(int d)
    {
        Tap(d);
        Engine.Run(0.3f);
    }

    // Scene 2 with the platforms laid out the same way each time.
    static void Load()
    {
        TestGame.Start();
        // Seeding after Start but before the scene loads fixes the generated layout that Dir and
        // Next rely on.
        Random.InitState(3);
        TestGame.Do("scene 2");
    }

    // Puts kind (or nothing) where the next hop lands; returns that side.
    static int Next(int kind)
    {
        // The pet starts in column 3 on row 0. So the next landing cell is row 1, column 3 + d,
        // and the new platform takes the old one's position before the old one is destroyed.
        int d = Dir();
        Transform old = At(1, 3 + d);
        // kind indexes prefabsPlatform: the tests use 2 for a collapsing platform and 3 for a fake
        // one, and -1 leaves the cell empty.
        C.gridPlatforms[1][3 + d] = kind < 0 ? null : Object.Instantiate(C.prefabsPlatform[kind], old.position, Quaternion.identity).transform;
        Object.Destroy(old.gameObject);
        return d;
    }

    [Fact]
    public void ATapHopsOneColumnThatWayAndOneRowUpAndATapInTheAirWaits()
    {
        Load();
        float camY = C.gameCamera.transform.position.y;
        int d1 = Dir();
        // The first tap adds one generated row at once, taking the count from the starting 7 to 8.
        // The second tap, made while the pet is still in the air, is carried out after that hop.
        Tap(d1);
        Assert.True(C.jumping);
        Assert.Equal(8, C.gridTotalIndex);
        int d2 = Dir();
        Tap(d2);
        Engine.Run(0.3f);
        Assert.Equal(3 + d1 + d2, C.animalX);
        // After two hops the pet is at column 3 + d1 + d2 and y 10, and the score reads 2.
        Assert.Equal(10, C.animal.position.y);
        Assert.Equal("2", C.textScore.text);
        Assert.True(C.gameCamera.transform.position.y > camY + 8);
    }

    [Fact]
    public void ACoinOnTheLandingPlatformGoesToTheSavedCoins()
    {
        Load();
        int d = Dir();
        JumperPlatformV2 p = At(1, 3 + d).GetComponent<JumperPlatformV2>();
        // A coin is placed on the landing platform before the hop. Landing removes it, and both
        // the run's coin count and the saved Coins become 1.
        p.coin = Object.Instantiate(C.prefabCoin);
        Hop(d);
        Assert.True(p.coin == null);
        Assert.Equal(1, C.coinsCollected);
        Assert.Equal(1, SavedData.GetInt("Coins", 0));
    }

    [Fact]
    public void ACollapsingPlatformBreaksUnderAPetThatStays()
    {
        Load();
        Hop(Next(2));
        // Staying two seconds on a collapsing platform makes its broken parts non-kinematic. Half
        // a second later the pet has dropped below y 5.
        Engine.Run(2);
        Assert.All(C.currentPlatform.GetComponent<JumperPlatformV2>().brokenParts, r => Assert.False(r.isKinematic));
        Engine.Run(0.5f);
        Assert.True(C.animal.position.y < 5);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(-1)]
    public void LandingOnAFakePlatformOrOnNothingDropsThePet(int kind)
    {
        Load();
        int d = Next(kind);
        Hop(d);
        Engine.Run(0.5f);
        // After landing, the fake platform's cell is null, just like the empty cell. In both cases
        // the pet falls below y 4.
        Assert.True(At(1, 3 + d) == null);
        Assert.True(C.animal.position.y < 4);
    }

    [Fact]
    public void ReachingTheLevelDistanceTakesTheGiftForTheRoom()
    {
        Load();
        // An empty saved gift list and toy index 2 make the win gift easy to check. The win adds
        // one gift of type 1 with index 2 and moves the toy index to 3.
        SavedData.SetJSON("GiftList", "{\"list\":[]}");
        SavedData.SetInt("ToyGiftIndex", 2);
        // Twelve hops reach the level distance. The win popup shows 12 and MinigameLevel is saved
        // as 1.
        for (int i = 0; i < 12; i++)
        {
            Hop(Dir());
        }
        Engine.Run(1);
        Assert.True(C.winPopUp.gameObject.activeSelf);
        Assert.Equal("12", C.winPopUp.score.text);
        GiftData g = JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList", null)).list.Single();
        Assert.Equal((1, 2), (g.type, g.giftIndex));
        Assert.Equal(3, SavedData.GetInt("ToyGiftIndex", 0));
        Assert.Equal(1, SavedData.GetInt("MinigameLevel", 0));
    }

    [Theory]
    [InlineData("Back", 1)]
    [InlineData("Retry", 2)]
    public void AfterAFallThePopupShowsTheScoreThenLeavesAfterTheForcedAd(string button, int scene)
    {
        Load();
        // Hopping onto nothing ends the run after one hop with score 1, and best 1 is saved as
        // JumperHighscoreV2.
        Hop(Next(-1));
        Engine.Run(1);
        Assert.Equal("1 Best: 1 " + C.coinsCollected, C.losePopUp.score.text + " " + C.losePopUp.highscore.text + " " + C.losePopUp.coinsCollected.text);
        Assert.Equal(1, SavedData.GetInt("JumperHighscoreV2", 0));
        // Logged collects the output of both commands, and it must report the forced ad exactly
        // once.
        string log = TestGame.Logged("click " + button, "run 0.5");
        Assert.Single(log.Split('\n'), l => l.Trim() == "Ad forced");
        Assert.Equal(2, AdServices.state);
        Assert.Equal(scene, Engine.Scene);
        // After Retry a new jumper is back at its seven starting rows. After Back there must be no
        // jumper in that state.
        Assert.Equal(scene == 2, C != null && C.gridTotalIndex == 7);
    }

    [Fact]
    public void ClimbingPastTheRepositionDistanceShiftsTheWorldDown()
    {
        Load();
        // The sky's top colour and the hidden first child of Background3 are read before the
        // climb.
        Color sky = C.matSky.GetColor("_TopColor");
        Assert.False(Engine.Find("Background3").transform.GetChild(0).gameObject.activeSelf);
        for (int i = 0; i < 11; i++)
        {
            Hop(Dir());
        }
        // Eleven hops pass the reposition distance once, so chunkIndex becomes 1. The pet and the
        // platform under it are moved back down to y 5 and the camera follows below 50.
        Assert.Equal(1, C.chunkIndex);
        Assert.Equal(5, C.animal.position.y, 3);
        Assert.Equal(5, At(C.animalY, C.animalX).position.y, 3);
        Assert.True(C.gameCamera.transform.position.y < 50);
        Assert.True(Engine.Find("Background3").transform.GetChild(0).gameObject.activeSelf);
        Assert.NotEqual(sky, C.matSky.GetColor("_TopColor"));
    }
}
