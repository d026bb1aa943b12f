/*
 * Defines a recipe table and builds the room's matching machine from it. A MatchingScheme holds
 * the combinations, a scheme popup has one row per recipe, and the machine prefab gets pods,
 * timer, tap hint, skeleton, buttons and a hint popup whose data also comes from the recipes.
 * MachineState reads the live machine back: which species sits in each pod, the egg attachment,
 * the tap hint, the hint popup's state and contents, and the alpha of the scheme rows while that
 * popup is open.
 */
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class RoomScene
{
    // Recipes: two parents and the species they give; every species but the starter cat is reachable.
    static readonly AnimalTypes[][] recipes =
    {
        new[] { AnimalTypes.cat, AnimalTypes.dog, AnimalTypes.bunny },
        new[] { AnimalTypes.cat, AnimalTypes.bunny, AnimalTypes.fox },
        new[] { AnimalTypes.dog, AnimalTypes.fox, AnimalTypes.owl },
        new[] { AnimalTypes.bunny, AnimalTypes.owl, AnimalTypes.panda },
        new[] { AnimalTypes.fox, AnimalTypes.panda, AnimalTypes.dog },
    };

    /// <summary>
    /// The recipe table, the scheme popup listing it, and World.prefabMatchingMachine: pods, timer,
    /// tap hint, skeleton, the button that starts a pairing, and the hint popup above it.
    /// </summary>
    static partial void BuildMachine()
    {
        // Each recipe is read as r[0] and r[1] for the parents and r[2] for the result; the table,
        // the popup rows and the hint data all use that layout.
        B.Add<MatchingScheme>("MatchingScheme", room).combinations = recipes.Select(r => new AnimalCombination
            { type1 = r[0], type2 = r[1], resultType = r[2] }).ToArray();

        PopupMatchingScheme scheme = world.machineSchemePopup = B.UI<PopupMatchingScheme>("SchemePopup", canvas);
        B.Button("CloseScheme", scheme.transform, scheme.Hide);
        scheme.items = recipes.Select(r =>
        {
            DisplayMatchingSchemeListItem row = B.UI<DisplayMatchingSchemeListItem>("SchemeRow", scheme.transform);
            row.type1 = r[0];
            row.type2 = r[1];
            row.result = r[2];
            row.spineObject1 = Graphic("Parent1", row.transform);
            row.spineObject2 = Graphic("Parent2", row.transform);
            row.spineResult = Graphic("Result", row.transform);
            return row;
        }).ToArray();

        // The root keeps only the Decoratable: a decorate copy strips the root's components.
        GameObject go = B.Obj("Machine", prefabs, 0, 0, 3);
        Machine m = go.AddComponent<Machine>();
        Decoratable d = go.AddComponent<Decoratable>();
        d.spawnType = SpawnType.MatchingMachine;
        // A 4×3 box centred 1.5 above the root, covering y 0 to 3.
        BoxCollider2D body = B.Add<BoxCollider2D>("MachineBody", go.transform, 0, 1.5f);
        body.size = new Vector2(4, 3);
        // The machine is tapped through its body child, not through the root.
        d.touchable = body.gameObject.AddComponent<Touchable>();
        d.touchable.type = TouchableTypes.Machine;
        // Pods sit 1.2 either side of the centre.
        m.pod1Snap = Pod("pod1_snap", go.transform, -1.2f);
        m.pod2Snap = Pod("pod2_snap", go.transform, 1.2f);
        m.transformClouds = B.Obj("Clouds", go.transform, 0, 3).transform;
        m.timer = B.Add<Timer>("MachineTimer", go.transform, 0, 3.5f);
        m.timer.text = B.Text("MachineTimeLeft", m.timer.transform);
        m.tapHint = TapHint("MachineTapHint", go.transform, 0.5f);
        m.machineIdle = B.Anim("machine_idle");
        m.machineIdleQuestionMark = B.Anim("machine_idle_question");
        m.machineCorrect = B.Anim("machine_correct");
        m.machineWrong = B.Anim("machine_wrong");
        m.machineProcessing = B.Anim("machine_processing");
        m.machineSpineObj = Spine("MachineSkeleton", go.transform, m.machineIdle, m.machineIdleQuestionMark, m.machineCorrect, m.machineWrong, m.machineProcessing);
        // This button starts a pairing on the machine.
        B.Button("MachineButton", go.transform, m.BeginMatching);
        // The scheme popup is the scene's: the copies' buttons keep pointing at it.
        Button open = B.Button("SchemeButton", go.transform, scheme.Init);
        // Show is added as a second listener, after the one the button was built with.
        open.onClick.AddListener(scheme.Show);

        // The hint sits above the machine; its three sprites are laid out at x −1, 0 and 1 under
        // the hint object.
        PopupMatchingHint hint = m.matchingHint = B.Add<PopupMatchingHint>("MatchingHint", go.transform, 0, 4.5f);
        MatchingHintObject o = hint.hintObject = B.Add<MatchingHintObject>("HintObject", hint.transform);
        o.animal1 = B.Add<SpriteRenderer>("HintParent1", o.transform, -1);
        o.animal2 = B.Add<SpriteRenderer>("HintParent2", o.transform);
        o.result = B.Add<SpriteRenderer>("HintResult", o.transform, 1);
        // Sprites named after what they show, so `state` can tell the hint.
        hint.hintData = hint.selectedHintData = recipes.Select(r => new HintData
        {
            type1 = r[0], type2 = r[1], result = r[2],
            animal1Visual = Named(r[0] + ""), animal2Visual = Named(r[1] + ""), resultVisual = Named(r[2] + ""),
            animal1EggVisual = Named(r[0] + " egg"), animal2EggVisual = Named(r[1] + " egg"),
        }).ToArray();
        world.prefabMatchingMachine = go;
    }

    /// <summary>
    /// The box is 1.2 wide and 2 tall, centred at y 2.4, so it covers y 1.4 to 3.4; code finds pods
    /// through the MachinePod tag.
    /// </summary>
    static Transform Pod(string name, Transform machine, float x)
    {
        // On top, above pets walking by, and in front of the body (lower z), so a drop there finds it.
        BoxCollider2D pod = B.Add<BoxCollider2D>(name, machine, x, 2.4f, -0.1f);
        pod.size = new Vector2(1.2f, 2);
        pod.gameObject.tag = "MachinePod";
        return pod.transform;
    }

    static SkeletonGraphic Graphic(string name, Transform row)
    {
        SkeletonGraphic g = B.UI<SkeletonGraphic>(name, row);
        // Each row graphic gets its own skeleton data asset.
        g.skeletonDataAsset = B.SkeletonData();
        return g;
    }

    static Sprite Named(string name)
    {
        Sprite s = B.Sprite();
        s.name = name;
        return s;
    }
}

public static partial class Commands
{
    /// <summary>The machine's pods, egg slot, hint and tap hint; the recipes popup when open.</summary>
    static void MachineState(StringBuilder s)
    {
        // Null when the room has no machine; the machine line is then skipped.
        Machine m = World.instance.machine;
        if (m != null)
        {
            PopupMatchingHint h = m.matchingHint;
            MatchingHintObject o = h.hintObject;
            // Prints "none" when the skeleton has no "eggs" attachment.
            s.AppendLine("machine at " + Xyz(m.transform.position) + ": pods " + Pod(m.pod1Snap) + ", " + Pod(m.pod2Snap)
                + ", egg " + (m.machineSpineObj.Skeleton.GetAttachment("eggs") ?? "none") + (m.tapHint.state == HintState.Enable ? ", tap hint" : "")
                + "; hint " + h.state + (h.state == PopupState.Active || h.state == PopupState.BeginShow
                    ? " " + h.popupType + ": " + o.animal1.sprite.name + " + " + o.animal2.sprite.name + " = " + o.result.sprite.name : ""));
        }
        // Rows are listed only while the popup is active and its state isn't Inactive.
        PopupMatchingScheme p = World.instance.machineSchemePopup;
        if (p.gameObject.activeSelf && p.state != PopupState.Inactive)
        {
            s.AppendLine("recipes (alpha): " + List(p.items, i => i.type1 + " " + i.spineObject1.color.a + " + " + i.type2 + " "
                + i.spineObject2.color.a + " = " + i.result + " " + i.spineResult.color.a));
        }
    }

    static string Pod(Transform pod)
    {
        // A pod counts as holding an animal only when that animal is linked to the pod and is in
        // the InPod state; a pet walking to it doesn't count.
        AnimalBehaviour a = World.instance.animals.FirstOrDefault(x => x.machinePod == pod.gameObject && x.state == AnimalState.InPod);
        return a != null ? a.animalData.type.ToString() : "empty";
    }
}
