using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 6: the hill runner (nothing in the game loads it; `scene 6` does).</summary>
public static class HillScene
{
    public static void Build()
    {
        Camera cam = global::Build.Camera("Main Camera", 5, 0, 0, -10, true);
        Text score = global::Build.Text("Score", global::Build.Canvas().transform, "0");

        PlayerController p = global::Build.Add<PlayerController>("Player", null, 0, 1);
        GameObject go = p.gameObject;
        // Off the ground mask, so the ground check does not find the player itself.
        go.layer = 8;
        go.AddComponent<CircleCollider2D>();
        p.body = go.AddComponent<Rigidbody2D>();
        p.hook = global::Build.Add<Rigidbody2D>("Hook");
        p.hookJoint = go.AddComponent<SpringJoint2D>();
        p.line = go.AddComponent<LineRenderer>();
        p.bodyTransform = global::Build.Obj("PlayerBody", go.transform).transform;
        p.cam = cam;
        p.maskGround = 1;
        p.runForce = 10;
        p.jumpForce = new Vector2(0, 400);
        p.diveForce = new Vector2(0, -200);

        // Chunks of 32 points 0.25 apart: new terrain is made 24 units ahead, shifted back by 8.
        MountainGenerator m = global::Build.Add<MountainGenerator>("Mountain");
        m.matMountain = new Material();
        m.tPlayer = go.transform;
        m.player = p;
        m.vertSize = 0.25f;
        m.resolution = 32;
        m.chunkCount = 5;
        m.angleLimit = new Vector2(-120, -60);
        m.turnMinLength = 5;
        m.turnMaxLength = 20;
        m.textScore = score;
    }
}

public static partial class Commands
{
    /// <summary>`move NAME X Y`: puts the object there, as the physics engine would move a body.</summary>
    static partial void ExtraCommand(string[] a, ref string answer)
    {
        if (a[0] == "move")
        {
            Transform t = Find(a[1]).transform;
            t.position = new Vector3(F(a[2]), F(a[3]), t.position.z);
            answer = "ok";
        }
    }

    static partial void HillState(StringBuilder s)
    {
        MountainGenerator m = MountainGenerator.instance;
        if (m == null)
        {
            return;
        }
        s.AppendLine("hill: score " + m.textScore.text + " (shifted " + m.score + " + player x " + m.player.bodyTransform.position.x.ToString("0.0") + "), terrain to x " + m.pos.x.ToString("0.0"));
        var chunks = Engine.Objects().Where(g => g.name == "Chunk").Select(g => g.GetComponent<EdgeCollider2D>().points);
        s.AppendLine("chunks x: " + string.Join(" | ", chunks.Select(c => c[0].x.ToString("0.0") + ".." + c[c.Length - 1].x.ToString("0.0"))));
    }
}
