using System.Collections.Generic;
using UnityEngine;

// filled by issue 5
public class AnimalBehaviour : MonoBehaviour
{
    public AnimalAnimationList animList;
    public AnimalData animalData;
    public AnimalLifeTypes lifeType;
    public AnimalState state;
    public AnimalTypes initAs;
    public bool delayFrame;
    public bool forceInit;
    public Collider myCollider;
    public Collider2D touchableCollider;
    public GameObject machinePod;
    public MindBubble mindBubble;
    public Rigidbody rb;
    public Rigidbody2D rb2d;
    public SpineAnimationsController animController;
    public ToyBase activeToy;

    public bool CanInteract() { return false; }
    public void DisableRotation() { }
    public void EnableRagdoll() { }
    public void EnableRotation() { }
    public void Init(AnimalData _animalData) { }
    public void InitBedSeatData(int seat, bool showTimer) { }
    public void InitStart() { }
    public void interactWithOtherAnimal(AnimalBehaviour other) { }
    public void PlayAnimation(SpineAni ani, bool loop = false) { }
    public void PlayRandomAnimation(List<SpineAni> anis, bool loop = false) { }
    public void PutInside(Vector3 pos) { }
    public void ResetTrack(SpineTrack track) { }
    public void SetState(AnimalState _state) { }
    public void SetWalkstate() { }
    public void Toggle2DPhysics(bool on, bool slide) { }
}
