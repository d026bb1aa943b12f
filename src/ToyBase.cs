using UnityEngine;

/// <summary>
/// A toy a pet is dropped on. EquipToy takes the pet (its AnimalBehaviour off) unless the toy is
/// busy; BeginEquip seats it at the snap point and EndEquip starts the play; EquipedUpdate runs
/// every frame while Equipped; BeginRemove hops the pet back to beginPos on the floor and EndRemove
/// lets it walk again.
/// </summary>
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
    public float hopTime = 0.5f;

    // Phase 0..1 of the hop home; below 0 when not hopping.
    float hop = -1;
    Vector3 hopFrom;

    public virtual void Awake()
    {
    }

    public virtual void Update()
    {
        if (hop >= 0)
        {
            // Taken here, as the toys still move the pet after base.BeginRemove.
            if (hop == 0)
            {
                hopFrom = animalGameObject.transform.position;
            }
            hop = Mathf.Min(1, hop + Time.deltaTime / hopTime);
            animalGameObject.transform.position = World.Parabola(hopFrom, beginPos, 1, hop);
            if (hop == 1)
            {
                EndRemove();
            }
        }
        else if (state == ToyState.Equipped)
        {
            EquipedUpdate();
        }
    }

    /// <summary>A toy that holds a pet, or is sending one home, refuses another.</summary>
    public void EquipToy(AnimalBehaviour _animal)
    {
        if (state == ToyState.Equipped || hop >= 0)
        {
            return;
        }
        animal = _animal;
        animalGameObject = _animal.gameObject;
        beginPos = animalGameObject.transform.position;
        beginPos.y = World.instance.GetYFromZ(beginPos.z);
        equipType = EquipType.Auto;
        _animal.activeToy = this;
        _animal.enabled = false;
        BeginEquip(animalGameObject);
    }

    public virtual void BeginEquip(GameObject obj)
    {
        animal.myCollider.enabled = false;
        animal.rb.isKinematic = true;
        animal.rb.velocity = Vector3.zero;
        obj.transform.SetParent(transform, true);
        obj.transform.position = toySnapPosition.position;
        EndEquip();
    }

    public virtual void EndEquip()
    {
        state = ToyState.Equipped;
        animal.animController.PlayAni(animal.animList.Idle, true);
    }

    public virtual void EquipedUpdate()
    {
    }

    public virtual void BeginRemove()
    {
        state = ToyState.Removed;
        hop = 0;
    }

    public virtual void EndRemove()
    {
        hop = -1;
        state = ToyState.Removed;
        Transform t = animalGameObject.transform;
        t.SetParent(World.instance.gameParent, true);
        t.position = beginPos;
        t.rotation = Quaternion.identity;
        animal.Toggle2DPhysics(false, false);
        animal.activeToy = null;
        animal.enabled = true;
        animal.SetState(AnimalState.Walking);
        animal = null;
    }

    public virtual void OnTouch(DorvaraTouch _touch)
    {
    }

    public virtual void BeginToyAnimation()
    {
    }

    public virtual void StopToyAnimation()
    {
    }
}
