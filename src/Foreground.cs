using UnityEngine;

/// <summary>
/// A foreground layer that slides against the camera for depth: it moves factor times the
/// camera's x in the other direction.
/// </summary>
public class Foreground : MonoBehaviour
{
    public float factor = 0.3f;
    Vector3 start;

    void Start()
    {
        start = transform.position;
    }

    void LateUpdate()
    {
        transform.position = start + Vector3.left * (World.instance.gameCamera.transform.position.x * factor);
    }
}
