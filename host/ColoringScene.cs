/*
 * Builds the coloring scene and adds its part of the state report. Build gives a
 * ColoringController three cameras, a save component, brush prefabs, six colours and per-picture
 * lock flags. It also creates four hidden pictures, each holding an outline, a full-size canvas
 * part and four quarter-size parts with 2D colliders, plus the selection and painting UI. Part
 * gives each ColoringPart a texture and a render texture of one size. ColourName turns a colour
 * back into a word by its index in the palette. ColoringState uses it to report the picture, tool,
 * locks and each part's colour.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Scene 3: four pictures of four parts each, their selection buttons (the last two locked), the
/// palette, brush and bucket, Clear and Done, the game, draw and save cameras and the fade.
/// </summary>
public static class ColoringScene
{
    // Picture size in pixels; parts are a quarter of it (100 pixels per unit, as the game frames them).
    const int Size = 64;
    /// <summary>
    /// These names line up by index with colorsList, so both lists must change together.
    /// </summary>
    static readonly string[] colourNames = { "red", "yellow", "green", "blue", "purple", "black" };

    public static void Build()
    {
        B.Sound();
        Transform prefabs = B.Prefabs();
        ColoringController c = B.Add<ColoringController>("ColoringController");
        c.gameCamera = B.Camera("GameCamera", 0.4f, 0, 0, -10, true);
        // The orthographic size is half the view height, so 64/400 = 0.16 shows 0.32 units, which
        // is 32 pixels, exactly one part.
        c.drawCamera = B.Camera("DrawCamera", Size / 400f, 0, 0, -10, false);
        // 64/200 = 0.32 shows 0.64 units, the whole 64-pixel picture, into a 64×64 target.
        c.saveCamera = B.Camera("SaveCamera", Size / 200f, 0, 0, -10, false);
        c.saveCamera.targetTexture = new RenderTexture(Size, Size, 24);
        c.save = c.saveCamera.gameObject.AddComponent<ColoringSave>();
        c.save.cam = c.saveCamera;
        c.prefabDrawCircle = B.Add<SpriteRenderer>("DrawCircle", prefabs).gameObject;
        c.prefabDrawRect = B.Add<SpriteRenderer>("DrawRect", prefabs).gameObject;
        c.drawSize = 16;
        c.colorsList = new[] { new Color(1, 0, 0, 1), new Color(1, 1, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(0.5f, 0, 0.5f, 1), new Color(0, 0, 0, 1) };
        // Pictures 2 and 3 are locked. The same flags switch their Lock images on and feed the
        // state report.
        c.pictureLocks = new[] { false, false, true, true };
        c.pictureCamSizes = new[] { 0.4f, 0.4f, 0.4f, 0.4f };
        c.pictures = new GameObject[4];
        c.pictureCanvases = new GameObject[4];
        c.pictureButtons = new Button[4];

        Canvas canvas = B.Canvas();
        c.uiSelection = B.Obj("Selection", canvas.transform);
        c.uiGame = B.Obj("Painting", canvas.transform);
        c.uiGame.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            // Children: outline, the whole canvas (its texture sizes the saved image), the parts.
            GameObject p = c.pictures[i] = B.Obj("Drawing" + i);
            p.SetActive(false);
            B.Add<SpriteRenderer>("Outline", p.transform);
            // The child order is Outline 0, Canvas 1, Parts 2. ColoringState finds the parts
            // through GetChild(2), so this order must hold.
            c.pictureCanvases[i] = Part("Canvas", p.transform, 0, 0, Size).gameObject;
            Transform parts = B.Obj("Parts", p.transform).transform;
            for (int j = 0; j < 4; j++)
            {
                // j % 2 picks the column and the integer j / 2 picks the row, each offset by ±0.16
                // units. For example, j 0 gives (-0.16, 0.16), the top left, and j 3 gives (0.16,
                // -0.16), the bottom right.
                ColoringPart part = Part("Part" + j, parts, (j % 2 - 0.5f) * Size / 200f, (0.5f - j / 2) * Size / 200f, Size / 2);
                // Each collider is 0.32 units square, covering exactly its quarter.
                part.gameObject.AddComponent<BoxCollider2D>().size = Vector2.one * (Size / 200f);
            }
            Button b = c.pictureButtons[i] = B.Button("Picture" + i, c.uiSelection.transform);
            B.Image("Thumb", b.transform);
            B.Image("Frame", b.transform);
            B.Image("Lock", b.transform).gameObject.SetActive(c.pictureLocks[i]);
        }
        B.Button("Back", c.uiSelection.transform, c.Back);

        Transform ui = c.uiGame.transform;
        c.colors = B.Obj("Colors", ui).transform;
        c.paletteMark = B.Image("PaletteMark", ui).transform;
        Button swatch = B.Button("Color", prefabs);
        // The swatch prefab's click runs its own ColoringPalette.Select.
        swatch.onClick.AddListener(swatch.gameObject.AddComponent<ColoringPalette>().Select);
        c.prefabColor = swatch.gameObject;
        c.btnBrush = B.Button("Brush", ui, c.Brush);
        c.btnBucket = B.Button("Bucket", ui, c.Bucket);
        c.brushMark = B.Image("BrushMark", c.btnBrush.transform).gameObject;
        c.bucketMark = B.Image("BucketMark", c.btnBucket.transform).gameObject;
        c.goBrush = B.Image("BrushCursor", ui).gameObject;
        c.goBucket = B.Image("BucketCursor", ui).gameObject;
        B.Button("Clear", ui, c.Clear);
        B.Button("Done", ui, c.Done);
        c.btnSave = B.Image("Save", ui).gameObject;
        // The fade is created last, so it is the canvas's last child and draws over everything
        // else.
        c.imgFade = B.Image("Fade", canvas.transform);
    }

    static ColoringPart Part(string name, Transform parent, float x, float y, int size)
    {
        ColoringPart p = B.Add<ColoringPart>(name, parent, x, y);
        p.texture = new Texture2D(size, size);
        // The render texture matches the texture's size, with a 24-bit depth buffer.
        p.rt = new RenderTexture(size, size, 24);
        return p;
    }

    public static string ColourName(ColoringController c, Color col)
    {
        // The colour must match a palette entry exactly. For example, (1,0,0,1) gives index 0,
        // which is "red". White is named, and any other unmatched colour reads as "blank".
        int i = Array.IndexOf(c.colorsList, col);
        return i >= 0 ? colourNames[i] : col.Equals(Color.white) ? "white" : "blank";
    }
}

public static partial class Commands
{
    static partial void ColoringState(StringBuilder s)
    {
        // A value above -1 is the index of a picture waiting to be hung.
        if (World.newPainting > -1)
        {
            s.AppendLine("painting to hang: Picture" + World.newPainting);
        }
        ColoringController c = ColoringController.instance;
        if (c == null)
        {
            return;
        }
        s.Append(c.uiGame.activeSelf ? "painting Picture" + c.pictureIndex : "choosing a picture");
        s.AppendLine(", colour " + ColoringScene.ColourName(c, c.drawColor) + ", tool " + (c.isBucket ? "bucket" : "brush"));
        s.Append("pictures:");
        for (int i = 0; i < c.pictureLocks.Length; i++)
        {
            s.Append(" Picture" + i + (c.pictureLocks[i] ? " locked" : " open"));
        }
        s.AppendLine();
        if (!c.uiGame.activeSelf)
        {
            return;
        }
        s.Append("parts:");
        // Parts is child 2 of the picture, as built above.
        foreach (ColoringPart p in c.pictures[c.pictureIndex].transform.GetChild(2).GetComponentsInChildren<ColoringPart>())
        {
            // The first pixel stands for the whole part. The draw target is the part the draw
            // camera currently renders into.
            s.Append(" " + p.name + " " + ColoringScene.ColourName(c, p.rt.pixels[0]) + (p.rt == c.drawCamera.targetTexture ? " (draw target)" : ""));
        }
        // The field is private and read by reflection, so renaming it makes GetField return null
        // and this line throws.
        Vector2 v = (Vector2)typeof(ColoringController).GetField("lastDrawPos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
        s.AppendLine(FormattableString.Invariant($"; last brush stamp at ({v.x:0.00}, {v.y:0.00})"));
    }
}
