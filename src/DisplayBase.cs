/*
 * Empty component base type that display classes in this code derive from.
 */
using UnityEngine;

public class DisplayBase : MonoBehaviour
{
}
