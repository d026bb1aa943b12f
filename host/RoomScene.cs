/*
 * Builds scene 1, the menu and the room, entirely in code and then reads it back as text. Build
 * creates the World, cameras, room pieces and UI, sizes World's prefab and data arrays by their
 * enums, and then runs the partial hooks in a fixed order so that later parts can use the prefabs
 * earlier ones made. The static fields hold the scene's roots for those hooks. Commands.RoomState
 * reads World.instance back into a multi-line report, one area per line, with List, Helpers and
 * the other state writers filling in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Scene 1: the menu and the room. The other room parts (RoomScene.*.cs) add their objects and
/// prefabs through the hooks at the end of Build, reaching the scene through the static fields.
/// </summary>
public static partial class RoomScene
{
    /// <summary>
    /// The World that Build creates; every hook writes its prefabs and references into it.
    /// </summary>
    public static World world;
    // prefabs: the inactive holder; uiGame: the room's UI; uiNoDecorate: its buttons outside decorate mode.
    public static Transform prefabs, canvas, room, gameParent, uiGame, uiNoDecorate;

    public static void Build()
    {
        prefabs = B.Prefabs();
        World w = world = B.Add<World>("World");
        w.gameCamera = B.Camera("GameCamera", 4.5f, 0, 3, -10, true);
        w.camMovement = w.gameCamera.gameObject.AddComponent<CameraMovement>();
        w._uiCam = B.Camera("UICamera", 5, 0, 0, -10, false);
        w.musicController = B.Music();
        B.Sound();
        B.Add<AnalyticsWrapper>("Analytics");
        B.Add<TouchController>("TouchController");
        // The mixer's values are listed at the end of RoomState.
        w.mixer = new AudioMixer();

        room = B.Obj("Room").transform;
        w.leftWall = B.Obj("LeftWall", room).transform;
        w.rightWall = B.Obj("RightWall", room).transform;
        B.Add<BoxCollider>("Ground", room);
        // A layer mask is a bit field, so value 1 selects layer 0 only.
        w.groundMask.value = 1;
        gameParent = w.gameParent = B.Obj("GameParent").transform;
        w.decorateParent = B.Obj("DecorateParent").transform;
        w.foreground = B.Add<Foreground>("Foreground", null, 0, 0, -3);
        w.decorations.Add(B.Add<Decoration>("Plant", room, -10, 0, 4));
        w.decorations.Add(B.Add<Decoration>("Lamp", room, 10, 0, 4));
        ItemsDisplay shelf = B.Add<ItemsDisplay>("Shelf", room, 0, 2.5f, 4.5f);
        shelf.gameObjects = new GameObject[World.toyCount];
        for (int i = 0; i < World.toyCount; i++)
        {
            // Hidden until won: DisplayItems shows the unlocked ones on entering the room.
            shelf.gameObjects[i] = B.Obj("ShelfItem" + i, shelf.transform, i - 7.5f);
            shelf.gameObjects[i].SetActive(false);
        }
        // Coloring pictures Picture0..3 hang here; the return from coloring puts prefabFXStars on one.
        w.paintings = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // pictureIndex matches the number in the name, so Painting2 shows picture 2.
            Painting p = B.Add<Painting>("Painting" + i, room, 12 + i * 3, 3.4f, 6);
            p.pictureIndex = i;
            p.scale = 1;
            p.rend = B.Add<MeshRenderer>("Picture", p.transform);
            w.paintings[i] = p.transform;
        }
        w.prefabFXStars = B.Obj("FXStars", prefabs);
        w.prefabStarExplode = B.Obj("StarExplode", prefabs);
        w.matPostcard = new Material();
        w.trophies = B.Add<Trophies>("Trophies", room, 11, 3, 5.5f);
        w.trophies.shelf = B.Obj("TrophyShelf", w.trophies.transform);
        // Seven trophy slots sit on the shelf child rather than on the Trophies root.
        w.trophies.trophies = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            w.trophies.trophies[i] = B.Obj("Trophy" + i, w.trophies.shelf.transform, i * 0.5f - 1.5f);
        }

        // BuildUI sets the static canvas, which BuildShop passes to Popup, so it has to run before
        // the hooks.
        BuildUI(w);

        // Inspector arrays in enum order; the other room parts fill their entries.
        w.prefabsPopup = new GameObject[Count<Popups>()];
        // Sized by the enum count so that casting an enum value to int indexes it, as BuildPets
        // does with ToyType.Ball.
        w.prefabsToys = new GameObject[Count<ToyType>()];
        // Twelve bed slots; BuildToys fills only index 0.
        w.prefabsBeds = new GameObject[12];
        w.prefabsTrash = new GameObject[Count<TrashType>()];
        // One entry per ShopItem name in enum order. BuildShop pairs entry i with prices[i], so
        // that price table must follow the same order.
        w.shopItems = Enum.GetNames(typeof(ShopItem)).Select(n => new ShopItemData { name = n }).ToArray();
        w.spawnDataObjects = new SpawnData[0];
        // Ids run from 0 to the number of animal types minus 1; the egg and sleep timer tables are
        // indexed by these ids.
        w.animalIds = Enumerable.Range(0, Count<AnimalTypes>()).ToArray();
        // Indexed by animal id: the starter egg hatches soon, later eggs take longer.
        w.timersEggHatch = new float[] { 30, 120, 300, 600, 900, 1200, 1800, 1800, 3600, 3600, 3600, 3600 };
        // Egg slots alternate outward from the middle: 0, then -3 and 3, then -6 and 6.
        w.eggPositions = new float[] { 0, -3, 3, -6, 6 };
        // Curve 0 rises linearly from 0 to 1. Curve 1 overshoots to 1.1 at 0.6, dips to 0.95 at
        // 0.8 and settles at 1.
        w.animationCurves = new[]
        {
            new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
            new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 1.1f), new Keyframe(0.8f, 0.95f), new Keyframe(1, 1)),
        };
        w.skeletonDataToLoad = B.SkeletonData();

        BuildBabies();
        BuildPets();
        BuildToys();
        BuildMachine();
        // BuildShop reads prefabsToys, prefabsBeds[0] and the baby and machine prefabs, so it
        // comes after the hooks that fill them.
        BuildShop();
        BuildMenus();
    }

    /// <summary>
    /// A partial method with no implementing part compiles away together with its call, so a
    /// missing room part leaves Build working.
    /// </summary>
    static partial void BuildPets();
    static partial void BuildToys();
    static partial void BuildMachine();
    static partial void BuildShop();
    static partial void BuildMenus();

    /// <summary>
    /// Counts the enum's declared names, so members that share a value each still get a slot.
    /// </summary>
    static int Count<T>() => Enum.GetNames(typeof(T)).Length;

    /// <summary>The menu (Play, ad panel, sound toggles), the room's buttons, items and coins, the fade.</summary>
    static void BuildUI(World w)
    {
        // The same canvas is stored on World and in the static canvas field.
        Canvas c = w.canvas = B.Canvas();
        canvas = c.transform;
        Transform menu = B.Obj("Menu", canvas).transform;
        w.uiMenu = menu.gameObject;
        MenuBackground(menu);
        w.transformPlayButton = B.Button("Play", menu, w.StartGame).transform;
        w.panelAd = B.Add<PanelAdController>("PanelAd", menu);
        w.panelAd.panel = B.Image("AdPanel", w.panelAd.transform).gameObject;
        // The ad panel starts hidden; RoomState reports it only while it is active.
        w.panelAd.panel.SetActive(false);
        // The toggles hand on a bool; World's handlers read isOn themselves.
        w.toggleMusic = B.Toggle("Music", menu, on => w.ToggleMusic());
        w.toggleSFX = B.Toggle("SFX", menu, on => w.ToggleSFX());

        uiGame = B.Obj("GameUI", canvas).transform;
        w.uiGame = uiGame.gameObject;
        // Buttons under this group are the ones hidden in decorate mode; Notification also places
        // its badges here.
        uiNoDecorate = B.Obj("NoDecorate", uiGame).transform;
        w.uiNoDecorate = uiNoDecorate.gameObject;
        Animated(B.Button("Back", uiNoDecorate, w.Back));
        Animated(B.Button("Decorate", uiNoDecorate, w.DecorateMode));
        w.uiGames = Animated(B.Button("Games", uiNoDecorate, w.GamesOpen)).gameObject;
        w.uiDecorate = B.Obj("DecorateUI", uiGame);
        // DecorateDone and the Decorate button both call w.DecorateMode.
        B.Button("DecorateDone", w.uiDecorate.transform, w.DecorateMode);
        w.uiDecorate.SetActive(false);
        w._coinsBar = B.CoinsBar(uiGame);
        // Items sit at screen points: TouchController grabs them there.
        w.uiFoodBox = B.UI<ItemBehaviour>("FoodBox", uiGame, 1180, 90);
        w.uiMilkBottle = B.UI<ItemMilkBottle>("MilkBottle", uiGame, 1060, 90);
        // The milk bottle starts hidden, so RoomState's items line leaves it out until it is
        // shown.
        w.uiMilkBottle.gameObject.SetActive(false);
        // The whole room UI starts hidden, so the menu is what shows first.
        uiGame.gameObject.SetActive(false);

        w.shopController = B.Add<ShopController>("ShopController");
        w.shopController.newItemNotification = Notification("ShopNotification");
        GamesManager g = w.gamesManager = B.Add<GamesManager>("GamesManager");
        // Both fields point to the same empty array.
        g.lockData = g.selectedLockData = new LockedGames[0];
        g.gamesNotification = Notification("GamesNotification");
        // The games manager shares the shop's notification object rather than having its own.
        g.shopNotification = w.shopController.newItemNotification;
        // RoomState reports this image's alpha as the fade.
        w.imgFade = B.Image("Fade", canvas);
    }

    /// <summary>A room button that bounces while pressed; the press lands on its child trigger,
    /// which fires onClick on pointer down.</summary>
    static Button Animated(Button b)
    {
        UIAnimatedButton a = b.gameObject.AddComponent<UIAnimatedButton>();
        a.curve = AnimationCurves.Bounce;
        a.amplitude = 0.2f;
        B.UI<UIAnimatedButtonEventTrigger>("Press", b.transform);
        return b;
    }

    /// <summary>The title screen's background fitted to the canvas, and sparkles that appear one by
    /// one, twinkle and drift about it.</summary>
    static void MenuBackground(Transform menu)
    {
        // The background sprite is 1024 by 512; BackgroundUI fits it to the canvas.
        BackgroundUI bg = B.Image("MenuBackground", menu, B.Sprite(1024, 512)).gameObject.AddComponent<BackgroundUI>();
        bg.img = bg.GetComponent<Image>();
        bg.rectTransform = bg.img.rectTransform;
        // BuildUI sets canvas before calling this method, so the cast applies to the canvas's own
        // RectTransform.
        bg.canvasTransform = (RectTransform)canvas;
        AnimatedImage sparkles = B.UI<AnimatedImage>("Sparkles", menu);
        sparkles.bounds = bg.rectTransform;
        sparkles.objList = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            Image s = B.Image("Sparkle", sparkles.transform);
            // Each of the three lerps on a sparkle starts with its lerpCount at 0.
            s.gameObject.AddComponent<LerpScale>().lerpCount = 0;
            LerpColor c = s.gameObject.AddComponent<LerpColor>();
            c.image = s;
            c.endColor = new Color(1, 1, 1, 0);
            c.lerpCount = 0;
            LerpPosition p = s.gameObject.AddComponent<LerpPosition>();
            // The position lerp and the sparkle list hold the same rect, which Helpers reads back
            // for its sizes and positions.
            p.obj = sparkles.objList[i] = s.rectTransform;
            p.bounds = bg.rectTransform;
            p.lerpState = LerpPositionState.Random;
            p.lerpCount = 0;
            p.lerpSpeed = 1;
        }
    }

    static NewItemNotification Notification(string name)
    {
        // Placed under uiNoDecorate so it hides with the room buttons; it starts inactive until
        // there is something new.
        NewItemNotification n = B.UI<NewItemNotification>(name, uiNoDecorate);
        n.placeholder = B.Image("Icon", n.transform);
        n.lerpScale = n.gameObject.AddComponent<LerpScale>();
        n.gameObject.SetActive(false);
        return n;
    }
}

public static partial class Commands
{
    static partial void RoomState(StringBuilder s)
    {
        World w = World.instance;
        // Writes nothing before the World exists, for example during scene load.
        if (w == null)
        {
            return;
        }
        // The fade alpha is printed with two decimals, so a fully opaque fade reads "1.00".
        s.AppendLine((World.inGame ? "room" : "menu") + (w.panelAd.panel.activeSelf ? " with ad panel" : "") + ", fade " + w.imgFade.color.a.ToString("0.00")
            + ", camera x " + w.gameCamera.transform.position.x.ToString("0.00") + ", room width " + w.roomWidthLeft + " left, " + w.roomWidthRight + " right");
        s.AppendLine("coins " + World.coinsBar.value + " (bar shows " + World.coinsBar.text.text + ")");
        // A pet without animalData is named by initAs instead.
        s.AppendLine("pets: " + List(w.animals, a => (a.animalData != null ? a.animalData.type : a.initAs) + " " + a.lifeType + " " + a.state
            + " at " + Xyz(a.transform.position) + Bubble(a.mindBubble)));
        // The hatch countdown and cracks are added only while the baby is still an egg.
        s.AppendLine("eggs and babies: " + List(w.babyAnimals, b => b.animalData.type + " " + b.animalData.lifeType + " " + b.status + Bubble(b.mindBubble)
            + (b.animalData.lifeType == AnimalLifeTypes.Egg ? ", hatches in " + b.timer.TimeLeftText() + Cracks(b) : "")));
        PetsState(s);
        s.AppendLine("shop " + (w.uiShop.activeSelf ? "open" : "closed") + ", owned: " + List(w.shopItems.Where(i => i.owned), i => i.name)
            + "; new-item notification " + (w.shopController.newItemNotification.gameObject.activeSelf ? "on" : "off"));
        Helpers(s, w);
        s.AppendLine("gifts: " + List(w.listGifts.list, g => (GiftboxType)g.type + " at " + g.x.ToString("0.0"))
            + "; shelf items shown: " + List(ItemsDisplay.instance.gameObjects.Where(g => g.activeSelf), g => g.name));
        Texture card = w.matPostcard.mainTexture;
        // A painting with no texture yields a null width through ?., which appends as nothing
        // after its name.
        s.AppendLine("paintings: " + List(w.paintings.Where(p => p != null), p => p.name + " " + p.GetComponent<Painting>().rend.material.mainTexture?.width)
            + "; postcard " + (card == null ? "none" : card.width + "x" + card.height));
        s.AppendLine("trash: " + List(w.listTrash.list, t => (TrashType)t.type + " at " + t.x.ToString("0.0")));
        s.AppendLine("toys: " + List(w.toys, t => t.name.Replace("(Clone)", "")) + "; beds " + w.beds.Count);
        // With no machine the line reads "none"; otherwise it shows "working" or the last result.
        s.AppendLine("machine: " + (w.machine == null ? "none" : w.machine.working ? "working" : w.machine.result.ToString()));
        MachineState(s);
        s.AppendLine("music " + (w.toggleMusic.isOn ? "on" : "off") + ", sfx " + (w.toggleSFX.isOn ? "on" : "off") + "; mixer "
            + List(w.mixer.values, v => v.Key + " " + v.Value));
    }

    /// <summary>The UI helpers at work: the menu's background and sparkles, the shop list and its
    /// shaking item, the sizes by depth in the room.</summary>
    static void Helpers(StringBuilder s, World w)
    {
        // Each section is written only while its UI is active.
        if (w.uiMenu.activeSelf)
        {
            RectTransform bg = w.uiMenu.GetComponentInChildren<BackgroundUI>().rectTransform;
            s.AppendLine("menu background " + bg.sizeDelta.x + "x" + bg.sizeDelta.y + ", sparkles: " + List(w.uiMenu.GetComponentInChildren<AnimatedImage>().objList,
                r => "size " + r.localScale.x.ToString("0.00") + " at " + r.localPosition.x.ToString("0") + " " + r.localPosition.y.ToString("0")));
        }
        if (w.uiShop.activeSelf)
        {
            RandomItemShake shake = w.uiShop.GetComponent<RandomItemShake>();
            // itemIndex picks the one frame in objList that is shaking.
            Transform item = shake.objList[shake.itemIndex];
            s.AppendLine("shop list at " + w.uiShop.GetComponentInChildren<ScrollRect>().normalizedPosition.y.ToString("0.00") + "; "
                + (shake.enabled && !w.unlockAll ? item.parent.name + " shakes, x " + item.localPosition.x.ToString("0.0") : "no shake"));
        }
        // Collects every active object that has a ScaleByZ, across the whole scene.
        var depth = Engine.Objects().Select(g => g.GetComponent<ScaleByZ>()).Where(z => z != null && z.gameObject.activeInHierarchy);
        // Objects with a Touchable print their own name; otherwise the parent's name is used,
        // since a piece's child is named only Visual.
        s.AppendLine("sizes by depth: " + List(depth, z => (z.GetComponent<Touchable>() ? z.name : z.transform.parent.name) + " " + z.transform.localScale.x.ToString("0.00")));
    }

    static string List<T>(IEnumerable<T> items, Func<T, string> text)
    {
        // An empty sequence gives "none", so a room without pets reports "pets: none".
        string s = string.Join(", ", items.Select(text));
        return s.Length > 0 ? s : "none";
    }
}
