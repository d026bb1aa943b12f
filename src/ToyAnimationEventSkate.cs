using Spine.Unity;
using UnityEngine;

/// <summary>
/// Counts the completed animations of the skate's skeleton; each one also marks a cycle done for
/// ToySkate to act on.
/// </summary>
public class ToyAnimationEventSkate : MonoBehaviour
{
    public int cyclesCompleted;
    public bool isCycleCompleted;

    void Start()
    {
        GetComponent<SkeletonAnimation>().AnimationState.Complete += delegate
        {
            cyclesCompleted++;
            isCycleCompleted = true;
        };
    }

    public void Reset()
    {
        cyclesCompleted = 0;
        isCycleCompleted = false;
    }
}
