/*
 * Builds the basketball mini-game scene and adds its part of the state report. Build creates the
 * camera, sound player and canvas, then fills a BasketballGameController with placeholder
 * colliders, a six-point progress bar, a hidden game-over popup and two prefabs. Animal assembles
 * the animal prefab under the inactive prefab holder: a skeleton with eight animations, wired into
 * an animation list and a BasketballAnimal with physics parts, a RestingContact and a hidden
 * shadow. BasketballState reports the level, coins, active basket, reward and animal queue, and
 * only while scene 4 is loaded with a controller present.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;

/// <summary>Scene 4: the basketball mini-game.</summary>
public static class BasketballScene
{
    public static void Build()
    {
        global::Build.Camera("Main Camera", 5, 0, 0, -10, true);
        global::Build.Sound();
        Transform canvas = global::Build.Canvas().transform;
        BasketballGameController game = global::Build.Add<BasketballGameController>("BasketballGameController");
        game.coinsBar = global::Build.CoinsBar(canvas);
        game.cannon = Box("Cannon", -6, -2.5f);
        Box("Ground", 0, -3.5f);
        Box("LeftWallTrigger", -10, 0);
        Box("RightWallTrigger", 10, 0);
        // The baskets are ordered large, medium, small, all at x 2 and rising from y 1.5 to 2.5.
        // BasketballState reports the first active one.
        game.baskets = new[] { Box("basketLarge", 2, 1.5f).gameObject, Box("basketMedium", 2, 2f).gameObject, Box("basketSmall", 2, 2.5f).gameObject };
        game.reward = Box("reward", 2, 0.3f).gameObject.AddComponent<BasketballReward>();

        BasketballProgress progress = global::Build.UI<BasketballProgress>("Progress", canvas, 0, 320);
        progress.points = new Transform[6];
        for (int i = 0; i < progress.points.Length; i++)
        {
            // The level points are spread along x in steps of 60. For example, i 0 gives -150 and
            // i 5 gives 150.
            progress.points[i] = global::Build.UI<RectTransform>("Level" + (i + 1), progress.transform, -150 + 60 * i);
        }
        progress.marker = global::Build.Image("ProgressMarker", progress.transform).transform;
        // The marker starts on the first level point.
        progress.marker.position = progress.points[0].position;
        game.progress = progress;

        game.gameOverPopup = global::Build.UI<PopupBase>("GameOverPopup", canvas);
        game.gameOverPopup.defaultState = PopupState.BeginShow;
        global::Build.Button("Back", game.gameOverPopup.transform, game.BackToRoom);
        // The popup is built inactive. BasketballState reads its active flag to report game over.
        game.gameOverPopup.gameObject.SetActive(false);

        Transform prefabs = global::Build.Prefabs();
        game.coinHitFX = global::Build.Obj("CoinHitFX", prefabs);
        // The animal is parked under the inactive holder, so only copies made from it run.
        game.animalPrefab = Animal(prefabs);
    }

    static Transform Box(string name, float x, float y)
    {
        return global::Build.Add<BoxCollider>(name, null, x, y).transform;
    }

    // The body (named after its species when spawned) and its shadow are siblings: the shadow
    // follows the body's local position.
    static GameObject Animal(Transform prefabs)
    {
        GameObject root = global::Build.Obj("BasketballAnimal", prefabs);
        // The entries of anims follow the order of these names, and the list fields below take
        // them by that index. Reordering the names means updating the indices too.
        string[] names = { "Idle", "InAir", "WalkLeft", "WalkRight", "Happy", "Neutral", "Nod", "HeadShake" };
        AnimationReferenceAsset[] anims = names.Select(n => global::Build.Anim(n)).ToArray();
        SkeletonAnimation skeleton = global::Build.Skeleton("Animal", root.transform, global::Build.SkeletonData(anims));
        GameObject body = skeleton.gameObject;
        // The body sits at local y -2.5. The shadow sits at -3.4 under the same root and follows
        // the body's local position.
        body.transform.localPosition = new Vector3(0, -2.5f, 0);
        BasketballAnimalAnimationList list = body.AddComponent<BasketballAnimalAnimationList>();
        list.skeleton = skeleton;
        list.IdleRef = anims[0];
        list.InAirRef = anims[1];
        list.WalkLeftRef = anims[2];
        list.WalkRightRef = anims[3];
        list.HappyRef = anims[4];
        list.NeutralRef = anims[5];
        list.NodRef = anims[6];
        list.HeadShakeRef = anims[7];
        BasketballAnimal animal = body.AddComponent<BasketballAnimal>();
        animal.skeleton = skeleton;
        animal.animList = list;
        animal.rb = body.AddComponent<Rigidbody>();
        animal.myCollider = body.AddComponent<BoxCollider>();
        animal.ball = new PhysicMaterial { name = "Ball" };
        animal.animal = new PhysicMaterial { name = "Animal" };
        body.AddComponent<RestingContact>();
        BasketballAnimalShadow shadow = global::Build.Add<BasketballAnimalShadow>("Shadow", root.transform, 0, -3.4f);
        shadow.transformToFollow = body.transform;
        // The shadow starts inactive.
        shadow.gameObject.SetActive(false);
        animal.shadow = shadow.gameObject;
        return root;
    }

    /// <summary>
    /// Stands in for the physics engine's resting contact: a body that is not kinematic stays on
    /// what it last hit (`collide`), OnCollisionStay every physics step, until it turns kinematic.
    /// </summary>
    public class RestingContact : MonoBehaviour
    {
        /// <summary>
        /// Only the latest collision is kept.
        /// </summary>
        Collision contact;

        void OnCollisionEnter(Collision collision)
        {
            contact = collision;
        }

        void FixedUpdate()
        {
            // Once the body turns kinematic the contact is dropped for good. A later
            // OnCollisionEnter is needed before stays resume.
            if (contact != null && GetComponent<Rigidbody>().isKinematic)
            {
                contact = null;
            }
            if (contact != null)
            {
                // The stored contact is sent again on every physics step, as a resting body would
                // keep receiving it.
                Engine.Send(gameObject, "OnCollisionStay", contact);
            }
        }
    }
}

public static partial class Commands
{
    static partial void BasketballState(StringBuilder s)
    {
        BasketballGameController game = BasketballGameController.instance;
        // Without this check, other scenes would fail on a null or stale controller.
        if (Engine.Scene != 4 || game == null)
        {
            return;
        }
        // One basket must be active here, or First throws.
        GameObject basket = game.baskets.First(b => b.activeSelf);
        s.AppendLine("basketball level " + game.level + ", coins " + game.coinsBar.value + ", " + basket.name + " at x "
            + basket.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", reward " + game.reward.coinValue
            + (game.reward.gameObject.activeSelf ? "" : " (taken)"));
        // Each queued animal shows its name, state, a cannon mark if it is the one loaded, and its
        // x.
        s.AppendLine("queue: " + string.Join(", ", game.gamePlayAnimals.Select(a => a.name + " " + a.state
            + (a == game.cannonAnimal ? " (cannon)" : "") + " x " + a.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture))));
        if (game.gameOverPopup.gameObject.activeSelf)
        {
            s.AppendLine("game over: click Back");
        }
    }
}
