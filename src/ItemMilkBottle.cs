using UnityEngine;

/// <summary>
/// The milk bottle: it feeds a hungry newborn, and shows only while newborns are out.
/// </summary>
public class ItemMilkBottle : ItemBehaviour
{
    public float showDelay = 1;
    float showTimer;
    Vector3 size;

    /// <summary>
    /// Appears after showDelay; until then it is scaled to zero and cannot be picked up.
    /// </summary>
    public void ShowWithDelay()
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        // A hide during the delay leaves the scale at zero, so only a real size is kept.
        if (transform.localScale != Vector3.zero)
        {
            size = transform.localScale;
        }
        transform.localScale = Vector3.zero;
        showTimer = showDelay;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        CancelInteraction();
        gameObject.SetActive(false);
    }

    protected override void Use(GameObject go)
    {
        AnimalBabyBehaviour baby = Touchable.Owner<AnimalBabyBehaviour>(go);
        if (baby != null && baby.status == AnimalBabyStatus.Hungry)
        {
            baby.ChangeStatus(AnimalBabyStatus.Eat);
        }
    }

    void Update()
    {
        if (showTimer > 0)
        {
            showTimer -= Time.deltaTime;
            if (showTimer <= 0)
            {
                transform.localScale = size;
            }
        }
    }
}
