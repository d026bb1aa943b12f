/*
 * Tests the room scene from its menu: entering with Play, and what a relaunch on the same data
 * folder brings back. Coins, room width, the egg's hatch time, sound settings, tap and drag input,
 * and analytics are read from World, CoinsBar and SavedData. Tests also read the
 * AudioSource.played and GoogleAnalytics.events lists, which TestGame clears on each launch.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>The room scene's start: menu, entering, saves, coins, sound settings, touch, analytics.</summary>
public class RoomTests
{
    [Fact]
    public void PlayFadesIntoTheRoomWithTheStarterCatEgg()
    {
        TestGame.Start(1);
        World w = World.instance;
        // The Play button's scale changes within 0.2 s. On a first launch the ad panel stays
        // hidden.
        float scale = w.transformPlayButton.localScale.x;
        Engine.Run(0.2f);
        Assert.NotEqual(scale, w.transformPlayButton.localScale.x);
        Assert.False(w.panelAd.panel.activeSelf);

        TestGame.Do("click Play");
        // Half a second after Play the game is entered, the menu has swapped for the game UI, and
        // the fade is fully clear.
        Engine.Run(0.5f);
        Assert.True(World.inGame);
        Assert.False(w.uiMenu.activeSelf);
        Assert.True(w.uiGame.activeSelf);
        Assert.True(w.imgFade.color.a <= 0);
        AnimalBabyBehaviour egg = Assert.Single(w.babyAnimals);
        Assert.Equal(AnimalTypes.cat, egg.animalData.type);
        Assert.Equal(AnimalLifeTypes.Egg, egg.animalData.lifeType);
    }

    [Fact]
    public void QuitAndRelaunchBringBackCoinsWidthsAndTheEgg()
    {
        World w = TestGame.EnterRoom();
        World.coinsBar.AddCoins(40, Vector3.zero);
        // ExtendRoomWidth(-16) changes the left side. After the relaunch this must read as a left
        // width of 19 and a wall at x -18.
        w.ExtendRoomWidth(-16);
        // The default DateTime text has no fractions of a second, so the hatch time is compared to
        // the second.
        string hatch = w.babyAnimals[0].timer.targetTime.ToString();

        TestGame.Relaunch(1);
        w = World.instance;
        // Unlike a first launch, a relaunch shows the ad panel at the menu.
        Assert.True(w.panelAd.panel.activeSelf);
        TestGame.Do("click Play");
        Assert.Equal("40", World.coinsBar.text.text);
        Assert.Equal(19, w.roomWidthLeft);
        Assert.Equal(-18, w.leftWall.localPosition.x);
        AnimalBabyBehaviour egg = Assert.Single(w.babyAnimals);
        Assert.Equal(AnimalLifeTypes.Egg, egg.animalData.lifeType);
        Assert.Equal(hatch, egg.timer.targetTime.ToString());
    }

    [Fact]
    public void CoinsAreShownAndSavedOnEachChange()
    {
        TestGame.EnterRoom();
        CoinsBar bar = World.coinsBar;
        bar.AddCoins(25, Vector3.zero);
        Assert.Equal("25", bar.text.text);
        // 25 - 10 = 15 is saved under "Coins" straight away, with no quit needed.
        bar.RemoveCoins(10);
        Assert.Equal("15", bar.text.text);
        Assert.Equal(15, SavedData.GetInt("Coins", 0));
    }

    [Fact]
    public void SoundTogglesSetTheMixerAndKeepAcrossLaunches()
    {
        TestGame.Start(1);
        TestGame.Do("toggle Music off");
        TestGame.Do("toggle SFX off");
        // Both toggles turned off survive the relaunch and hold their mixer groups at -80. Music
        // on sets MusicVolume back to 0.
        TestGame.Relaunch(1);
        World w = World.instance;
        Assert.False(w.toggleMusic.isOn);
        Assert.Equal(-80, w.mixer.values["MusicVolume"]);
        Assert.Equal(-80, w.mixer.values["SFXVolume"]);
        TestGame.Do("toggle Music on");
        Assert.Equal(0, w.mixer.values["MusicVolume"]);

        // A positional sound at the view's right edge is panned full right.
        SoundController.instance.PlaySound(Sounds.BoxOpen, 1, true, w.gameCamera.transform.position.x + 20);
        Assert.Contains(SoundController.instance.sources, s => s.clip != null && s.clip.name == "BoxOpen" && s.panStereo == 1);
    }

    [Fact]
    public void TapReachesTheEggAndFloorDragsPanTheCameraInsideTheRoom()
    {
        TestGame.Start(1);
        World w = World.instance;
        // Sets the first hatch timer to 0 before Play.
        w.timersEggHatch[0] = 0;
        TestGame.Do("click Play");
        TestGame.Do("tap Baby(Clone)");
        // One tap on the egg counts once in tapToHatchCounter0 and plays EggCrack.
        Assert.Equal(1, SavedData.GetInt("tapToHatchCounter0", 0));
        Assert.Equal("EggCrack", AudioSource.played.Last());

        // A 100 px drag to the left brings the camera to x 1.25, checked to 3 decimals. A 1200 px
        // drag stops it at roomWidthRight - 8.
        TestGame.Do("drag 1000 400 900 400");
        Assert.Equal(1.25f, w.gameCamera.transform.position.x, 3);
        TestGame.Do("drag 1200 400 0 400");
        Assert.Equal(w.roomWidthRight - 8, w.gameCamera.transform.position.x, 3);
    }

    [Fact]
    public void FirstTimeEventsGoOnceAndPlayTimeEveryFiveMinutes()
    {
        TestGame.EnterRoom();
        // Back and Play again must not send the first-play event a second time.
        TestGame.Do("click Back");
        TestGame.Do("click Play");
        Assert.Single(GoogleAnalytics.events, e => e == "event First Time / Clicked Play");
        // 600 s of play give the 5-minute and 10-minute events once each.
        Engine.Run(600);
        Assert.Single(GoogleAnalytics.events, e => e == "event Played for 5 minutes");
        Assert.Single(GoogleAnalytics.events, e => e == "event Played for 10 minutes");
    }
}
