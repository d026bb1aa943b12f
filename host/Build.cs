using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene builders share: objects, blank placeholder art, UI pieces and the parts every
/// scene holds (camera, canvas, sound player, coins bar).
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>An inactive holder: prefabs parked under it never wake; Instantiate makes live copies.</summary>
    public static Transform Prefabs()
    {
        GameObject go = new GameObject("Prefabs");
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>Blank placeholder art of a size.</summary>
    public static Sprite Sprite(int w = 64, int h = 64)
    {
        return UnityEngine.Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A silent clip of a length.</summary>
    public static AudioClip Clip(string name, float seconds = 1)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AnimationClip AnimClip(string name, float seconds)
    {
        return new AnimationClip { name = name, length = seconds };
    }

    public static AnimationReferenceAsset Anim(string name, float seconds = 1)
    {
        return new AnimationReferenceAsset(name, seconds);
    }

    /// <summary>Skeleton data holding the named animations, each a second long unless given.</summary>
    public static SkeletonDataAsset SkeletonData(params AnimationReferenceAsset[] anims)
    {
        return new SkeletonDataAsset(new Spine.SkeletonData(Array.ConvertAll(anims, a => a.Animation)));
    }

    public static SkeletonAnimation Skeleton(string name, Transform parent, SkeletonDataAsset data)
    {
        SkeletonAnimation s = Add<SkeletonAnimation>(name, parent);
        s.skeletonDataAsset = data;
        return s;
    }

    public static Camera Camera(string name, float size, float x, float y, float z, bool main)
    {
        Camera c = Add<Camera>(name, null, x, y, z);
        c.orthographicSize = size;
        if (main)
        {
            c.gameObject.tag = "MainCamera";
        }
        return c;
    }

    /// <summary>A screen-space canvas: its rect covers the screen.</summary>
    public static Canvas Canvas(string name = "Canvas")
    {
        Canvas c = UI<Canvas>(name, null);
        ((RectTransform)c.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return c;
    }

    /// <summary>A UI object: its transform is a RectTransform.</summary>
    public static T UI<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = UI<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, Sprite sprite = null)
    {
        Image i = UI<Image>(name, parent);
        i.sprite = sprite ?? Sprite();
        return i;
    }

    /// <summary>A button with an image, wired as the inspector would: a method group, so copies rebind.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        Image i = Image(name, parent);
        Button b = i.gameObject.AddComponent<Button>();
        b.image = i;
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange)
    {
        Toggle t = UI<Toggle>(name, parent);
        t.isOn = true;
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    /// <summary>The scene's sound player: one placeholder clip per Sounds member, in enum order.</summary>
    public static SoundController Sound()
    {
        SoundController s = Add<SoundController>("SoundController");
        string[] names = Enum.GetNames(typeof(Sounds));
        s.sounds = new Sound[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            s.sounds[i] = new Sound { name = names[i], clips = new[] { Clip(names[i], 0.5f) } };
        }
        s.sources = new AudioSource[4];
        for (int i = 0; i < s.sources.Length; i++)
        {
            s.sources[i] = s.gameObject.AddComponent<AudioSource>();
        }
        return s;
    }

    /// <summary>The music player (top-level: it keeps itself across scene loads).</summary>
    public static MusicController Music()
    {
        MusicController m = Add<MusicController>("MusicController");
        m.sourceMusic = m.gameObject.AddComponent<AudioSource>();
        m.tracks = new[] { Clip("RoomMusic", 150) };
        m.jumper = Clip("JumperMusic", 120);
        m.basketball = Clip("BasketballMusic", 120);
        return m;
    }

    /// <summary>The coins bar with its text and add-coins button (the room wires that button).</summary>
    public static CoinsBar CoinsBar(Transform canvas)
    {
        CoinsBar bar = UI<CoinsBar>("CoinsBar", canvas);
        bar.text = Text("CoinsText", bar.transform);
        bar.addCoinsButton = Button("AddCoins", bar.transform);
        return bar;
    }
}
