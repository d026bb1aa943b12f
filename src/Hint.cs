/*
 * Plays a hint animation on a timer while enabled. After waitTime seconds it plays the clip, then
 * replays it every repeatInterval seconds. Init fills the repeat timer so the first play comes as
 * soon as the wait ends, and zero arguments keep the inspector values. Only the Time type has any
 * behaviour.
 */
using UnityEngine;

public class Hint : MonoBehaviour {
	public float repeatInterval = 10f;
	public float waitTime = 5f;
	public float repeatIntervalTimer;
	public float waitTimer;

	public Animator animator;
	public AnimationClip animationClip;

	public HintState state;
	public HintType type;


	public void Init(HintType _type, float _repeatInterval = 0f, float _waitTime = 0f){
		if (_repeatInterval != 0f){
			repeatInterval = _repeatInterval;
		}
		if (_waitTime != 0f){
			waitTime = _waitTime;
		}
		type = _type;
		repeatIntervalTimer = repeatInterval;
	}

	public void Enable(){
		state = HintState.Enable;
	}

	public void Disable(){
		state = HintState.Disable;
	}
	public void ResetWaitTimer(){
		waitTimer = 0f;
	}
	public void ResetRepeatTimer(){
		repeatIntervalTimer = 0f;
	}

	public void DestroyHint(){
		state = HintState.Destroy;
		Destroy (this);
	}

	void Update(){

		switch(state){
			case HintState.Enable:
				switch (type){


				case HintType.Time:
					waitTimer += Time.deltaTime;
					if (waitTimer >= waitTime){
						repeatIntervalTimer += Time.deltaTime;
						if (repeatIntervalTimer >= repeatInterval){
							animator.Play(animationClip.name);
							ResetRepeatTimer();
						}
					}
					break;
				}
				break;
		}
	}
}
