/*
 * Skateboard toy. On Start it sets up the skeleton through AnimationListSkate and plays idle. When
 * an equip finishes, it raises the animal's pivot and starts the ride and tongue-out animations.
 * Every frame it compares the event component's completed-cycle count with a limit that depends on
 * equip type (1 for Auto, 5 for Force) and stops the toy animation when the limit is reached.
 * While equipped, it keeps the animal 0.6 units above the board and begins removal when the event
 * component flags a completed cycle. RaiseAnimalPivot and LowerAnimalPivot shift by the same 0.6,
 * so each raise must be matched by one lower.
 */
using UnityEngine;

public class ToySkate : ToyBase
{
    int maxCyclesForced = 5;
    int maxCyclesAuto = 1;
    ToyAnimationEventSkate animationEvent;
    [HideInInspector]
    public AnimationListSkate animList;
    public Transform skateboard;
	public  AnimationClip defaultIdle;
    public AnimationClip[] tricks;
    public int currentTrick;

    public override void Awake()
    {
        base.Awake();
        animationEvent = spineObject.GetComponent<ToyAnimationEventSkate>();
    }

    void Start()
    {
        animList = (AnimationListSkate)GetComponent(typeof(AnimationListSkate));

        animList.skeleton.Initialize(false);

        animController = animList.Init();
        animController.PlayAni(animList.Idle, false);
    }

    void OnEnable()
    {
        // Re-enabling the object while the toy is equipped restarts the ride animation.
        if (state == ToyState.Equipped)
            BeginToyAnimation();
    }
    public override void BeginEquip(GameObject obj)
    {
        // Clears the event component's counters before the base class starts equipping.
        if (animationEvent != null)
        {
            animationEvent.Reset();
        }
        base.BeginEquip(obj);
    }

    public override void BeginToyAnimation()
    {
        if (animator != null)
        {
            animator.Play("skate_begin");
        }
		animController.PlayAni(animList.RideLeft, false);
    }
    public override void StopToyAnimation()
    {
		if (animator != null)
		{
			animator.Play("skate_end");
		}
		animController.PlayAni(animList.Idle, false);
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);
		if (state == ToyState.Equipped)
		    equipType = EquipType.Force;
        // Random.Range with ints excludes the upper bound, so index 0 is never chosen; with four
        // tricks the result is 1, 2 or 3. Zeroing cyclesCompleted starts the forced cycle count
        // fresh.
        currentTrick = Random.Range(1, tricks.Length);
        animator.SetInteger("trickNum", currentTrick);
        animationEvent.cyclesCompleted = 0;
    }
    public override void EndEquip()
    {
        base.EndEquip();

        // The pivot is raised before the animations start; BeginRemove lowers it again.
        RaiseAnimalPivot();
        BeginToyAnimation();
        BeginAnimalAnimation();
    }

    public void BeginAnimalAnimation()
    {
        animal.animController.PlayAni(animal.animList.ToungeOut, true);
    }

    void RaiseAnimalPivot()
    {
        // Lifts the root 0.6 along the toy's up axis and offsets the first child by -0.6 locally,
        // so the visible body stays roughly in place while the pivot sits higher.
        animal.transform.position += transform.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.up * -0.6f;
    }
    void LowerAnimalPivot()
    {
        animal.transform.position -= transform.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.zero;
    }

    void IsAnimCycleCompleted(int _maxCycles)
    {
        if (animationEvent != null)
            if (animationEvent.cyclesCompleted >= _maxCycles)
            {
                // The count resets before stopping, so the stop happens once per batch of
                // _maxCycles cycles.
                animationEvent.cyclesCompleted = 0;
                StopToyAnimation();
            }
    }

    public override void BeginRemove()
    {
        LowerAnimalPivot();
        base.BeginRemove();
        StopToyAnimation();
        if (animationEvent != null)
        {
            animationEvent.Reset();
        }
    }
    public override void Update()
    {
        base.Update();

        // This runs every frame in any toy state, using whichever equipType is current.
        switch (equipType)
        {
            case EquipType.Auto:
                IsAnimCycleCompleted(maxCyclesAuto);
                break;
            case EquipType.Force:
                IsAnimCycleCompleted(maxCyclesForced);
                break;
            default:
                break;
        }
    }

    public override void EquipedUpdate()
    {
        // The 0.6 offset along the board's up axis matches the pivot raise in RaiseAnimalPivot.
        animalGameObject.transform.position = toySnapPosition.transform.position + skateboard.up * 0.6f;
        animalGameObject.transform.rotation = toySnapPosition.transform.rotation;
        if (animationEvent.isCycleCompleted)
        {
            BeginRemove();
            // The flag is cleared after BeginRemove, so one completed cycle triggers one removal.
            animationEvent.isCycleCompleted = false;
        }
    }
}
