using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using B = Build;

public static partial class RoomScene
{
    /// <summary>World.prefabAnimalBaby: an egg that hatches into a newborn, tapped through its Touchable.</summary>
    static void BuildBabies()
    {
        GameObject go = B.Obj("Baby", prefabs);
        AnimalBabyBehaviour b = go.AddComponent<AnimalBabyBehaviour>();
        b.source = go.AddComponent<AudioSource>();
        go.AddComponent<CircleCollider2D>().radius = 1;
        go.AddComponent<Touchable>().type = TouchableTypes.Baby;
        b.tapToHatchCount = 3;
        b.feedToGrowCount = 3;
        b.minEatTime = 4;
        b.maxEatTime = 6;
        b.minSleepTime = 8;
        b.maxSleepTime = 12;
        b.eggIdle = B.Anim("egg_idle");
        b.eggHatch = B.Anim("egg_hatch");
        b.eggSpine = Spine("Egg", go.transform, b.eggIdle, b.eggHatch);
        b.newbornAwake = B.Anim("newborn_awake");
        b.newbornEat = B.Anim("newborn_eat");
        b.newbornSleep = B.Anim("newborn_sleep");
        b.newbornEatEnd = B.Anim("newborn_eat_end");
        b.newbornSleepEnd = B.Anim("newborn_sleep_end");
        b.newbornSpine = Spine("Newborn", go.transform, b.newbornAwake, b.newbornEat, b.newbornSleep, b.newbornEatEnd, b.newbornSleepEnd);
        // Smaller further back; on the looks, as the baby scales its root as it appears.
        b.eggSpine.gameObject.AddComponent<ScaleByZ>();
        b.newbornSpine.gameObject.AddComponent<ScaleByZ>();
        // Timer.Show/Hide switch the Timer's own object, so it sits on a child.
        b.timer = B.Add<Timer>("Timer", go.transform, 0, 2.2f);
        b.timer.text = B.Text("TimeLeft", b.timer.transform);

        MindBubble m = b.mindBubble = Bubble(go.transform, 2);
        m.animalBaby = b;
        m.gameObject.AddComponent<Touchable>().type = TouchableTypes.MindBubble;

        b.tapHint = TapHint("TapHint", go.transform, 1);
        b.FXStarExplosion = B.Add<ParticleSystem>("StarExplosion", go.transform);
        b.prefabFXEgg = B.Obj("FXEgg", prefabs);
        world.prefabAnimalBaby = go;

        // Tapping an egg that still counts down: an ad takes 20 minutes off its time.
        PopupController p = Popup("SpeedUpPopup", prefabs, Popups.AdSkipEggHatching);
        p.speedUp = B.UI<SpeedUpTimer>("SpeedUpTimer", p.transform);
        p.speedUp.text = B.Text("SpeedUpTime", p.speedUp.transform);
        B.Button("SpeedUpAd", p.transform, p.ButtonPress);
        B.Button("SpeedUpClose", p.transform, p.Close);
        world.prefabsPopup[(int)Popups.AdSkipEggHatching] = p.gameObject;
    }

    /// <summary>A thought bubble above a creature: an icon per MindBubbleType and per MindBubbleEmoji.</summary>
    static MindBubble Bubble(Transform parent, float y)
    {
        MindBubble m = B.Add<MindBubble>("MindBubble", parent, 0, y, -3);
        m.displayTime = 3;
        m.icons = Icons<MindBubbleType>();
        m.communicateIcons = Icons<MindBubbleEmoji>();
        m.iconPlaceholder = B.Add<SpriteRenderer>("Icon", m.transform);
        m.myCollider = m.gameObject.AddComponent<BoxCollider2D>();
        return m;
    }

    // Named after their enum members, so `state` tells which one shows.
    static Sprite[] Icons<T>()
    {
        return Enum.GetNames(typeof(T)).Select(n => { Sprite s = B.Sprite(); s.name = n; return s; }).ToArray();
    }

    /// <summary>A tap hint whose animator plays its clip.</summary>
    static Hint TapHint(string name, Transform parent, float y)
    {
        Hint h = B.Add<Hint>(name, parent, 0, y);
        h.animationClip = B.AnimClip("hint_tap", 1);
        h.animator = Animator(h.transform, new[] { h.animationClip });
        return h;
    }

    static SkeletonAnimation Spine(string name, Transform parent, params AnimationReferenceAsset[] anims)
    {
        SkeletonAnimation s = B.Skeleton(name, parent, B.SkeletonData(anims));
        s.gameObject.AddComponent<MeshRenderer>();
        return s;
    }
}

public static partial class Commands
{
    static string Cracks(AnimalBabyBehaviour b)
    {
        string crack = b.eggSpine.Skeleton.GetAttachment("crack");
        return (b.tapHint.state == HintState.Enable ? ", tap to crack" : "") + (crack != null ? ", " + crack : "");
    }
}
