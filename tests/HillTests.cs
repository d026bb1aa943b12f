using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hill runner: terrain made ahead and shifted back with the player, the score, the crash.</summary>
public class HillTests
{
    [Fact]
    public void RunningRightMakesTerrainAheadShiftsBackAndScoresTheDistance()
    {
        TestGame.Start(6);
        MountainGenerator m = MountainGenerator.instance;
        float end = m.pos.x;
        TestGame.Do("move Player 30 0");

        Transform player = Commands.Find("Player").transform;
        Assert.True(m.score > 0);
        Assert.Equal(30 - m.score, player.position.x);
        Assert.Equal(player.position.x, m.player.bodyTransform.position.x);
        Assert.Equal("30", m.textScore.text);
        // The player writes the score too; whichever runs last, the text shows the distance.
        Engine.Send(player.gameObject, "Update", null);
        Assert.Equal("30", m.textScore.text);
        // The far end, counted from the start, lies further on; the chunks' colliders reach it.
        Assert.True(m.pos.x + m.score > end);
        float far = Engine.Objects().Where(g => g.name == "Chunk").Max(g => g.GetComponent<EdgeCollider2D>().points.Max(q => q.x));
        Assert.Equal(m.pos.x, far);
    }

    [Fact]
    public void OnlyAHardHeadOnHitEndsTheRunAndThenATapGoesBackToSceneZero()
    {
        TestGame.Start(6);
        GameObject p = Commands.Find("Player");
        Collision2D hit = new Collision2D { contacts = new[] { new ContactPoint2D { normal = Vector2.left } } };
        // Too slow; fast but glancing (dot -0.6); fast and head-on.
        foreach (Vector2 v in new[] { new Vector2(19, 0), new Vector2(15, 20), new Vector2(25, 0) })
        {
            Assert.Equal(6, Engine.Scene);
            p.GetComponent<Rigidbody2D>().velocity = v;
            Engine.Step();
            Engine.Send(p, "OnCollisionEnter2D", hit);
            TestGame.Do("tap 640 360");
        }
        Assert.Equal(0, Engine.Scene);
    }
}
