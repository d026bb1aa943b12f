/*
 * Removes a seated animal after it has spent timeInToy waiting while the seesaw's side differs
 * from this seat. Equipping raises the animal by 0.6 and lowers its first child by 0.6; removal
 * reverses both.
 */
using UnityEngine;

public class ToySeesawBase : ToyBase
{
    public ToySeesaw seesaw;

    public int side;

    public override void EquipedUpdate()
    {
        // No time is counted while this seat is the active one.
        if (seesaw.side == side) { return; }

        equipedTimer += Time.deltaTime;

        if (equipedTimer >= timeInToy)
        {
            BeginRemove();
            equipedTimer = 0f;
        }
    }

    public override void EndEquip()
    {
        base.EndEquip();
        animal.transform.position += Vector3.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.up * -0.6f;
    }

    public override void BeginRemove()
    {
        base.BeginRemove();
        animal.transform.position -= Vector3.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.zero;
    }
}
