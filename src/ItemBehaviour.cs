using UnityEngine;

/// <summary>
/// A UI item the player drags onto a pet; its position is a screen point. Dropped on a pet that can
/// take it, it is used; either way it goes back to its place. The base item is food for adults.
/// </summary>
public class ItemBehaviour : MonoBehaviour
{
    // Screen pixels around the item that pick it up.
    public float grabRadius = 60;
    [HideInInspector]
    public bool held;
    Vector3 home;

    void Awake()
    {
        home = transform.position;
    }

    public bool Grab(Vector2 screenPos)
    {
        held = gameObject.activeInHierarchy && transform.localScale.x > 0 && Vector2.Distance(screenPos, transform.position) < grabRadius;
        return held;
    }

    public void Drag(Vector2 screenPos)
    {
        transform.position = screenPos;
    }

    public void Release()
    {
        GameObject go = World.GetOverlapBoxObj(gameObject);
        if (go != null)
        {
            Use(go);
        }
        CancelInteraction();
    }

    protected virtual void Use(GameObject go)
    {
        AnimalBehaviour animal = Touchable.Owner<AnimalBehaviour>(go);
        if (animal != null && animal.CanInteract())
        {
            animal.Eat();
            animal.mindBubble.Show((int)MindBubbleType.AdultFeed);
            SoundController.instance.PlaySound(Sounds.BabyEating, 1, true, animal.transform.position.x);
        }
    }

    public void CancelInteraction()
    {
        // Only a held item has left its place; one never shown has not read home yet.
        if (held)
        {
            transform.position = home;
        }
        held = false;
    }
}
