/*
 * Treadmill toy. A forced equip, or the first touch while auto-equipped, starts the running
 * animations. Each touch raises the speed of both toy and animal. The touch that brings
 * clickCounter to clickLimit switches to a crazy run at 3x, and one more touch throws the animal
 * off with physics. Normal removal only passes once canRemove is set, which happens when time in
 * the toy reaches timeInToy in Auto mode, or when a skeleton animation completes after that time.
 */
using UnityEngine;

public class ToyTreadmill : ToyBase
{
	public int clickLimit = 6;
	AnimationListTreadmill animList;
	
	bool isMaxSpeed = false;
    bool canRemove = false;

	public override void Awake()
	{
        base.Awake(); 
		clickCounter = 0;
		isMaxSpeed = false;
	}
	void Start()
	{
		animList = (AnimationListTreadmill)GetComponent(typeof(AnimationListTreadmill));
		
		animList.skeleton.Initialize(false);

		animController = animList.Init();
        // The treadmill idles until something starts it.
        StopToyAnimation();
	}

    public override void EndEquip()
    {
        base.EndEquip();
        // An Auto equip leaves the treadmill idle; only a forced equip starts it running.
        if (equipType == EquipType.Force)
        {
            clickCounter = 0;
            isMaxSpeed = false;
            BeginToyAnimation();
            BeginAnimalAnimation();
            IncreaseSpeed();
        }
        canRemove = false;
    }

    public override void EndRemove()
	{
		base.EndRemove();
        StopToyAnimation();
    }

    public override void BeginToyAnimation()
    {
        animController.PlayAni(animList.RunNormal, true);
        animList.TrackMovement.setTimeScale(1);
    }

    void BeginAnimalAnimation()
    {
        animal.animController.PlayAni(animal.animList.WalkRight, true);
        animController.PlayAni(animList.RunNormal, true);
        // Adds a handler on each call. Once equipedTimer has reached timeInToy, any animation
        // completion on the toy's skeleton allows removal.
        animController.skeletonAnimation.AnimationState.Complete += delegate
        {
            if(equipedTimer >= timeInToy)
                canRemove = true;
        };
        animList.TrackMovement.setTimeScale(1);
    }

    public override void StopToyAnimation()
    {
		animController.PlayAni(animList.Idle, true);
    }

	void RemoveWithForce()
	{
		animalGameObject.GetComponent<AnimalBehaviour>().enabled = true;

        animalGameObject.transform.SetParent(World.instance.gameParent, true);
		
		animalGameObject.GetComponent<SphereCollider>().enabled = true;
		
		animal.EnableRagdoll();
		
		animal.EnableRotation();
		
		animal.delayFrame = true;
		
		// rot, times 3, is applied as a velocity change of (-4.5, 3.3, 0), and force is applied as
		// a torque about -z.
		Vector3 rot = new Vector3(-1.5f, 1.1f, 0);
		Vector3 force = new Vector3(0, 0, -1);
		animal.rb.AddTorque(force, ForceMode.VelocityChange);
		animal.rb.AddForce(rot * 3, ForceMode.VelocityChange);
		// Stops the launched animal from colliding with the treadmill.
		Physics.IgnoreCollision(animal.myCollider, myCollider);
		// Sets Removed directly instead of going through BeginRemove.
		state = ToyState.Removed;
        animal.animList.TrackMovement.setTimeScale(1);
        StopToyAnimation();
        animal.animController.PlayAni(animal.animList.EyesClose, false);
        animal.animController.PlayAni(animal.animList.Idle, true);
        clickCounter = 0;
        isMaxSpeed = false;
        animal.SetState(AnimalState.PhysicsTakeOver);
    }
    public override void BeginRemove()
    {
        if (!canRemove)
            return;
        base.BeginRemove();
        animal.animList.TrackMovement.setTimeScale(1);
        StopToyAnimation();
        clickCounter = 0;
        equipedTimer = 0;
    }
    public override void EquipedUpdate()
	{
        equipedTimer += Time.deltaTime;
        // In Force mode BeginRemove returns early each frame until the Complete handler sets
        // canRemove.
        if (equipedTimer >= timeInToy) {
            if (equipType == EquipType.Auto)
                canRemove = true;
            BeginRemove();
        }
	}

	void IncreaseSpeed()
	{
		clickCounter++;

        if (animList != null && animList.TrackMovement != null)
        {
            // With clickLimit 6, each press adds 0.2; at 3 presses the toy runs at 1.6 and the
            // animal at 2.1.
            float animTime = ((1.2f / clickLimit) * clickCounter);
            // Every press restarts the time-in-toy countdown.
            equipedTimer = 0;
            // isMaxSpeed was set on an earlier press, so this press throws the animal.
            if (isMaxSpeed)
            {
                RemoveWithForce();
                return;
            }

            if (clickCounter >= clickLimit)
            {
                isMaxSpeed = true;
                animal.animController.PlayAni(animal.animList.Surprise, false);
                animal.animController.AddToPlaySequence(animal.animList.ToungeOut, true);
                animController.AddToPlaySequence(animList.RunCrazy, true);

                animList.TrackMovement.setTimeScale(3);
                animal.animList.TrackMovement.setTimeScale(3);
            }
            else
            {
                animList.TrackMovement.setTimeScale(1 + animTime);
                animal.animList.TrackMovement.setTimeScale(1.5f + animTime);
            }
        }
    }

	public override void OnTouch(DorvaraTouch _touch)
	{
		base.OnTouch(_touch);

		if (state == ToyState.Equipped)
		{
            // Moves an Auto equip into Force mode and starts the run from zero presses.
            if (equipType == EquipType.Auto)
            {
                clickCounter = 0;
                isMaxSpeed = false;
                BeginToyAnimation();
                BeginAnimalAnimation();
                equipedTimer = 0;
                equipType = EquipType.Force;
            }

            // Uses the count before this press, so the pitch goes 1.0, 1.1, 1.2 and so on.
            float speedPitch = clickCounter / 10f;
            SoundController.instance.PlaySoundCustomPitch(Sounds.TreadmillTurnOn, 1 + speedPitch);
            IncreaseSpeed();
		}
	}
}
