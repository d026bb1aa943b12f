using UnityEngine;

/// <summary>
/// Marks a collider a released pet can be equipped to: a toy or a bed.
/// </summary>
public class Collideable : MonoBehaviour
{
    public BedBehaviour bed;
    public ToyBase toy;
}
