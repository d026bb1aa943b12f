/*
 * Init creates a controller on skeleton and turns the three reference assets into Idle, RunNormal
 * and RunCrazy on track 0. It then keeps that track as TrackMovement.
 */
using Spine.Unity;

/// <summary>The treadmill's belt animations, all on track 0 (TrackMovement sets their speed).</summary>
public class AnimationListTreadmill : AnimationListBase
{
    public SkeletonAnimation skeleton;
    public AnimationReferenceAsset IdleRef, RunNormalRef, RunCrazyRef;
    public SpineAni Idle;
    public SpineAni RunNormal;
    public SpineAni RunCrazy;
    public SpineTrack TrackMovement;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        RunNormal = actions.AddRef(RunNormalRef, 0);
        RunCrazy = actions.AddRef(RunCrazyRef, 0);
        // The track is fetched after the three AddRef calls, in the same order AnimalAnimationList
        // uses.
        TrackMovement = actions.GetTrack(0);
        return actions;
    }
}
