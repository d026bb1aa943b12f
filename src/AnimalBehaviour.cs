using System;
using System.Collections.Generic;
using CalneNor;
using UnityEngine;

/// <summary>
/// A grown pet. It walks to the spots World picks for it (the ball while that is interesting),
/// stops to talk with a pet it meets and to eat from the food box, and drops back to the floor when
/// let go above it. The machine holds it InPod; toys and beds switch it off while they hold it; a
/// pet thrown off a toy (PhysicsTakeOver) flies with the speed given to rb until it lands.
/// </summary>
public class AnimalBehaviour : MonoBehaviour
{
    public AnimalAnimationList animList;
    public AnimalData animalData;
    public AnimalLifeTypes lifeType;
    public AnimalState state;
    public AnimalTypes initAs;
    // Set by whoever throws the pet, so the throw starts before the landing check.
    public bool delayFrame;
    // Set for a saved pet: InitStart builds its AnimalData from initAs and lifeType.
    public bool forceInit;
    public Collider myCollider;
    public Collider2D touchableCollider;
    public GameObject machinePod;
    public MindBubble mindBubble;
    public Rigidbody rb;
    public Rigidbody2D rb2d;
    public SpineAnimationsController animController;
    public ToyBase activeToy;
    // The bed seat the pet was given, read by the bed.
    public BedSeatData bedSeatData;

    public float walkSpeed = 1.5f;
    // Pets nearer than this on the floor (x and depth) may talk.
    public float talkDistance = 1.5f;
    public float eatTime = 3;
    public float gravity = 9.81f;

    // x and depth z of where the pet walks.
    Vector2 destination;
    float idleTimer;
    float eatTimer;
    // Set by a dialog, cleared at the next spot: pets walk apart before they talk again.
    bool talked;
    SpineAni moving;
    AnimalDialog dialog;
    AnimalBehaviour partner;

    public void Init(AnimalData _animalData)
    {
        animalData = _animalData;
        initAs = animalData.type;
        lifeType = animalData.lifeType;
    }

    public void InitStart()
    {
        if (forceInit)
        {
            animalData = new AnimalData();
            animalData.Init(initAs, lifeType);
            animalData.id = SavedData.GetInt(initAs + "Number", 0);
        }
        animController = animList.Init();
        animList.skeleton.Skeleton.SetSkin(initAs.ToString());
        SetWalkstate();
    }

    void OnEnable()
    {
        // Whatever held the pet played its own animations.
        moving = null;
    }

    void OnDisable()
    {
        // A toy or bed took the pet, in the room: the dialog it runs would stand still, so the
        // other pet walks on.
        if (dialog != null && gameObject.activeInHierarchy && dialog.state == AnimalDialogState.InProgress)
        {
            dialog.EndDialog();
            partner.SetWalkstate();
        }
    }

    /// <summary>A pet may be picked up, fed and dropped unless a toy or bed holds it or it flies.</summary>
    public bool CanInteract()
    {
        return enabled && state != AnimalState.PhysicsTakeOver;
    }

    public void SetState(AnimalState _state)
    {
        if (_state == AnimalState.Walking)
        {
            SetWalkstate();
            return;
        }
        state = _state;
    }

    public void SetWalkstate()
    {
        state = AnimalState.Walking;
        myCollider.enabled = true;
        rb.isKinematic = false;
        rb.useGravity = true;
        animController.ResetTrack(animList.TrackEmotion);
        moving = null;
        idleTimer = 0;
        destination = World.newDestinationWithClearPath(this);
    }

    public void interactWithOtherAnimal(AnimalBehaviour other)
    {
        state = AnimalState.Talking;
        talked = true;
        moving = null;
        // The dialog's Left and Right animations turn the pet.
        animList.transform.localScale = Vector3.one;
    }

    /// <summary>Food from the food box: the pet stops and eats for eatTime, then walks on.</summary>
    public void Eat()
    {
        SetWalkstate();
        eatTimer = eatTime;
        Play(animList.Idle);
        PlayAnimation(animList.ToungeOut, true);
    }

    /// <summary>Into a machine pod: it stays there, still, until the machine or a drag lets it out.</summary>
    public void PutInside(Vector3 pos)
    {
        state = AnimalState.InPod;
        transform.position = pos;
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        myCollider.enabled = false;
        animList.transform.localScale = Vector3.one;
        Play(animList.Idle);
    }

    public void InitBedSeatData(int seat, bool showTimer)
    {
        bedSeatData = new BedSeatData(seat, showTimer, false);
    }

    public void EnableRagdoll()
    {
        rb.isKinematic = false;
        rb.useGravity = true;
        myCollider.enabled = true;
    }

    public void EnableRotation()
    {
        rb.constraints = RigidbodyConstraints.None;
    }

    public void DisableRotation()
    {
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        rb.angularVelocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// The slide works in 2D: on, the 3D body rests and rb2d slides when slide is set (else it
    /// holds the pet); off, rb2d stops upright and the 3D body takes over again.
    /// </summary>
    public void Toggle2DPhysics(bool on, bool slide)
    {
        rb.isKinematic = on;
        myCollider.enabled = !on;
        rb2d.isKinematic = !(on && slide);
        if (!on)
        {
            rb2d.velocity = Vector2.zero;
            rb2d.angularVelocity = 0;
            rb2d.rotation = 0;
        }
    }

    public void ResetTrack(SpineTrack track)
    {
        animController.ResetTrack(track);
    }

    public void PlayAnimation(SpineAni ani, bool loop = false)
    {
        animController.PlayAni(ani, loop);
    }

    public void PlayRandomAnimation(List<SpineAni> anis, bool loop = false)
    {
        animController.PlayRandomAni(anis, loop);
    }

    // A movement loop, started only when it changes.
    void Play(SpineAni ani)
    {
        if (moving != ani)
        {
            moving = ani;
            PlayAnimation(ani, true);
        }
    }

    void Update()
    {
        // The pet that started a dialog runs it, even after it has left it itself.
        if (dialog != null)
        {
            dialog.Update();
            if (dialog.state != AnimalDialogState.InProgress)
            {
                dialog = null;
            }
        }
        if (delayFrame)
        {
            delayFrame = false;
            return;
        }
        World w = World.instance;
        Vector3 pos = transform.position;
        if (w.draggingAnimal == this)
        {
            // Lifted out of a pod or a dialog; the touch moves it.
            if (state != AnimalState.Walking)
            {
                SetWalkstate();
            }
            Play(animList.InTheAir);
            rb.velocity = Vector3.zero;
            return;
        }
        if (state == AnimalState.InPod)
        {
            return;
        }
        float ground = w.GetYFromZ(pos.z);
        if (state == AnimalState.PhysicsTakeOver || pos.y > ground)
        {
            rb.velocity += Vector3.down * (gravity * Time.deltaTime);
            pos += rb.velocity * Time.deltaTime;
            if (pos.y <= ground)
            {
                pos.y = ground;
                rb.velocity = Vector3.zero;
                DisableRotation();
                moving = null;
                if (state == AnimalState.PhysicsTakeOver)
                {
                    SetWalkstate();
                }
            }
            transform.position = pos;
            return;
        }
        if (state == AnimalState.Talking)
        {
            return;
        }
        if (eatTimer > 0)
        {
            eatTimer -= Time.deltaTime;
            if (eatTimer <= 0)
            {
                ResetTrack(animList.TrackEmotion);
            }
            return;
        }
        Walk(w, pos);
        TryTalk(w);
    }

    void Walk(World w, Vector3 pos)
    {
        // A ball made interesting draws the pets near it at once, not only at their next spot.
        ToyBall ball = w.ball;
        if (ball != null && ball.interestTimer > 0 && Vector3.Distance(ball.transform.position, pos) < 4)
        {
            destination = World.newDestinationWithClearPath(this);
        }
        Vector2 at = new Vector2(pos.x, pos.z);
        Vector2 to = destination - at;
        float step = walkSpeed * Time.deltaTime;
        if (idleTimer > 0)
        {
            idleTimer -= Time.deltaTime;
            Play(animList.Idle);
        }
        else if (to.magnitude <= step)
        {
            at = destination;
            talked = false;
            destination = World.newDestinationWithClearPath(this);
            idleTimer = UnityEngine.Random.Range(1f, 3f);
        }
        else
        {
            at += to.normalized * step;
            if (Mathf.Abs(to.x) > 0.01f)
            {
                animList.transform.localScale = new Vector3(to.x < 0 ? -1 : 1, 1, 1);
            }
            Play(animList.WalkRight);
        }
        transform.position = new Vector3(at.x, w.GetYFromZ(at.y), at.y);
    }

    /// <summary>
    /// A walking pet met on the floor side by side starts a dialog when World allows one. The angle
    /// seats them: under 30 degrees this pet is on the left, over 150 on the right.
    /// </summary>
    void TryTalk(World w)
    {
        foreach (AnimalBehaviour other in w.animals)
        {
            if (talked || other.talked || other == this || !other.enabled || other.state != AnimalState.Walking || other.eatTimer > 0 || w.draggingAnimal == other)
            {
                continue;
            }
            Vector3 d = other.transform.position - transform.position;
            Vector2 flat = new Vector2(d.x, d.z);
            float angle = (float)(Math.Acos(Mathf.Clamp(flat.normalized.x, -1, 1)) * Mathf.Rad2Deg);
            if (flat.magnitude < talkDistance && (angle < 30 || angle > 150) && World.AnimalsCanInteract())
            {
                dialog = new AnimalDialog();
                dialog.Init(this, other, angle);
                partner = other;
                return;
            }
        }
    }
}
