using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class RoomScene
{
    /// <summary>
    /// A prefab per ToyType but the ball, the bed (prefabsBeds[0]: the one bed the shop and the
    /// free-spawn list offer, so the only one a save can name), the floor's 2D edge and the sleep
    /// times and pay.
    /// </summary>
    static partial void BuildToys()
    {
        World w = world;
        Ground2D ground = B.Add<Ground2D>("Ground2D", room);
        ground.gameObject.AddComponent<EdgeCollider2D>();
        // Indexed by pet id: seconds of wall-clock time, as the egg timers.
        w.timersAdultSleep = new float[] { 10, 15, 20, 30, 30, 45, 45, 60, 60, 90, 90, 120 };
        w.coinsAfterSleep = new int[] { 5, 5, 10, 10, 15, 15, 20, 20, 25, 25, 30, 30 };

        // Two seats on a pivot; the right one (side 1) goes up first. Taps go to the middle.
        ToySeesaw seesaw = Toy<ToySeesaw>(ToyType.Seesaw, 1, 1);
        seesaw.pivotTransform = B.Obj("Pivot", seesaw.transform, 0, 0.6f).transform;
        seesaw.speedMultiplier = 10;
        seesaw.trickRotations = new float[] { 360, -360, 720 };
        seesaw.seats = new ToySeesawBase[2];
        for (int i = 0; i < 2; i++)
        {
            ToySeesawBase seat = seesaw.seats[i] = B.Add<ToySeesawBase>(i == 0 ? "SeesawLeft" : "SeesawRight", seesaw.pivotTransform, i * 3 - 1.5f);
            seat.seesaw = seesaw;
            seat.side = i * 2 - 1;
            seat.timeInToy = 8;
            seat.toySnapPosition = seat.transform;
            Collide(seat.gameObject, 1.4f, 1.2f, seat, null);
        }

        ToySkate skate = Toy<ToySkate>(ToyType.Skate, 2, 1.2f);
        skate.skateboard = B.Obj("Board", skate.transform, 0, 0.2f).transform;
        skate.toySnapPosition = B.Obj("Snap", skate.skateboard).transform;
        skate.defaultIdle = B.AnimClip("skate_idle", 1);
        skate.tricks = new[] { B.AnimClip("skate_kickflip", 1), B.AnimClip("skate_ollie", 1), B.AnimClip("skate_spin", 1) };
        skate.animator = Animator(skate.skateboard, skate.tricks.Append(skate.defaultIdle).Append(B.AnimClip("skate_begin", 0.5f)).Append(B.AnimClip("skate_end", 0.5f)));
        skate.animator.defaultState = skate.defaultIdle.name;
        AnimationListSkate board = skate.gameObject.AddComponent<AnimationListSkate>();
        board.IdleRef = B.Anim("Idle");
        board.RideLeftRef = B.Anim("RideLeft", 3);
        board.skeleton = Spine("SkateSpine", skate.transform, board.IdleRef, board.RideLeftRef);
        skate.spineObject = board.skeleton.gameObject;
        skate.spineObject.AddComponent<ToyAnimationEventSkate>();

        // The pet sits at the top; SlidePhysics stands in for the 2D physics that slides it down.
        ToySlide slide = Toy<ToySlide>(ToyType.Slide, 3, 2.8f);
        slide.toySnapPosition = B.Obj("Snap", slide.transform, -1, 2.5f).transform;
        SlidePhysics chute = slide.gameObject.AddComponent<SlidePhysics>();
        chute.foot = B.Obj("Foot", slide.transform, 1.5f).transform;
        chute.ground = ground;

        ToyTrampoline trampoline = Toy<ToyTrampoline>(ToyType.Trampoline, 2.4f, 1.2f);
        trampoline.toySnapPosition = B.Obj("Snap", trampoline.transform, 0, 0.8f).transform;
        trampoline.myCollider = trampoline.gameObject.AddComponent<BoxCollider>();
        trampoline.trampolineAnimation = B.AnimClip("trampoline_hit", 0.3f);
        trampoline.animator = Animator(trampoline.toySnapPosition, new[] { trampoline.trampolineAnimation });

        ToyTreadmill treadmill = Toy<ToyTreadmill>(ToyType.Treadmill, 2.4f, 1.4f);
        treadmill.timeInToy = 8;
        treadmill.toySnapPosition = B.Obj("Snap", treadmill.transform, 0, 0.4f).transform;
        treadmill.myCollider = treadmill.gameObject.AddComponent<BoxCollider>();
        AnimationListTreadmill belt = treadmill.gameObject.AddComponent<AnimationListTreadmill>();
        belt.IdleRef = B.Anim("Idle");
        belt.RunNormalRef = B.Anim("RunNormal");
        belt.RunCrazyRef = B.Anim("RunCrazy", 0.5f);
        belt.skeleton = Spine("TreadmillSpine", treadmill.transform, belt.IdleRef, belt.RunNormalRef, belt.RunCrazyRef);

        // Two seats, each with its Timer (shown while a pet sleeps there) on a child.
        GameObject bed = B.Obj("Bed", prefabs);
        BedBehaviour b = bed.AddComponent<BedBehaviour>();
        Piece(bed, SpawnType.Bed, 3, 1.2f, null, b);
        b.timers = new Timer[2];
        for (int i = 0; i < 2; i++)
        {
            Text text = B.Text("SleepTimer", B.Obj("Seat" + i, bed.transform, i * 1.4f - 0.7f, 0.5f).transform);
            text.transform.localPosition = Vector3.up * 1.5f;
            b.timers[i] = text.gameObject.AddComponent<Timer>();
            b.timers[i].text = text;
            text.gameObject.SetActive(false);
        }
        w.prefabsBeds[0] = bed;
    }

    static T Toy<T>(ToyType type, float w, float h) where T : MonoBehaviour
    {
        GameObject go = B.Obj(type.ToString(), prefabs);
        T toy = go.AddComponent<T>();
        Decoratable d = Piece(go, SpawnType.Toy, w, h, toy as ToyBase, null);
        d.toyType = type;
        d.touchable.type = toy is ToyBase ? TouchableTypes.Toy : TouchableTypes.Seesaw;
        world.prefabsToys[(int)type] = go;
        return toy;
    }

    /// <summary>
    /// A piece decorate mode moves. Its copies lose the root's components, so what they keep is on
    /// children: the visual (ScaleByZ, whose scale leaving the mode carries back) and the collider
    /// taps, drops and decorate drags find.
    /// </summary>
    static Decoratable Piece(GameObject go, SpawnType type, float w, float h, ToyBase toy, BedBehaviour bed)
    {
        Decoratable d = go.AddComponent<Decoratable>();
        d.spawnType = type;
        B.Add<ScaleByZ>("Visual", go.transform);
        GameObject touch = B.Obj(go.name + "Touch", go.transform);
        Collide(touch, w, h, toy, bed);
        d.touchable = touch.AddComponent<Touchable>();
        d.touchable.toy = toy;
        d.touchable.bed = bed;
        return d;
    }

    // A box from just under the floor up: a pet dropped on it is equipped.
    static void Collide(GameObject go, float w, float h, ToyBase toy, BedBehaviour bed)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(0, h / 2 - 0.2f);
        Collideable c = go.AddComponent<Collideable>();
        c.toy = toy;
        c.bed = bed;
    }

    static Animator Animator(Transform t, IEnumerable<AnimationClip> clips)
    {
        Animator a = t.gameObject.AddComponent<Animator>();
        a.clips.AddRange(clips);
        return a;
    }

    /// <summary>
    /// Stands in for the physics engine on the slide: a pet whose Rigidbody2D is dynamic slides from
    /// the top to the foot and lands on Ground2D.
    /// </summary>
    public class SlidePhysics : MonoBehaviour
    {
        public Transform foot;
        public Ground2D ground;
        public float speed = 3;

        void FixedUpdate()
        {
            AnimalBehaviour a = GetComponent<ToySlide>().animal;
            if (a == null || a.rb2d.isKinematic)
            {
                return;
            }
            Vector3 from = a.transform.position;
            float left = Vector3.Distance(from, foot.position);
            a.transform.position = Vector3.Lerp(from, foot.position, Mathf.Min(1, speed * Time.deltaTime / left));
            if (left <= speed * Time.deltaTime)
            {
                Engine.Send(ground.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a.touchableCollider });
            }
        }
    }
}

public static partial class Commands
{
    /// <summary>Each toy and bed with its pets, and decorate mode's copies.</summary>
    static partial void ToysState(StringBuilder s)
    {
        World w = World.instance;
        if (w == null || !World.inGame)
        {
            return;
        }
        foreach (GameObject go in w.toys.Concat(w.beds).Where(g => g.GetComponent<Decoratable>() != null))
        {
            s.Append(go.name.Replace("(Clone)", "") + " at " + Xyz(go.transform.position) + ":");
            foreach (ToyBase t in go.GetComponentsInChildren<ToyBase>())
            {
                s.Append(" " + (t.gameObject == go ? "" : t.name + " ") + (t.animal == null || t.animal.enabled ? "free" : t.animal.initAs + (t.state == ToyState.Equipped ? " on it" : " hopping off")));
                if (t.animal != null && t is ToySlide)
                {
                    s.Append(t.animal.rb2d.isKinematic ? ", staying on top" : ", sliding");
                }
            }
            ToySeesaw seesaw = go.GetComponent<ToySeesaw>();
            ToySkate skate = go.GetComponent<ToySkate>();
            ToyTreadmill treadmill = go.GetComponent<ToyTreadmill>();
            BedBehaviour bed = go.GetComponent<BedBehaviour>();
            if (seesaw != null)
            {
                s.Append(", tilt " + ((seesaw.pivotTransform.eulerAngles.z + 180) % 360 - 180).ToString("0"));
            }
            if (skate != null)
            {
                s.Append(", rides done " + skate.spineObject.GetComponent<ToyAnimationEventSkate>().cyclesCompleted);
            }
            if (treadmill != null)
            {
                s.Append(", taps " + treadmill.clickCounter + " of " + treadmill.clickLimit);
            }
            for (int i = 0; bed != null && i < bed.timers.Length; i++)
            {
                AnimalBehaviour a = bed.sleepers[i];
                s.Append(" seat " + i + " " + (a == null ? "free" : a.initAs + " asleep, wakes in " + bed.timers[i].TimeLeftText() + " with "
                    + w.coinsAfterSleep[a.animalData.id] + " coins"));
            }
            s.AppendLine();
        }
        if (w.decorateMode)
        {
            s.AppendLine("decorate mode (drag a piece, click DecorateDone): " + List(Enumerable.Range(0, w.decorateParent.childCount).Select(w.decorateParent.GetChild), t => t.name + " at " + Xyz(t.position)));
        }
    }
}
