using Spine.Unity;

// filled by issue 6
public class AnimationListTreadmill : AnimationListBase
{
    public SkeletonAnimation skeleton;
    public SpineAni Idle;
    public SpineAni RunNormal;
    public SpineAni RunCrazy;
    public SpineTrack TrackMovement;
}
