using UnityEngine;

/// <summary>
/// The level bar: its marker glides to the stop of the current level (the last stop holds all
/// later levels).
/// </summary>
public class BasketballProgress : MonoBehaviour
{
    public Transform marker;
    public Transform[] points;
    public float smoothTime = 0.3f;
    Vector3 target, velocity;

    void Start()
    {
        MoveToNewPos();
    }

    public void MoveToNewPos()
    {
        target = points[Mathf.Min(BasketballGameController.instance.level, points.Length - 1)].position;
    }

    void Update()
    {
        marker.position = Vector3.SmoothDamp(marker.position, target, ref velocity, smoothTime);
    }
}
