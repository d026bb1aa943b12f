/*
 * Init creates the controller on skeleton and fills Idle and RideLeft from their reference assets,
 * so it must run before either is played.
 */
using Spine.Unity;

/// <summary>The skateboard's animations, all on track 0.</summary>
public class AnimationListSkate : AnimationListBase
{
    public SkeletonAnimation skeleton;
    public AnimationReferenceAsset IdleRef, RideLeftRef;
    public SpineAni Idle;
    public SpineAni RideLeft;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        RideLeft = actions.AddRef(RideLeftRef, 0);
        return actions;
    }
}
