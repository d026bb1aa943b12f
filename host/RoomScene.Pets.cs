/*
 * Builds the pet and ball prefabs under the prefab holder and reports pets, the ball and the
 * room's items as text. BuildPets runs from RoomScene.Build after World.prefabsToys has been
 * sized, so it can store the ball at the Ball index; World.prefabAnimal is filled here too. The
 * Commands methods write lines into the state dump that RoomState builds, and Xyz and Bubble are
 * shared by the other state writers.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using B = Build;

public static partial class RoomScene
{
    /// <summary>World.prefabAnimal, the grown pet, and the ball (prefabsToys[Ball]: bought, it sets World.ball).</summary>
    static partial void BuildPets()
    {
        GameObject go = B.Obj("Pet", prefabs);
        AnimalBehaviour a = go.AddComponent<AnimalBehaviour>();
        // The body is child 0: toys shift it against the root.
        string[] names = { "Idle", "IdleLeft", "IdleRight", "WalkRight", "InTheAir", "Squat", "ActionLeft", "ActionRight",
            "ResponseLeft", "ResponseRight", "Talk", "Neutral", "Surprise", "EyesClose", "ToungeOut" };
        string[] emotions = { "Happy", "Nod", "HeadShake" };
        // anims holds the 15 body animations first and then the 3 emotions, so anims[i] pairs with
        // names[i] for every i below names.Length.
        var anims = names.Concat(emotions).Select(n => B.Anim(n)).ToArray();
        AnimalAnimationList list = a.animList = Spine("Body", go.transform, anims).gameObject.AddComponent<AnimalAnimationList>();
        list.skeleton = list.GetComponent<Spine.Unity.SkeletonAnimation>();
        for (int i = 0; i < names.Length; i++)
        {
            // Reflection finds the public field named after the animation plus "Ref" (for example
            // "Idle" sets IdleRef); a name without such a field makes GetField return null and
            // SetValue throw.
            typeof(AnimalAnimationList).GetField(names[i] + "Ref").SetValue(list, anims[i]);
        }
        // Skipping the 15 body names leaves Happy, Nod and HeadShake in that order.
        list.emotionRefs = anims.Skip(names.Length).ToList();
        a.rb = go.AddComponent<Rigidbody>();
        a.rb.constraints = RigidbodyConstraints.FreezeRotation;
        a.rb2d = go.AddComponent<Rigidbody2D>();
        // SlidePhysics moves a pet only while this body is not kinematic, so a pet starts out held
        // in place.
        a.rb2d.isKinematic = true;
        a.myCollider = go.AddComponent<SphereCollider>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.6f, 2);
        // The tap box is 1.6 wide and 2 high; the offset of 1 puts its bottom edge at the root and
        // its top 2 above it.
        box.offset = new Vector2(0, 1);
        a.touchableCollider = box;
        go.AddComponent<Touchable>().type = TouchableTypes.Animal;
        go.AddComponent<ScaleByZ>();
        MindBubble m = a.mindBubble = Bubble(go.transform, 3);
        m.animal = a;
        m.goPostcard = B.Obj("Postcard", m.transform);
        world.prefabAnimal = go;

        ToyBall ball = B.Add<ToyBall>("Ball", prefabs);
        CircleCollider2D c = ball.gameObject.AddComponent<CircleCollider2D>();
        c.offset = new Vector2(0, 0.5f);
        ball.gameObject.AddComponent<Touchable>().type = TouchableTypes.Ball;
        world.prefabsToys[(int)ToyType.Ball] = ball.gameObject;
    }
}

public static partial class Commands
{
    /// <summary>The ball, the room's items at their screen points, the egg speed-up popup.</summary>
    static void PetsState(StringBuilder s)
    {
        World w = World.instance;
        // The ball line is left out entirely until a ball has been bought and set on World.
        if (w.ball != null)
        {
            s.AppendLine("ball at " + Xyz(w.ball.transform.position) + (w.ball.interestTimer > 0 ? ", interesting" : ""));
        }
        // Only items active in the hierarchy are listed; an item whose x scale is still 0 or below
        // is marked as appearing.
        s.AppendLine("items: " + List(new ItemBehaviour[] { w.uiFoodBox, w.uiMilkBottle }.Where(i => i.gameObject.activeInHierarchy),
            i => i.name + " at " + i.transform.position.x + " " + i.transform.position.y + (i.transform.localScale.x > 0 ? "" : " (appearing)")));
        if (w.watchAdToSpeedupPopup != null)
        {
            s.AppendLine("speed-up popup: egg hatches in " + w.watchAdToSpeedupPopup.speedUp.text.text + " (click SpeedUpAd, SpeedUpClose)");
        }
    }

    static string Xyz(Vector3 p)
    {
        // Rounds to one decimal, so (2.04, 0, -3) gives "x 2.0 y 0.0 z -3.0".
        return "x " + p.x.ToString("0.0") + " y " + p.y.ToString("0.0") + " z " + p.z.ToString("0.0");
    }

    static string Bubble(MindBubble m)
    {
        // Returns an empty string when no bubble is showing, so callers can append it without
        // checking. An inactive icon means the bubble holds the postcard.
        return m.IsShowing() ? ", bubble " + (m.iconPlaceholder.gameObject.activeSelf ? m.iconPlaceholder.sprite.name : "postcard") : "";
    }
}
