using UnityEngine;

// filled by issue 12
public class BasketballProgress : MonoBehaviour
{
    public void MoveToNewPos() { }
}
