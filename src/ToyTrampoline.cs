/*
 * Trampoline toy. When an equip finishes, it ignores collision between animal and trampoline,
 * doubles the animal's animation speed, raises its pivot by 0.6 and starts the first jump. Each
 * EquipedUpdate advances the jump phase along a parabola from the snap point back to itself, and
 * when the phase reaches 1 the next jump starts. StartJump applies any bonus picked by a touch,
 * adding rotation and height, and after jumpCount jumps it begins removal. BeginRemove and
 * EndRemove undo the pivot shift, rotation and collision ignoring.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToyTrampoline : ToyBase
{
	public int jumpCount = 5;
    float finalJumpHeight;
	public float trampolineJumpSpeed = 1.5f;
	public float trampolineJumpHeight = 1.5f;
    float bonusRotation;
    float currentRotation;
    public AnimationClip trampolineAnimation;
    float jumpAnimPhase;
    int jumpCounter = 0;
    /// <summary>
    /// Added on bonus jumps, so the default height of 1.5 becomes 2.5.
    /// </summary>
    float bonusJumpHeight = 1f;

	private BonusAction bonusAction;
	private bool rotate = false;

	/// <summary>
	/// Maps each bonus action to the degrees it spins the animal during one jump.
	/// </summary>
	public List<KeyValuePair<BonusAction, int>> bonusPairs;
	private BonusAction prevBonusAction;

	public override void Awake () {
        base.Awake();
		bonusPairs = new List<KeyValuePair<BonusAction, int>>();
		bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.Rotate180, 180));
		bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.Rotate360, 360));
		bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.RotateNegative360, -360));
		bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.Rotate720, 720));

		bonusAction = BonusAction.None;
	}

    public bool AnimateJump(Vector3 _startPos, Vector3 _endPos)
    {
        // The phase grows by trampolineJumpSpeed per second, so at 1.5 one jump takes about 0.67
        // s.
        jumpAnimPhase += Time.deltaTime * trampolineJumpSpeed;
        // The 0.6 lift matches the pivot raise made in EndEquip.
        animalGameObject.transform.position = World.Parabola(_startPos, _endPos, finalJumpHeight, jumpAnimPhase) + Vector3.up * 0.6f;
        if (rotate)
        {
            // The target angle moves linearly from currentRotation by bonusRotation over the jump;
            // with 360, phase 0.5 aims at 180. The Slerp factor phase*2 reaches 1 halfway through
            // the jump.
            Quaternion targetRotation = Quaternion.Euler(new Vector3(0, 0, jumpAnimPhase*bonusRotation + currentRotation));
            animal.transform.rotation = Quaternion.Slerp(animal.transform.rotation, targetRotation, jumpAnimPhase*2);
        }
        if (jumpAnimPhase >= 1)
        {
            // Snaps to the end point so an overshoot of the phase doesn't leave the animal off its
            // landing spot.
            animalGameObject.transform.position = _endPos + Vector3.up * 0.6f;
            return true;
        }
        return false;
    }
    public override void EndEquip()
    {
        base.EndEquip();
        Physics.IgnoreCollision(animal.myCollider, myCollider, true);
        animalGameObject.GetComponent<SphereCollider>().enabled = true;
        animal.animList.TrackMovement.setTimeScale(2);
        animal.animList.TrackEmotion.setTimeScale(2);
        animal.transform.position += transform.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.up * -0.6f;

        StartJump();
    }

    void StartJump()
    {
        SoundController.instance.PlaySound(Sounds.TrampolineHit, 1, true,transform.position.x);
        finalJumpHeight = trampolineJumpHeight;
        rotate = false;
        currentRotation = 0;
        // A Rotate180 jump leaves the animal upside down. The next jump therefore starts from -180
        // and repeats Rotate180 to turn it upright, then clears prevBonusAction so the correction
        // doesn't repeat.
        if(prevBonusAction == BonusAction.Rotate180)
        {
            currentRotation = -180f;
            bonusAction = BonusAction.Rotate180;
        }
        // With no bonus nothing matches and bonusRotation keeps its old value, but rotate stays
        // false, so it is not used.
        foreach (KeyValuePair<BonusAction, int> pair in bonusPairs)
        {
            if(bonusAction == pair.Key)
            {
                bonusRotation = pair.Value;
            }
        }
		if (bonusAction != BonusAction.None)
        {
            SoundController.instance.PlaySound(Sounds.AnimalYaaYY, 1, false);
            if (prevBonusAction == BonusAction.Rotate180)
            {
                prevBonusAction = BonusAction.None;
            }
            else
            {
                prevBonusAction = bonusAction;
            }
			animal.EnableRotation();
            finalJumpHeight += bonusJumpHeight;
			bonusAction = BonusAction.None;
            rotate = true;
            // A bonus resets the jump count, which extends the animal's stay.
            jumpCounter = 0;
		}
        if (animator != null && trampolineAnimation != null)
            animator.Play(trampolineAnimation.name);

        animal.animController.PlayAni(animal.animList.Squat, false);
        animal.animController.AddToPlaySequence(animal.animList.InTheAir, true);

        // Checked before the increment. With jumpCount 5, calls see counters 0 to 4 and the sixth
        // call, at 5, begins removal.
        if (jumpCounter >= jumpCount)
        {
            BeginRemove();
            jumpCounter = 0;
        }
        jumpCounter++;
    }

    public override void BeginRemove()
    {
        base.BeginRemove();
        jumpAnimPhase = 0;
        // Reverses the pivot raise done in EndEquip.
        animal.transform.position -= transform.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.zero;
		animal.DisableRotation();
    }
    public override void EndRemove()
    {
        Physics.IgnoreCollision(animal.myCollider, myCollider, false);
        base.EndRemove();
    }

    public override void EquipedUpdate()
    {
        // Start and end are the same point, so the animal bounces in place.
        if (AnimateJump(toySnapPosition.transform.position, toySnapPosition.transform.position))
        {
            jumpAnimPhase = 0;
            StartJump();
            // rotate now describes the jump that just started, so a jump without a bonus begins
            // upright.
            if(!rotate)
                animalGameObject.transform.rotation = Quaternion.identity;
		}
    }
    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);
        // Casts an integer from 0 to 3 to BonusAction; StartJump applies it on the next jump.
        bonusAction = (BonusAction)Random.Range(0, 4);
    }
}
