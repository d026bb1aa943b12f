/*
 * Moves this object by weight times each frame's movement of target, in edit mode too: weight 1
 * follows, -1 mirrors, 0 ignores.
 */
using UnityEngine;

[ ExecuteInEditMode ]
public class MirrorTargetMovement : MonoBehaviour
{
    [ Range( -1f, 1f ) ]
    public float weight;
    public Transform target;

    Vector3 m_lastTargetPosition;

    void Start()
    {
        OnValidate();
    }

    void OnValidate()
    {
        // Resetting the stored position on Inspector changes avoids a jump when target is swapped.
        if( target )
        {
            m_lastTargetPosition = target.position;
        }
    }

    void LateUpdate()
    {
        if( target )
        {
            Vector3 move = target.position - m_lastTargetPosition;
            if( move.magnitude > 0f )
            {
                transform.position += move * weight;
                m_lastTargetPosition = target.position;
                Debug.Log( target.position );
                Debug.Log( move );
            }
        }
    }
}
