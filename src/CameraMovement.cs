using UnityEngine;

/// <summary>
/// Pans World's game camera along x, kept inside the room walls as World keeps it.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public void Move(float dx)
    {
        World w = World.instance;
        Camera cam = w.gameCamera;
        // Half the visible width.
        float halfWidth = cam.orthographicSize * cam.aspect;
        Vector3 pos = cam.transform.position;
        pos.x = Mathf.Clamp(pos.x + dx, -w.roomWidthLeft + halfWidth, w.roomWidthRight - halfWidth);
        cam.transform.position = pos;
    }
}
