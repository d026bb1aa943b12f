/*
 * Drives scene 3's coloring game: picture locks and the ad that lifts them, painting with the
 * palette, bucket and brush, and clearing. It also covers saving a finished picture, which the
 * room then hangs. Locks are read from pictureLocks and the saved PictureLocks keys, and paint
 * from each ColoringPart's pixels and the stamp clones the brush leaves. The ad flow is read from
 * AdServices.state, which these tests see at 0 before an ad and at 2 after one.
 */
using System.IO;
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>Scene 3: picture locks, painting with palette, bucket and brush, saving on Done.</summary>
public class ColoringTests
{
    /// <summary>
    /// Finds the part by object name. Its rt.pixels hold the painted colours that the asserts read.
    /// </summary>
    static ColoringPart Part(string name) => Commands.Find(name).GetComponent<ColoringPart>();

    static void OpensWithoutAd(int i)
    {
        TestGame.Do("click Picture" + i);
        Assert.Equal(0, AdServices.state);
        Assert.True(ColoringController.instance.pictures[i].activeSelf);
    }

    [Fact]
    public void LockedPictureOpensAfterTheAdAndStaysOpenAfterARestart()
    {
        TestGame.EnterGame(3);
        ColoringController c = ColoringController.instance;
        // A fresh save locks the last two of the four pictures.
        Assert.Equal(new[] { false, false, true, true }, c.pictureLocks);
        TestGame.Do("click Picture2");
        // Picture 2 opens only through an ad. Afterwards the lock child at index 2 of its button
        // hides and PictureLocks2 is saved as 0.
        Assert.Equal(2, AdServices.state);
        Assert.True(c.pictures[2].activeSelf);
        Assert.False(c.pictureButtons[2].transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(0, SavedData.GetInt("PictureLocks2", 1));

        // Reentering on the same save keeps picture 2 unlocked, while picture 3 still shows its
        // lock.
        TestGame.EnterGame(3, true);
        c = ColoringController.instance;
        Assert.Equal(new[] { false, false, false, true }, c.pictureLocks);
        Assert.False(c.pictureButtons[2].transform.GetChild(2).gameObject.activeSelf);
        Assert.True(c.pictureButtons[3].transform.GetChild(2).gameObject.activeSelf);
        // A free picture opens with no ad.
        OpensWithoutAd(0);
    }

    [Fact]
    public void UnlockAllOpensEveryPictureWithoutAnAd()
    {
        TestGame.EnterGame(3);
        // As the room leaves World after a paid unlock-all.
        World.instance.unlockAll = true;
        // Reloading scene 3 with World.unlockAll set leaves no picture locked.
        TestGame.Do("scene 3");
        Assert.DoesNotContain(true, ColoringController.instance.pictureLocks);
        OpensWithoutAd(3);
    }

    [Fact]
    public void PaletteBucketBrushAndClearPaintTheParts()
    {
        TestGame.EnterGame(3);
        ColoringController c = ColoringController.instance;
        TestGame.Do("click Picture0");
        // A picture opens with the first palette colour.
        Assert.Equal(c.colorsList[0], c.drawColor);
        TestGame.Do("click Color2");
        TestGame.Do("click Bucket");
        // The bucket fills every pixel of the tapped part with the chosen colour. Other parts keep
        // the default colour.
        TestGame.Do("tap Part0");
        Assert.All(Part("Part0").rt.pixels, p => Assert.Equal(c.colorsList[2], p));
        Assert.Equal(default, Part("Part1").rt.pixels[0]);

        // A brush stroke stamps a circle at each point and a rect joining the two.
        TestGame.Do("click Brush");
        // Two frames with the mouse held, first over Part1 and then over Part3, make one stroke
        // from a to b.
        Vector3 a = Commands.ScreenPoint(Part("Part1").transform.position), b = Commands.ScreenPoint(Part("Part3").transform.position);
        Input.SetMouse(a, true);
        Engine.Step();
        Input.SetMouse(b, true);
        Engine.Step();
        var stamps = Engine.Objects().Where(o => o.name.EndsWith("(Clone)")).ToList();
        // The names are sorted, so the check holds whatever order the two circles and the rect
        // were made in.
        Assert.Equal(new[] { "DrawCircle(Clone)", "DrawCircle(Clone)", "DrawRect(Clone)" }, stamps.Select(o => o.name).OrderBy(n => n));
        Assert.All(stamps, o => Assert.Equal(c.colorsList[2], o.GetComponent<SpriteRenderer>().color));
        // The last stamp in the object list is scaled in x to 0.32 * 100 / 128 = 0.25, checked to
        // three decimals.
        Assert.Equal(0.32f * 100 / 128, stamps.Last().transform.localScale.x, 3);
        // Releasing the mouse and running 0.2 seconds leaves no clone stamps.
        Input.SetMouse(b, false);
        Engine.Run(0.2f);
        Assert.DoesNotContain(Engine.Objects(), o => o.name.EndsWith("(Clone)"));

        // Clear turns every pixel of all four parts white.
        TestGame.Do("click Clear");
        foreach (string name in new[] { "Part0", "Part1", "Part2", "Part3" })
        {
            Assert.All(Part(name).rt.pixels, p => Assert.Equal(Color.white, p));
        }
    }

    [Fact]
    public void DoneSavesThePictureAndGoesBackToTheRoomAfterTheForcedAd()
    {
        TestGame.EnterGame(3);
        TestGame.Do("click Picture1");
        TestGame.Do("click Done");
        // Done writes Picture1.png under the data path. The file must decode and be 64 pixels
        // wide.
        string file = Path.Combine(TestGame.DataPath, "Picture1.png");
        Texture2D png = new Texture2D(2, 2);
        Assert.True(png.LoadImage(File.ReadAllBytes(file)));
        Assert.Equal(64, png.width);
        // World.newPainting holds the picture's index. The scene stays 3 until the forced ad half
        // a second later, after which the room scene 1 loads.
        Assert.Equal(1, World.newPainting);
        Assert.Equal(3, Engine.Scene);
        Assert.Equal(0, AdServices.state);
        TestGame.Do("run 0.5");
        Assert.Equal(2, AdServices.state);
        Assert.Equal(1, Engine.Scene);

        // The room hangs it: the painting loads the file, the room widens to it, the camera goes there.
        World w = World.instance;
        // The hung painting shows the saved 64-wide image, and the room's right width reaches 18.
        // The camera's x is 18 minus 4.5 * 1280 / 720 = 8, which gives 10.
        Assert.Equal(64, w.paintings[1].GetComponent<Painting>().rend.material.mainTexture.width);
        Assert.Equal(18, w.roomWidthRight);
        Assert.Equal(18 - 4.5f * 1280 / 720, w.gameCamera.transform.position.x, 3);
    }
}
