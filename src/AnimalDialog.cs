/*
 * Runs a timed conversation between two animals. Init sorts the pair into a left and a right
 * speaker by the angle between them, picks a random Short or Long dialog, starts the first actions
 * and puts the dialog InProgress; Update must then be called each frame to count down the turn
 * timers. In a Short dialog each animal performs one action and leaves when its own timer runs
 * out. In a Long dialog the animals take turns, one acting while the other plays a response, until
 * the chosen number of turns is reached or either animal stops Talking; EndDialog then marks it
 * Completed and drops both references.
 */
using Spine;
using System;
using UnityEngine;

public class AnimalDialog
{
    /// <summary>
    /// Seconds left in each side's current turn; each is rerolled between communicateMin and
    /// communicateMax when that side starts a new action.
    /// </summary>
    private float animalLeftTimer = 1f;
    private float animalRightTimer = 1f;

    private float communicateMin = 2.5f;
    private float communicateMax = 5f;
    /// <summary>
    /// Angle thresholds Init uses to decide which animal is on the left and which is on the right.
    /// </summary>
    private float minCommunicateAngle = 30;
    private float maxCommunicateAngle = 150;

    /// <summary>
    /// Bounds for the number of Long-dialog turns; the integer Random.Range excludes its upper
    /// bound, so a dialog gets 2, 3 or 4 turns.
    /// </summary>
    int minIterations = 2;
    int maxIterations = 5;
    int iterations = 1;

    public AnimalDialogState state;

    private AnimalBehaviour animalLeft;
    private AnimalBehaviour animalRight;

    private DialogType dialogType;
    private DialogAction dialogAction;

    private TrackEntry animalLeftAnimation;
    private TrackEntry animalRightAnimation;

    /// <summary>
    /// Which side is currently playing the response while the other side's timer runs.
    /// </summary>
    private WaitingSide waitingSide;

    /// <summary>
    /// Counts WaitForResponse calls, one per Long-dialog turn, and is compared with iterations in
    /// Update.
    /// </summary>
    private int iterationCount;

    public void Init(AnimalBehaviour _animal1, AnimalBehaviour _animal2, float _angle)
    {
        animalLeftTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        animalRightTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        // Picks a random index below the count of DialogType names, so any declared dialog type
        // can come up.
        dialogType = (DialogType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(DialogType)).Length);
        iterations = UnityEngine.Random.Range(minIterations, maxIterations);

        // Movement tracks are reset so walking animations stop before the dialog animations start.
        _animal1.ResetTrack(_animal1.animList.TrackMovement);
        _animal2.ResetTrack(_animal2.animList.TrackMovement);

        // An angle below 30 keeps the given order and one above 150 swaps it; an angle from 30 to
        // 150 matches neither branch and leaves animalLeft and animalRight as they were.
        if (_angle < minCommunicateAngle)
        {
            animalLeft = _animal1;
            animalRight = _animal2;
        }
        if (_angle > maxCommunicateAngle)
        {
            animalRight = _animal1;
            animalLeft = _animal2;
        }

        // Short dialogs start both animals acting at once; Long dialogs start with the left animal
        // acting and the right one responding.
        if (dialogType == DialogType.Short)
        {
            InitNewDialogAction(animalLeft);
            InitNewDialogAction(animalRight);
        }
        else
        {
            InitNewDialogAction(animalLeft);
            WaitForResponse(animalRight);
        }

        // Each animal is told about its partner before the dialog is marked InProgress.
        _animal1.interactWithOtherAnimal(_animal2);
        _animal2.interactWithOtherAnimal(_animal1);

        StartDialog();
    }

    void Start()
    {
        state = AnimalDialogState.Dismissed;
    }

    public void StartDialog()
    {
        state = AnimalDialogState.InProgress;
    }

    public void EndDialog()
    {
        state = AnimalDialogState.Completed;
        animalLeft = null;
        animalRight = null;
    }

    /// <summary>
    /// Makes the given animal the responder for this turn: it plays an idle loop facing its
    /// partner, then its directional response and a random emotion, records its side in waitingSide
    /// and counts one more turn.
    /// </summary>
    private void WaitForResponse(AnimalBehaviour _animal)
    {
        SpineAni response_ani;

        // The left animal faces right toward its partner and the right animal faces left.
        if (_animal == animalLeft)
        {
            response_ani = _animal.animList.GetResponseAnimByDirection(Direction.Right);
            animalLeft.PlayAnimation(_animal.animList.IdleRight, true);
            waitingSide = WaitingSide.Left;
        }
        else
        {
            response_ani = _animal.animList.GetResponseAnimByDirection(Direction.Left);
            animalRight.PlayAnimation(_animal.animList.IdleLeft, true);
            waitingSide = WaitingSide.Right;
        }

        _animal.PlayAnimation(response_ani, true);

        _animal.PlayRandomAnimation(_animal.animList.actionCommunicationEmotions, true);

        // With iterations of 3, Init's call makes this 1 and two timer expiries in Update raise it
        // to 3, so the next expiry ends the dialog.
        iterationCount++;
    }

    /// <summary>
    /// Starts one acting turn for the given animal: rerolls that side's timer, chooses an action
    /// and plays the matching animations facing the partner.
    /// </summary>
    private void InitNewDialogAction(AnimalBehaviour _animal)
    {
        DialogAction dialog_act = (DialogAction)UnityEngine.Random.Range(0, Enum.GetNames(typeof(DialogAction)).Length);
        // The timer is rerolled before CommunicateEmoji reads it, so the emoji is given this
        // turn's new length.
        if (_animal == animalLeft) animalLeftTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        else animalRightTimer = UnityEngine.Random.Range(communicateMin, communicateMax);

        // Long dialogs always override the random choice with Emoji.
        if (dialogType == DialogType.Long)
        {
            dialog_act = DialogAction.Emoji;
        }
        SpineAni anim;

        switch (dialogType)
        {
            case DialogType.Short:
                {
                    switch (dialog_act)
                    {
                        case DialogAction.Animation:
                            {
                                if (_animal == animalLeft)
                                {
                                    anim = animalLeft.animList.GetAnimByDirection(Direction.Right);
                                    animalLeft.PlayAnimation(anim);
                                }
                                else
                                {
                                    anim = animalRight.animList.GetAnimByDirection(Direction.Left);
                                    animalRight.PlayAnimation(anim);
                                }

                                // After the directional animation, an Idle loop, a random
                                // communication emotion and a Neutral loop follow on the animal.
                                _animal.animController.AddToPlaySequence(_animal.animList.Idle, true);
                                _animal.PlayRandomAnimation(_animal.animList.actionCommunicationEmotions);
                                _animal.animController.AddToPlaySequence(_animal.animList.Neutral, true);
                                break;
                            }

                        case DialogAction.Emoji:
                            {
                                CommunicateEmoji(_animal);
                                if (_animal == animalLeft)
                                {
                                    anim = animalLeft.animList.GetAnimByDirection(Direction.Right);
                                    animalLeft.PlayAnimation(anim, true);
                                }
                                else
                                {
                                    anim = animalRight.animList.GetAnimByDirection(Direction.Left);
                                    animalRight.PlayAnimation(anim, true);
                                }

                                _animal.animController.PlayRandomAni(_animal.animList.actionCommunicationEmotions);
                                _animal.animController.AddToPlaySequence(_animal.animList.Neutral, true);
                                break;
                            }
                    }
                    break;
                }

            case DialogType.Long:
                {
                    switch (dialog_act)
                    {
                        case DialogAction.Animation:
                            {
                                if (_animal == animalLeft)
                                {
                                    anim = animalLeft.animList.GetAnimByDirection(Direction.Right);
                                    animalLeft.PlayAnimation(anim, true);
                                }
                                else
                                {
                                    anim = animalRight.animList.GetAnimByDirection(Direction.Left);
                                    animalRight.PlayAnimation(anim, true);
                                }

                                _animal.PlayRandomAnimation(_animal.animList.actionCommunicationEmotions, true);

                                break;
                            }
                        case DialogAction.Emoji:
                            {
                                CommunicateEmoji(_animal);

                                // In a Long turn the speaker loops Talk while its emoji is shown,
                                // followed by an idle loop facing its partner.
                                _animal.PlayAnimation(_animal.animList.Talk, true);

                                if (_animal == animalLeft)
                                {
                                    animalLeft.PlayAnimation(animalLeft.animList.IdleRight, true);
                                }
                                else
                                {
                                    animalRight.PlayAnimation(animalRight.animList.IdleLeft, true);
                                }

                                break;
                            }
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// Shows a random mind-bubble emoji for as long as the animal's current turn timer and plays
    /// the conversation sound at the animal's x position.
    /// </summary>
    public void CommunicateEmoji(AnimalBehaviour _animal)
    {
        float emoji_time = animalRightTimer;
        if (_animal == animalLeft)
            emoji_time = animalLeftTimer;

        _animal.mindBubble.ShowEmoji(UnityEngine.Random.Range(0, Enum.GetNames(typeof(MindBubbleEmoji)).Length), emoji_time);

        SoundController.instance.PlaySound(Sounds.AnimalConversation, 1f, true, _animal.transform.position.x);
    }

    /// <summary>
    /// Advances an InProgress dialog by one frame; dialogs in any other state are left untouched.
    /// </summary>
    public void Update()
    {
        switch (state)
        {
            case AnimalDialogState.InProgress:
                {
                    switch (dialogType)
                    {
                        // In a Short dialog each side counts down on its own; when a timer expires
                        // the animal goes back to walking and is dropped, and an animal that has
                        // stopped Talking is dropped without being told to walk.
                        case DialogType.Short:
                            if (animalLeft != null)
                            {
                                animalLeftTimer -= Time.deltaTime;
                                if (animalLeftTimer <= 0)
                                {
                                    animalLeft.SetWalkstate();
                                    animalLeft = null;
                                    // Returning here skips the right side and the completion check
                                    // until the next frame.
                                    return;
                                }

                                if (animalLeft.state != AnimalState.Talking)
                                {
                                    animalLeft = null;
                                }
                            }

                            if (animalRight != null)
                            {
                                animalRightTimer -= Time.deltaTime;
                                if (animalRightTimer <= 0)
                                {
                                    animalRight.SetWalkstate();
                                    animalRight = null;
                                    return;
                                }

                                if (animalRight.state != AnimalState.Talking)
                                {
                                    animalRight = null;
                                }
                            }

                            // The dialog completes only once both sides have been dropped.
                            if (animalLeft == null && animalRight == null)
                            {
                                EndDialog();
                            }
                            break;

                        case DialogType.Long:
                            // A Long dialog ends as soon as either animal stops Talking, and the
                            // one still talking is sent back to walking.
                            if (animalLeft != null && animalRight != null)
                            {
                                if (animalRight.state != AnimalState.Talking)
                                {
                                    animalLeft.SetWalkstate();
                                    EndDialog();
                                    break;
                                }

                                if (animalLeft.state != AnimalState.Talking)
                                {
                                    animalRight.SetWalkstate();
                                    EndDialog();
                                    break;
                                }

                                // Only the acting side's timer runs: when the left side waits, the
                                // right timer counts down, and the reverse. On expiry the dialog
                                // ends if the turn count is reached; otherwise the roles swap, the
                                // responder gets a new action and the former actor waits.
                                switch (waitingSide)
                                {
                                    case WaitingSide.Left:
                                        {
                                            animalRightTimer -= Time.deltaTime;
                                            if (animalRightTimer <= 0f)
                                            {
                                                if (iterationCount >= iterations)
                                                {
                                                    animalLeft.SetWalkstate();
                                                    animalRight.SetWalkstate();
                                                    EndDialog();
                                                    // This break leaves the waitingSide switch, so no
                                                    // new turn starts after EndDialog.
                                                    break;
                                                }

                                                InitNewDialogAction(animalLeft);
                                                WaitForResponse(animalRight);
                                            }
                                            break;
                                        }

                                    case WaitingSide.Right:
                                        {
                                            animalLeftTimer -= Time.deltaTime;
                                            if (animalLeftTimer <= 0f)
                                            {
                                                if (iterationCount >= iterations)
                                                {
                                                    animalLeft.SetWalkstate();
                                                    animalRight.SetWalkstate();
                                                    EndDialog();
                                                    break;
                                                }

                                                InitNewDialogAction(animalRight);
                                                WaitForResponse(animalLeft);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                    }
                    break;
                }
        }
    }
}
