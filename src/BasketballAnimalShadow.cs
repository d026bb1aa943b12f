using UnityEngine;

/// <summary>
/// Follows the animal's x and z and shrinks as the animal rises.
/// </summary>
public class BasketballAnimalShadow : MonoBehaviour
{
    public Transform transformToFollow;
    Vector3 initialScale;
    private void Start()
    {
        initialScale = transform.localScale;
    }
    private void Update()
    {
        // At 1.6 units above the shadow relDist is 2, scaling the shadow to 13/15 of its size;
        // going high enough can make the scale negative.
        float relDist = 1 + (transformToFollow.localPosition.y - (transform.localPosition.y + 0.6f));
        transform.localPosition = new Vector3(transformToFollow.localPosition.x, transform.localPosition.y, transformToFollow.localPosition.z);
        transform.localScale =  initialScale - initialScale * ( relDist / 15f );
    }
}
