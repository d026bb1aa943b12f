/*
 * Wraps a Spine SkeletonAnimation in numbered tracks. SpineAni pairs an animation reference with a
 * track index. SpineTrack keeps the current TrackEntry and a time scale that it reapplies to each
 * new entry, so pause and continueT keep working across animation changes. GetTrack creates tracks
 * lazily, and most play and clear methods record the resulting entry in the track.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SpineAni {
	public AnimationReferenceAsset refAni;
	public string refAniName;
	public int ind;
	public SpineAni(AnimationReferenceAsset _refAni,int _ind) {
		refAni = _refAni;
		ind = _ind;
	}
	public SpineAni(string _refAni,int _ind) {
		refAniName = _refAni;
		ind = _ind;
	}
}

public class SpineAnimationsController{
	public SkeletonAnimation skeletonAnimation;

	int aniInd;

	public TrackEntry trackableEntry;

	Dictionary<int,SpineTrack> tracks = new Dictionary<int, SpineTrack>();

	public SpineAnimationsController(SkeletonAnimation skeleton){
		skeletonAnimation = skeleton;
		aniInd = 0;
	}

	public SpineTrack GetTrack(int ind){
		SpineTrack sTrack;
		if (!tracks.TryGetValue(ind, out sTrack)){
			sTrack = new SpineTrack (ind);
			// The empty entry gives the new track a TrackEntry from the start, so pause or
			// setTimeScale has an entry to act on.
			sTrack.setAnimation (skeletonAnimation.AnimationState.AddEmptyAnimation (ind, 0, 0));
			tracks.Add (ind,sTrack);

			return sTrack;
		}
		else{
			return sTrack;
		}
	}

	public TrackEntry AddToPlaySequence(SpineAni ani , bool loop = false, float delay = 0){
		SpineTrack track = GetTrack(ani.ind);
		// The queued entry is returned but not stored in the track, which keeps its previous entry
		// until PlayAni or a clear replaces it.
		return skeletonAnimation.AnimationState.AddAnimation(track.index,ani.refAni,loop,delay);
	}



	public void TrackEntry(TrackEntry _entry){
		trackableEntry = _entry;
	}

	public void PlayAniFromRef(AnimationReferenceAsset ani, bool loop = false){
	}

	public TrackEntry PlayAni(SpineAni ani , bool loop = false){
		SpineTrack track = GetTrack(ani.ind);
		TrackEntry entry = skeletonAnimation.AnimationState.SetAnimation (ani.ind, ani.refAni, loop);
		track.setAnimation (entry);

		return entry;

	}

	public void PlayRandomAni(List<SpineAni> anis , bool loop = false){

		// The integer upper bound is exclusive, so every index, including the last, can be chosen.
		int rnd = Random.Range(0,anis.Count);

		SpineAni a = anis[rnd];

		SpineTrack track = GetTrack(a.ind);
		track.setAnimation (skeletonAnimation.AnimationState.SetAnimation (a.ind, a.refAni, loop));
	}

	public void ClearTrack(SpineTrack track){
		skeletonAnimation.AnimationState.ClearTrack(track.index);
		track.setAnimation (skeletonAnimation.AnimationState.AddEmptyAnimation (track.index, 0, 0));
	}

	public void ResetTrack(SpineTrack track){
		skeletonAnimation.AnimationState.ClearTrack(track.index);
		// Returning the bones to setup pose and updating once removes the pose the cleared
		// animation left behind, before the empty animation is queued.
		skeletonAnimation.skeleton.SetToSetupPose ();
		skeletonAnimation.Update (Time.deltaTime); 
		track.setAnimation (skeletonAnimation.AnimationState.AddEmptyAnimation (track.index, 0, 0));
	}

	public void RemoveAnimation(SpineAni animation){
		skeletonAnimation.AnimationState.ClearTrack(animation.ind);
		SpineTrack track = GetTrack(animation.ind);
		skeletonAnimation.skeleton.SetToSetupPose ();
		skeletonAnimation.Update (Time.deltaTime); 
		track.setAnimation (skeletonAnimation.AnimationState.AddEmptyAnimation (track.index, 0, 0));

	}

	/// <summary>
	/// Auto-numbers track indices by giving each call the next index; the overloads with an
	/// explicit index set the counter to one past that index, so the next auto call continues after
	/// it.
	/// </summary>
	public SpineAni AddRef(AnimationReferenceAsset refAni){
		SpineAni ani = new SpineAni (refAni, aniInd);
		aniInd ++;
		return ani;
	}

	public SpineAni AddRef(AnimationReferenceAsset refAni, int _trackInd){
		aniInd = _trackInd+1;
		return new SpineAni (refAni, _trackInd);
	}
	public SpineAni AddRef(string refAni, int _trackInd){
		aniInd = _trackInd+1;
		return new SpineAni (refAni, _trackInd);
	}

	public List<SpineAni> AddRef(List<AnimationReferenceAsset> refAnis,int _trackInd){
		List<SpineAni> anis = new List<SpineAni> ();
		foreach (AnimationReferenceAsset refAni in refAnis) {
			anis.Add(new SpineAni(refAni,_trackInd));
		}
		aniInd = _trackInd+1;
		return anis;
	}




}


public class SpineTrack{
	public TrackEntry track;
	public int index;
	float timeScale;


	public SpineTrack(int ind){
		index = ind;
		timeScale = 1f;
	}

	public void setAnimation(TrackEntry _track){
		track = _track;
		track.TimeScale = timeScale;
	}

	public void pause(){
		track.TimeScale = 0;
	}
	public void continueT(){
		track.TimeScale = timeScale;
	}

	public void setTimeScale(float _timeScale){
		timeScale = _timeScale;
		track.TimeScale = timeScale;
	}

}
