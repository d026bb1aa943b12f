/*
 * Runs a two-seat seesaw. While both seats are equipped, the pivot tilts toward the current side,
 * and when the tilt passes rotationLimit the animal in the active seat jumps along a one-second
 * parabola, spinning by any queued trick angle. Landing flips side, so the seats alternate.
 */
using System;
using UnityEngine;

public class ToySeesaw : MonoBehaviour
{
    /// <summary>
    /// A value of 1 makes seat 1 active and raises rot; -1 makes seat 0 active and lowers it.
    /// </summary>
    public int side = 1;
    public Transform pivotTransform;
    public float rotationLimit = 15f;
    public float speedMultiplier = 2f;
    public float jumpVelocity = 5f;
    private float gravity = -9.81f;
    public float jumpHeight = 2f;
    private float rot;
    private int jumps;
    private float midairY;
    private bool midair;
    private float jumpTimer;
    public float noInteractionTimer;
    public ToySeesawBase[] seats;
    public float[] trickRotations;
    private float trickRotation;
    private float queuedTrickRotation;
    private float animalRotation;

    private void Start()
    {
        // With side 1, the first swing crosses the full range, for example 30 degrees at 2 per
        // second, taking 15 seconds.
        rot = -rotationLimit;
        pivotTransform.eulerAngles = new Vector3(0f, 0f, rot);
    }

    public void OnTouch(DorvaraTouch touch)
    {
        // Randomising the seated animals' equipedTimer staggers when ToySeesawBase removes them.
        for (int i = 0; i < 2; i++)
        {
            if (seats[i].state == ToyState.Equipped)
            {
                seats[i].equipedTimer = UnityEngine.Random.Range(0f, 1f);
            }
        }
        for (int j = 0; j < 2; j++)
        {
            if (seats[j].state != ToyState.Equipped)
            {
                return;
            }
        }
        // The trick is only queued here; the next launch moves it into trickRotation and clears
        // the queue.
        queuedTrickRotation = trickRotations[UnityEngine.Random.Range(0, trickRotations.Length)];
    }

    public void Update()
    {
        bool bothSeated = true;
        for (int seat = 0; seat < 2; seat++)
        {
            if (seats[seat].state != ToyState.Equipped)
            {
                bothSeated = false;
                break;
            }
        }
        int activeSeat = (side > 0 ? 1 : 0);
        if (seats[activeSeat].state != ToyState.Equipped)
        {
            return;
        }
        if (midair)
        {
            jumpTimer += Time.deltaTime;
            midairY = World.Parabola(Vector3.zero, Vector3.zero, jumpHeight, jumpTimer).y;
            // The spin grows linearly over the jump, so a trick of 360 makes one full turn by
            // landing.
            animalRotation = trickRotation * jumpTimer;
            if (jumpTimer >= 1f)
            {
                animalRotation = 0f;
                midairY = 0f;
                midair = false;
                side = -side;
                seats[activeSeat].animal.animController.PlayAni(seats[activeSeat].animal.animList.Idle, true);
            }
        }
        else if (bothSeated)
        {
            // The pivot is written before rot changes, so a clamped angle is shown on the next
            // frame.
            pivotTransform.eulerAngles = new Vector3(0f, 0f, rot);
            rot += Time.deltaTime * speedMultiplier * side;
            if (Mathf.Abs(rot) > rotationLimit)
            {
                // For example, with limit 15 and side 1, rot of 15.02 clamps to 15 and launches
                // seat 1.
                rot = rotationLimit * side;
                midairY = 0f;
                midair = true;
                jumpTimer = 0f;
                trickRotation = queuedTrickRotation;
                queuedTrickRotation = 0f;
                seats[activeSeat].animal.animController.PlayAni(seats[activeSeat].animal.animList.InTheAir, true);
                SoundController.instance.PlaySound(Sounds.AnimalJump, 2f, true, transform.position.x, 0f);
            }
        }
        for (int i = 0; i < 2; i++)
        {
            if (seats[i].state == ToyState.Equipped)
            {
                // Every seated animal sits 0.6 above its seat; only the active one gets the jump
                // height.
                seats[i].animal.transform.position = seats[i].transform.position + ((activeSeat == i) ?
                    (Vector3.up * midairY) : Vector3.zero) + Vector3.up * 0.6f;
                seats[i].animal.transform.rotation = ((activeSeat == i) ? Quaternion.Euler(0f, 0f, animalRotation) : Quaternion.identity);
            }
        }
    }
}
