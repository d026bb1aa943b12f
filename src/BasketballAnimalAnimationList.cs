/*
 * Holds the Spine animation references for a basketball animal and, in Init, turns them into
 * SpineAni entries on a new SpineAnimationsController. Start sets isReady, and
 * BasketballAnimal.Update then calls Init and keeps the returned controller.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class BasketballAnimalAnimationList : AnimationListBase
{
    public AnimationReferenceAsset IdleRef;
    public AnimationReferenceAsset IdleLeftRef;
    public AnimationReferenceAsset IdleRightRef;
    public AnimationReferenceAsset InAirRef;
    public AnimationReferenceAsset SquatRef;
    public AnimationReferenceAsset WalkLeftRef;
    public AnimationReferenceAsset WalkRightRef;

    public AnimationReferenceAsset HappyRef;
    public AnimationReferenceAsset SurpriseRef;
    public AnimationReferenceAsset SadRef;
    public AnimationReferenceAsset NeutralRef;
    public AnimationReferenceAsset NodRef;
    public AnimationReferenceAsset HeadShakeRef;

    public SpineAni Idle;
    public SpineAni RideLeft;
    public SpineAni RideRight;
    public SpineAni InTheAir;
    public SpineAni Squat;
    public SpineAni WalkLeft;
    public SpineAni WalkRight;
    public SpineAni Happy;
    public SpineAni Surprise;
    public SpineAni Sad;
    public SpineAni Neutral;
    public SpineAni Nod;
    public SpineAni HeadShake;

    public List<SpineAni> emotionAni;

    public SkeletonAnimation skeleton;
    [HideInInspector]
    public SpineTrack TrackMovement, TrackEmotion;
    
    public bool isReady;
    public bool isInitialized;

    /// <summary>
    /// Start only flags the references as usable; the controller is built later by Init.
    /// </summary>
    public void Start()
    {
        isReady = true;
    }

    public override SpineAnimationsController Init()
    {
        // Body animations are registered on track 0 and emotions on track 1, so an emotion can
        // play over walking or idling.
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        RideLeft = actions.AddRef(IdleLeftRef, 0);
        RideRight = actions.AddRef(IdleRightRef, 0);
        InTheAir = actions.AddRef(InAirRef, 0);
        Squat = actions.AddRef(SquatRef, 0);
        WalkLeft = actions.AddRef(WalkLeftRef, 0);
        WalkRight = actions.AddRef(WalkRightRef, 0);
        TrackMovement = actions.GetTrack(0);

        Happy = actions.AddRef(HappyRef, 1);
        Surprise = actions.AddRef(SurpriseRef, 1);
        Sad = actions.AddRef(SadRef, 1);
        Neutral = actions.AddRef(NeutralRef, 1);
        Nod = actions.AddRef(NodRef, 1);
        HeadShake = actions.AddRef(HeadShakeRef, 1);
        TrackEmotion = actions.GetTrack(1);

        // Only Nod, HeadShake and Happy are candidates for the random emotion BasketballAnimal
        // plays when it becomes ready.
        emotionAni = new List<SpineAni>();
        emotionAni.Add(Nod);
        emotionAni.Add(HeadShake);
        emotionAni.Add(Happy);

        isInitialized = true;
        return actions;
    }
}
