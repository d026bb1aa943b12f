/*
 * Base for animation lists; Init returns null unless a subclass overrides it.
 */
using UnityEngine;

public class AnimationListBase : MonoBehaviour
{
    [HideInInspector]
    public SpineAnimationsController actions;

    public virtual SpineAnimationsController Init()
    {
        return null;
    }
}
