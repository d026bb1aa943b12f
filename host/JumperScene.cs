/*
 * Builds the Jumper scene through the Build helpers and wires every part into one
 * JumperControllerV2: camera, sky, four background chunks, the pet skeleton and its clips, four
 * platform prefabs with coin, gift and checkpoint prefabs, and a UI with two result popups.
 * Commands.JumperState then reads that controller back, two private flags included by reflection,
 * and prints a text snapshot of the run: score, level, the pet's cell, the rows generated above
 * it, sky colour, shown backgrounds, open popups and a pending exit. The snapshot prints nothing
 * unless scene 2 is loaded and the controller instance exists.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using CalneNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = global::Build;

/// <summary>Scene 2: the Jumper mini-game (hop up the platforms to the level's gift).</summary>
public static class JumperScene
{
    public static void Build()
    {
        Transform prefabs = B.Prefabs();
        Camera cam = B.Camera("Main Camera", 10, 0, 4, -6, true);
        JumperControllerV2 c = B.Add<JumperControllerV2>("JumperController");
        c.gameCamera = cam;
        c.smoothTime = 0.25f;
        // A hop lasts a little over a second, so a tap typed right after another comes mid-air.
        c.jumpSpeed = 0.9f;
        c.jumpHeight = 2;
        // The start fills gridHeight - 4 rows, so the score (rows - 7) starts at 0; a shift of
        // gridHeight rows keeps the ring's row lookups on the same slots.
        c.gridHeight = 10;
        // Row y sits at height y × 5; JumperState relies on this when it checks a ring slot's
        // platform against its row.
        c.platformSpacing = 5;
        // Equals gridHeight × platformSpacing (10 × 5 = 50), so one shift moves the world exactly
        // one full ring of rows down.
        c.repositionDistance = 50;
        // One distance per level that has a checkpoint (levels below World.toyCount - 2).
        c.levelDistances = new[] { 12, 15, 18, 22, 26, 30, 35, 40, 45, 50, 60, 70, 80, 100 };

        // JumperState reads this material's "_TopColor" to report the sky.
        c.matSky = new Material();
        // Three opaque keys running from light blue at time 0, through deep blue at 0.5, to near
        // black at 1.
        c.skyGradient = new Gradient { colorKeys = new[] { Key(0.5f, 0.8f, 1, 0), Key(0.1f, 0.2f, 0.6f, 0.5f), Key(0, 0, 0.1f, 1) } };
        c.skyGradientMultiplier = 0.002f;
        // A child of the camera 40 units ahead of it, so the sky follows the camera.
        MeshRenderer sky = B.Add<MeshRenderer>("Sky", cam.transform, 0, 0, 40);
        sky.sharedMaterial = c.matSky;
        c.transformSky = sky.transform;
        // Chunks are numbered 0 to 3; JumperState lists a chunk as shown when its first child,
        // Hills, is active.
        for (int i = 0; i < 4; i++)
        {
            BackgroundChunk chunk = B.Add<BackgroundChunk>("Background" + i);
            chunk.chunkIndex = i;
            chunk.layers = new[] { new BackgroundLayer { distance = 0.5f }, new BackgroundLayer { distance = 0.8f, distanceFromCam = 20 } };
            // Hidden until the chunk comes near the pet.
            B.Obj("Hills", chunk.transform).SetActive(false);
            B.Obj("Clouds", chunk.transform).SetActive(false);
        }

        // JumperState prints the name of whichever of these three animations is current on track
        // 0.
        SkeletonAnimation pet = B.Skeleton("Pet", null, B.SkeletonData(B.Anim("Squat", 0.3f), B.Anim("Idle"), B.Anim("InTheAir", 0.5f)));
        c.animal = pet.transform;
        c.skelAnim = pet;
        c.clipJump = B.Clip("Jump", 0.3f);
        c.clipGift = B.Clip("Gift");

        // Kinds in the order they unlock; the last one never lies on the sure path and holds no
        // coin: the pet falls through it.
        JumperPlatformV2[] kinds = { Platform("PlatformPlain", prefabs), Platform("PlatformExtreme", prefabs), Platform("PlatformCollapsing", prefabs), Platform("PlatformTrampoline", prefabs) };
        kinds[2].isCollapsing = true;
        kinds[2].collapseTime = 2;
        kinds[2].brokenParts = new Rigidbody2D[4];
        // Four parts at x = i × 0.75 − 1.125, giving −1.125, −0.375, 0.375 and 1.125, spaced
        // evenly about the platform's centre.
        for (int i = 0; i < 4; i++)
        {
            Rigidbody2D part = B.Add<Rigidbody2D>("Part" + i, kinds[2].transform, i * 0.75f - 1.125f);
            // Parts start kinematic, and JumperState counts a part as broken once it is no longer
            // kinematic.
            part.isKinematic = true;
            kinds[2].brokenParts[i] = part;
        }
        kinds[3].isTrampoline = true;
        kinds[3].isFake = true;
        // The prefab array keeps the order of kinds, so index 2 is the collapsing kind and index 3
        // the trampoline.
        c.prefabsPlatform = Array.ConvertAll(kinds, k => k.gameObject);
        c.prefabCoin = Effect("Coin", prefabs);
        c.prefabGiftBox = Effect("GiftBox", prefabs);
        c.prefabFXGiftBox = Effect("GiftBoxFX", prefabs);
        c.prefabCheckpoint = B.Obj("Checkpoint", prefabs);
        // The checkpoint prefab's child TextMesh is the only text it holds.
        B.Add<TextMesh>("Label", c.prefabCheckpoint.transform);

        Canvas canvas = B.Canvas();
        Transform ui = canvas.transform;
        // The raycaster and event system are kept on the controller next to the Left and Right
        // images, which are told apart by their tags.
        c.uiRaycaster = canvas.gameObject.AddComponent<GraphicRaycaster>();
        c.uiEventSystem = B.Add<EventSystem>("EventSystem");
        c.coinsBar = B.CoinsBar(ui);
        c.textScore = B.Text("Score", ui, "0");
        c.textStartGame = B.Text("TapToStart", ui, "Tap left or right").gameObject;
        c.btnLeft = B.Image("Left", ui).gameObject;
        c.btnLeft.tag = "Left";
        c.btnRight = B.Image("Right", ui).gameObject;
        c.btnRight.tag = "Right";
        c.backButton = B.Button("BackButton", ui, c.Back).gameObject;
        c.uiProgress = B.UI<RectTransform>("Progress", ui).gameObject;
        c.rectProgress = B.UI<RectTransform>("ProgressBar", c.uiProgress.transform);
        // A tall, thin bar; the pet and gift markers are its children, so they are positioned
        // along its 400-unit height.
        c.rectProgress.sizeDelta = new Vector2(20, 400);
        c.rectAnimal = B.Image("ProgressPet", c.rectProgress).rectTransform;
        c.rectGiftBox = B.Image("ProgressGift", c.rectProgress).rectTransform;
        // Both popups start inactive; JumperState reports one only while it is active in the
        // hierarchy.
        c.winPopUp = Popup("WinPopup", ui);
        c.losePopUp = Popup("LosePopup", ui);
        c.imgFade = B.Image("Fade", ui);
        B.Sound();
    }

    /// <summary>
    /// Builds an opaque colour key at the given gradient time.
    /// </summary>
    static GradientColorKey Key(float r, float g, float b, float time) => new GradientColorKey(new Color(r, g, b, 1), time);

    /// <summary>
    /// Every kind gets a non-null, empty parts array; only the collapsing kind replaces it with its
    /// four parts.
    /// </summary>
    static JumperPlatformV2 Platform(string name, Transform prefabs)
    {
        JumperPlatformV2 p = B.Add<JumperPlatformV2>(name, prefabs);
        p.brokenParts = new Rigidbody2D[0];
        return p;
    }

    /// <summary>A world object that moves with the world when it is shifted down.</summary>
    static GameObject Effect(string name, Transform prefabs)
    {
        return B.Add<JumperEffectV2>(name, prefabs).gameObject;
    }

    /// <summary>A result popup: score, best and coins, the gift when one was taken, Back and Retry.</summary>
    static PopupController Popup(string name, Transform ui)
    {
        // Each text is assigned to both the JumperGameOverV2 and the PopupController, so both
        // components point at the same three Text objects.
        PopupController p = B.UI<PopupController>(name, ui);
        JumperGameOverV2 g = p.gameObject.AddComponent<JumperGameOverV2>();
        g.textScore = p.score = B.Text("ScoreText", p.transform);
        g.textBestScore = p.highscore = B.Text("BestText", p.transform);
        g.textCoins = p.coinsCollected = B.Text("CoinsCollected", p.transform);
        g.purpleLight = B.Image("Light", p.transform).transform;
        g.purpleLightSpeed = 30;
        g.giftGO = B.Image("Gift", p.transform).gameObject;
        B.Button("Back", p.transform, g.Back);
        B.Button("Retry", p.transform, g.Retry);
        p.gameObject.SetActive(false);
        return p;
    }
}

public static partial class Commands
{
    static partial void JumperState(StringBuilder s)
    {
        JumperControllerV2 c = JumperControllerV2.instance;
        if (Engine.Scene != 2 || c == null)
        {
            return;
        }
        // Reads a private bool field by name; if the name ever changes, GetField returns null and
        // the call throws.
        Func<string, bool> flag = n => (bool)typeof(JumperControllerV2).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        // Game over is checked first and split by how it ended; otherwise jumping takes precedence
        // over standing, and a run that hasn't started waits for a tap.
        string run = flag("gameOver") ? (flag("fell") ? "fell, game over" : "reached the gift") : c.jumping ? "jumping" : c.started ? "standing" : "waiting for a tap";
        // Levels below toyCount − 2 index levelDistances; level 0, for example, shows "gift at
        // 12", and later levels are endless.
        s.AppendLine("jumper: score " + (c.gridTotalIndex - 7) + ", coins collected " + c.coinsCollected + ", coins " + c.coinsBar.value
            + ", best " + SavedData.GetInt("JumperHighscoreV2", 0) + ", level " + c.jumperLevel
            + (c.jumperLevel < World.toyCount - 2 ? " (gift at " + c.levelDistances[c.jumperLevel] + ")" : " (endless)"));
        // animalY counts within the ring, so the absolute row adds one ring per shift: animalY 3
        // after 2 shifts prints row 23.
        s.AppendLine("pet: column " + c.animalX + " row " + (c.animalY + c.chunkIndex * c.gridHeight) + ", y " + c.animal.position.y.ToString("0.0")
            + ", " + run + ", animation " + c.skelAnim.AnimationState.GetCurrent(0)?.Animation.Name);
        // Null until the pet has a current platform; only a collapsing platform adds a line.
        JumperPlatformV2 under = c.currentPlatform == null ? null : c.currentPlatform.GetComponent<JumperPlatformV2>();
        if (under != null && under.isCollapsing)
        {
            s.AppendLine("last platform collapsing: " + under.brokenParts.Count(r => !r.isKinematic) + " of " + under.brokenParts.Length + " parts broken");
        }
        // The rows generated above the pet: p plain, e extreme, c collapsing, t trampoline
        // (capital: holds a coin), G the gift, @ the pet.
        for (int y = c.gridIndex - 1; y >= c.animalY; y--)
        {
            char[] row = new string('.', c.gridWidth).ToCharArray();
            for (int x = 0; x < c.gridWidth; x++)
            {
                // Double modulo keeps the slot in 0 to 9 for negative rows: y = −3 gives −3 % 10 =
                // −3, then (−3 + 10) % 10 = 7.
                Transform t = c.gridPlatforms[(y % c.gridHeight + c.gridHeight) % c.gridHeight][x];
                JumperPlatformV2 p = t == null ? null : t.GetComponent<JumperPlatformV2>();
                // A ring slot past the checkpoint row may still hold a platform from a lower row.
                if (p != null && Mathf.Abs(t.position.y - y * c.platformSpacing) < 1)
                {
                    // Character 8 comes just after the eight letters of "Platform", giving P, E, C
                    // or T; the gift takes precedence over a coin, and lower case marks a platform
                    // with no coin.
                    row[x] = p.gift != null ? 'G' : p.coin != null ? t.name[8] : char.ToLower(t.name[8]);
                }
            }
            if (y == c.animalY)
            {
                // The pet's mark replaces any platform letter on its own row.
                row[c.animalX] = '@';
            }
            s.AppendLine("  row " + (y + c.chunkIndex * c.gridHeight) + ": " + new string(row));
        }
        if (c.giftCollected)
        {
            s.AppendLine("gift taken: the room's gift list holds " + JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList", null)).list.Count + ", ToyGiftIndex " + SavedData.GetInt("ToyGiftIndex", 0) + ", MinigameLevel " + SavedData.GetInt("MinigameLevel", 0));
        }
        Color sky = c.matSky.GetColor("_TopColor");
        // Chunk objects are found scene-wide, and a chunk counts as shown when its first child is
        // active.
        var shown = Engine.Objects().Select(o => o.GetComponent<BackgroundChunk>()).Where(b => b != null && b.transform.GetChild(0).gameObject.activeSelf);
        s.AppendLine("camera y " + c.gameCamera.transform.position.y.ToString("0.0") + ", world shifted down " + c.chunkIndex + " x " + c.repositionDistance
            + ", sky top " + sky.r.ToString("0.00") + " " + sky.g.ToString("0.00") + " " + sky.b.ToString("0.00")
            + ", backgrounds shown: " + string.Join(" ", shown.Select(b => b.chunkIndex)));
        foreach (PopupController p in new[] { c.winPopUp, c.losePopUp })
        {
            if (p != null && p.gameObject.activeInHierarchy)
            {
                s.AppendLine(p.name + ": score " + p.score.text + ", " + p.highscore.text + ", coins " + p.coinsCollected.text + ", gift shown " + p.GetComponent<JumperGameOverV2>().giftGO.activeSelf);
            }
        }
        if (c.goBack || c.retry)
        {
            // When both flags are set, retry is what gets reported.
            s.AppendLine(c.retry ? "leaving: retry" : "leaving: back to the room");
        }
    }
}
