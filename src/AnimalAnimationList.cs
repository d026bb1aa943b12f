using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// A pet's animations: the body moves on track 0 and the face (talk, emotions) on track 1, so both
/// play at once. The directional ones face the other pet in a dialog.
/// </summary>
public class AnimalAnimationList : AnimationListBase
{
    public SkeletonAnimation skeleton;

    public AnimationReferenceAsset IdleRef, IdleLeftRef, IdleRightRef, WalkRightRef, InTheAirRef, SquatRef;
    public AnimationReferenceAsset ActionLeftRef, ActionRightRef, ResponseLeftRef, ResponseRightRef;
    public AnimationReferenceAsset TalkRef, NeutralRef, SurpriseRef, EyesCloseRef, ToungeOutRef;
    public List<AnimationReferenceAsset> emotionRefs;

    [HideInInspector]
    public SpineAni Idle, IdleLeft, IdleRight, WalkRight, InTheAir, Squat, ActionLeft, ActionRight, ResponseLeft, ResponseRight;
    [HideInInspector]
    public SpineAni Talk, Neutral, Surprise, EyesClose, ToungeOut;
    [HideInInspector]
    public List<SpineAni> actionCommunicationEmotions;
    [HideInInspector]
    public SpineTrack TrackMovement, TrackEmotion;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        IdleLeft = actions.AddRef(IdleLeftRef, 0);
        IdleRight = actions.AddRef(IdleRightRef, 0);
        WalkRight = actions.AddRef(WalkRightRef, 0);
        InTheAir = actions.AddRef(InTheAirRef, 0);
        Squat = actions.AddRef(SquatRef, 0);
        ActionLeft = actions.AddRef(ActionLeftRef, 0);
        ActionRight = actions.AddRef(ActionRightRef, 0);
        ResponseLeft = actions.AddRef(ResponseLeftRef, 0);
        ResponseRight = actions.AddRef(ResponseRightRef, 0);
        TrackMovement = actions.GetTrack(0);

        Talk = actions.AddRef(TalkRef, 1);
        Neutral = actions.AddRef(NeutralRef, 1);
        Surprise = actions.AddRef(SurpriseRef, 1);
        EyesClose = actions.AddRef(EyesCloseRef, 1);
        ToungeOut = actions.AddRef(ToungeOutRef, 1);
        actionCommunicationEmotions = actions.AddRef(emotionRefs, 1);
        TrackEmotion = actions.GetTrack(1);
        return actions;
    }

    /// <summary>The gesture of a pet speaking toward direction.</summary>
    public SpineAni GetAnimByDirection(Direction direction)
    {
        return direction == Direction.Left ? ActionLeft : ActionRight;
    }

    /// <summary>The gesture of a pet answering toward direction.</summary>
    public SpineAni GetResponseAnimByDirection(Direction direction)
    {
        return direction == Direction.Left ? ResponseLeft : ResponseRight;
    }
}
