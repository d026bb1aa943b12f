/*
 * Checks that SpineSkeletonFlipClip.CreatePlayable gives the playable a clone of its template
 * rather than the template itself. Template keeps whatever the base Clone returns, so the test can
 * inspect that copy.
 */
using Xunit;

/// <summary>The timeline's flip clip.</summary>
public class TimelineTests
{
    /// <summary>
    /// Records the base clone in copy each time Clone is called.
    /// </summary>
    class Template : SpineSkeletonFlipBehaviour
    {
        public object copy;

        public override object Clone() => copy = base.Clone();
    }

    [Fact]
    public void FlipClipPlayableGetsItsOwnCopyOfTheTemplateSettings()
    {
        Template t = new Template { flipX = true };
        // Called with a default graph and a null owner. Only the recorded clone is checked.
        new SpineSkeletonFlipClip { template = t }.CreatePlayable(default, null);
        SpineSkeletonFlipBehaviour copy = Assert.IsAssignableFrom<SpineSkeletonFlipBehaviour>(t.copy);
        Assert.NotSame(t, copy);
        // The clone keeps flipX from the template, and flipY keeps its default of false.
        Assert.True(copy.flipX);
        Assert.False(copy.flipY);
    }
}
