using UnityEngine;

// filled by issue 6
public class BedBehaviour : MonoBehaviour
{
    public Timer[] timers;

    public bool IsSeatEmpty(int seat) { return false; }
    public void BeginEquip(AnimalBehaviour animal) { }
}
