using UnityEngine;

/// <summary>
/// The copy decorate mode moves around; leaving the mode moves originalTransform to it.
/// </summary>
public class DecorateObject : MonoBehaviour
{
    public Transform originalTransform;
}
