/*
 * Timeline clip that builds one playable per instance from the template behaviour holding the flip
 * flags; ClipCaps.None gives it no blending, looping, speed or extrapolation support.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.Serialization;

[Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset
{
    public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour();

    public ClipCaps clipCaps{
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable( PlayableGraph graph, GameObject owner )
    {
        return ScriptPlayable<SpineSkeletonFlipBehaviour>.Create( graph, template );
    }
}
