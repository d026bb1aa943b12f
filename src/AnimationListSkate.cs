using Spine.Unity;

// filled by issue 6
public class AnimationListSkate : AnimationListBase
{
    public SkeletonAnimation skeleton;
    public SpineAni Idle;
    public SpineAni RideLeft;
}
