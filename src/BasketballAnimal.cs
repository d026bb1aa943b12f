/*
 * Drives one animal in a basketball mini-game through a state machine: it walks from its
 * off-screen spot to a target, waits as a physics body to be shot, flies, and is then requeued
 * after a scoring shot, walked off screen after landing, or reset if it leaves past a wall.
 * Scripted walking is done in FixedUpdate by lerping with the rigidbody kinematic, while flight
 * and landing are handled by Unity's collision and trigger callbacks, which match object names.
 * The game controller is told to mount the next animal, check the game state or advance the level
 * at each outcome.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class BasketballAnimal : MonoBehaviour
{
    public GameObject shadow;
    public SkeletonAnimation skeleton;
    public Rigidbody rb;
    public BasketballAnimalAnimationList animList;
    public SpineAnimationsController animController;
    public PhysicMaterial ball, animal;
    public Collider myCollider;
    public Transform target, offScreenPos;
    public BasketballAnimalState state;
    public BasketballGameController gameController;

    private Vector3 targetPos, beginPos, startPos;
    /// <summary>
    /// The stay timers measure continuous contact: 0.5 seconds on the ground or 1.5 seconds against
    /// anything else lets the animal change state.
    /// </summary>
    private float defaultMoveTime = 2f, moveTime = 2f, moveTimer, moveForce = 40f, runForce, rotVal,
    collisionStayTime = 0.5f, collisionStayTimer, stuckStayTime = 1.5f, stuckStayTimer;
    /// <summary>
    /// clearShot records that the animal passed through a basket during the current flight;
    /// canSwitchState is set once a contact has lasted long enough.
    /// </summary>
    private bool clearShot, canSwitchState;
    public Vector3 screenLeftPos, screenRightPos;

    public void InitOffSreenPosition(int _index)
    {
        state = BasketballAnimalState.Init;
        clearShot = false;

        // Half the visible width of the orthographic main camera; with size 5 and a 16:9 aspect it
        // is about 8.89, so index 2 starts at x of about -13.49.
        float cameraWidthSide = Camera.main.orthographicSize * Camera.main.aspect;
        screenLeftPos = this.transform.position;
        screenLeftPos.x = -1f - cameraWidthSide - _index * 1.8f;
        screenLeftPos.z = -0.1f;
        screenRightPos = this.transform.position;
        screenRightPos.x = cameraWidthSide + 2f;

        this.transform.position = screenLeftPos;
        beginPos = this.transform.position;
        rb.interpolation = RigidbodyInterpolation.Interpolate;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
        // The walk ends at this copied position, though GoToTarget reads the live target for its
        // walking direction and duration.
        this.targetPos = new Vector3(target.position.x, target.position.y, target.position.z);
        SetAnimalMaterial();
        WalkMode();
    }

    /// <summary>
    /// Walking freezes all rotation; CannonMode leaves z rotation free so the animal can spin in
    /// flight.
    /// </summary>
    public void WalkMode()
    {
        rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    public void CannonMode()
    {
        rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

    public void SetBallMaterial()
    {
        myCollider.material = ball;
    }

    public void SetAnimalMaterial()
    {
        myCollider.material = animal;
    }

    public void GoToTarget(float _time = 2f)
    {
        transform.rotation = Quaternion.identity;
        rb.isKinematic = true;
        rb.useGravity = false;
        startPos = new Vector3(transform.position.x, transform.position.y, -0.1f);
        float diff = target.position.x - startPos.x;
        if (diff < 0)
        {
            animController.PlayAni(animList.WalkLeft, true);
        }
        else
        {
            animController.PlayAni(animList.WalkRight, true);
        }
        // Walks at 3 units per second: a target 6 units away takes 2 seconds, and the movement
        // track runs at 4 times normal speed meanwhile.
        moveTime = Mathf.Abs(diff) / 3f;
        animList.TrackMovement.setTimeScale(moveForce / 10f);
        state = BasketballAnimalState.MoveToTarget;
    }

    void ReadyForCannon()
    {
        // Physics is turned back on, and the movement track returns to normal speed once the
        // animal is idle.
        rb.isKinematic = false;
        rb.useGravity = true;

        animController.PlayAni(animList.Idle, true);
        animController.PlayRandomAni(animList.emotionAni);
        animController.AddToPlaySequence(animList.Neutral, true);
        state = BasketballAnimalState.Ready;
        animList.TrackMovement.setTimeScale(1f);
    }

    public void ShootFromCannon()
    {
        state = BasketballAnimalState.InAir;
        animController.PlayAni(animList.InTheAir, true);
        shadow.SetActive(true);
    }

    /// <summary>
    /// The controller mounts the next animal while this one stays in RemoveFromScreen until
    /// OnCollisionStay sees it settle.
    /// </summary>
    void RemoveFromStage()
    {
        state = BasketballAnimalState.RemoveFromScreen;
        gameController.MountNextAnimal();
    }

    void MoveFromScreen()
    {
        rb.isKinematic = true;
        rb.useGravity = false;
        transform.rotation = Quaternion.identity;
        float diff = this.transform.position.x - screenRightPos.x;
        if (diff < 0)
        {
            animController.PlayAni(animList.WalkLeft, true);
        }
        else
        {
            animController.PlayAni(animList.WalkRight, true);
        }
        // moveTime again follows 3 units per second, and moveTimer and startPos are reset so the
        // lerp starts where the animal lies.
        moveTime = Mathf.Abs(diff) / 3f;
        moveTimer = 0;
        startPos = this.transform.position;
        animController.PlayAni(animList.WalkRight, true);
        animList.TrackMovement.setTimeScale(moveForce / 10f);
        state = BasketballAnimalState.MoveOffScreen;
    }

    void RemovedFromStage()
    {
        state = BasketballAnimalState.Removed;

        // The animal is parked at beginPos with physics off before the controller checks the game
        // state.
        if (BasketballGameController.instance.gamePlayAnimals.Contains(this))
            BasketballGameController.instance.gamePlayAnimals.Remove(this);

        rb.interpolation = RigidbodyInterpolation.None;
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.velocity = new Vector3(0, 0, 0);
        this.transform.position = beginPos;

        BasketballGameController.instance.CheckGameState();
    }

    void AddToQue()
    {
        // Removing and re-adding moves this animal to the end of gamePlayAnimals; if it was absent
        // it is simply added.
        clearShot = false;
        gameController.gamePlayAnimals.Remove(this);
        gameController.gamePlayAnimals.Add(this);
        gameController.MountNextAnimal();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Both contact timers restart on every new collision, so only an unbroken contact counts
        // toward canSwitchState.
        collisionStayTimer = 0;
        stuckStayTimer = 0;

        if (state == BasketballAnimalState.InAir
            || state == BasketballAnimalState.RemoveFromScreen
            || state == BasketballAnimalState.AddToRow)
            SoundController.instance.PlaySound(Sounds.BallHit, 1f);

        // Touching the ground while still InAir means the flight never reached AddToRow, so the
        // animal leaves the stage.
        if (collision.gameObject.name == "Ground")
        {
            switch (state)
            {
                case BasketballAnimalState.InAir:
                    {
                        RemoveFromStage();
                        break;
                    }
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.name == "Ground")
        {
            collisionStayTimer += Time.deltaTime;
            if (collisionStayTimer >= collisionStayTime)
            {
                canSwitchState = true;
                collisionStayTimer = 0;
            }
        }
        else
        {
            stuckStayTimer += Time.deltaTime;
            if (stuckStayTimer >= stuckStayTime)
            {
                canSwitchState = true;
                stuckStayTimer = 0;
            }
        }

        // Once the animal has settled or stuck, a missed shot zeroes its motion and walks off
        // screen, while a scoring shot raises the level, moves the progress display, sets up the
        // level and requeues the animal.
        switch (state)
        {
            case BasketballAnimalState.RemoveFromScreen:
                {
                    if (canSwitchState)
                    {
                        canSwitchState = false;
                        rb.angularVelocity = Vector3.zero;
                        rb.velocity = Vector3.zero;
                        MoveFromScreen();
                        BasketballGameController.instance.CheckGameState();
                    }
                    break;
                }

            case BasketballAnimalState.AddToRow:
                {
                    if (canSwitchState)
                    {
                        canSwitchState = false;
                        rb.angularVelocity = Vector3.zero;
                        rb.velocity = Vector3.zero;
                        BasketballGameController.instance.IncreaseLevel();
                        BasketballGameController.instance.progress.MoveToNewPos();
                        BasketballGameController.instance.InitLevel();
                        AddToQue();
                    }
                    break;
                }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        switch (state)
        {
            case BasketballAnimalState.InAir:
                {
                    // Passing any of the three basket triggers marks the shot clear; the reward
                    // trigger pays out only if that happened earlier in the same flight.
                    if (other.gameObject.name == "basketLarge" || other.gameObject.name == "basketMedium" || other.gameObject.name == "basketSmall")
                        clearShot = true;
                    if (other.gameObject.name == "reward")
                    {
                        if (clearShot)
                        {
                            BasketballGameController.instance.coinsBar.AddCoins(BasketballGameController.instance.reward.coinValue, other.gameObject.transform.position);
                            SoundController.instance.PlaySound(Sounds.BoxOpen, 1f);
                            BasketballGameController.instance.reward.Hide();
                            Instantiate(BasketballGameController.instance.coinHitFX, BasketballGameController.instance.reward.transform.position, Quaternion.identity);
                            // AddToRow takes the animal out of the InAir checks, so the reward
                            // cannot pay twice and a later ground contact does not remove it.
                            state = BasketballAnimalState.AddToRow;
                            clearShot = false;
                        }
                    }
                    break;
                }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Cannon")
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.1f);

        }
        // Crossing a wall trigger in flight removes the animal at once and mounts the next one.
        if (other.gameObject.name == "LeftWallTrigger" || other.gameObject.name == "RightWallTrigger")
        {
            switch (state)
            {
                case BasketballAnimalState.InAir:
                    {
                        RemovedFromStage();
                        gameController.MountNextAnimal();
                        break;
                    }
            }
        }
    }

    private void FixedUpdate()
    {
        switch (state)
        {
            case BasketballAnimalState.MoveToTarget:
                {
                    // Inside FixedUpdate, Time.deltaTime gives the fixed step, and Vector3.Lerp
                    // clamps its fraction, so the position stops at the end point even if the
                    // timer overshoots before the snap below.
                    moveTimer += Time.deltaTime;
                    this.transform.position = Vector3.Lerp(startPos, targetPos, (moveTimer / moveTime));
                    if (moveTimer >= moveTime)
                    {
                        moveTimer = 0;
                        this.transform.position = targetPos;
                        ReadyForCannon();
                    }
                    break;
                }

            case BasketballAnimalState.MoveOffScreen:
                {
                    moveTimer += Time.deltaTime;
                    this.transform.position = Vector3.Lerp(startPos, screenRightPos, (moveTimer / moveTime));
                    if (moveTimer >= moveTime)
                    {
                        moveTimer = 0;
                        // The walk heads for screenRightPos, but the animal is snapped back to
                        // beginPos before RemovedFromStage resets its physics.
                        this.transform.position = beginPos;
                        RemovedFromStage();
                    }
                    break;
                }
        }
    }

    void Update()
    {
        // Init sets isInitialized, so this runs only until the first Init after the list has
        // flagged itself ready.
        if (animList.isReady && !animList.isInitialized)
        {
            animController = animList.Init();
            animController.PlayAni(animList.Idle, true);
            state = BasketballAnimalState.Ready;
        }
    }
}
