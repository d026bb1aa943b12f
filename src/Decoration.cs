using UnityEngine;

/// <summary>
/// A fixed room decoration; the room is widened to hold it.
/// </summary>
public class Decoration : MonoBehaviour
{
    public void Init()
    {
        World.instance.ExtendRoomWidth(transform.position.x);
    }
}
