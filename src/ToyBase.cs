using UnityEngine;

// filled by issue 6
public class ToyBase : MonoBehaviour
{
    public AnimalBehaviour animal;
    public GameObject animalGameObject;
    public Animator animator;
    public Collider myCollider;
    public GameObject spineObject;
    public Transform toySnapPosition;
    public SpineAnimationsController animController;
    public ToyState state;
    public EquipType equipType;
    public float equipedTimer;
    public float timeInToy;
    public int clickCounter;
    public Vector3 beginPos;

    public virtual void Awake() { }
    public virtual void Update() { }
    public void EquipToy(AnimalBehaviour _animal) { }
    public virtual void BeginEquip(GameObject obj) { }
    public virtual void EndEquip() { }
    public virtual void EquipedUpdate() { }
    public virtual void BeginRemove() { }
    public virtual void EndRemove() { }
    public virtual void OnTouch(DorvaraTouch _touch) { }
    public virtual void BeginToyAnimation() { }
    public virtual void StopToyAnimation() { }
}
