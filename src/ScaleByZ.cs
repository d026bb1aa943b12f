/*
 * Scales the object by its world z so that nearer or farther objects look larger or smaller.
 * Objects with incrementOffset also get a small distinct z step in spawn order.
 */
using UnityEngine;

public class ScaleByZ : MonoBehaviour
{
    public float scaleMultiplier = 1.0f;
    public bool incrementOffset = false;
    /// <summary>
    /// Static, so the count is shared by all instances and persists after a scene change.
    /// </summary>
    public static int offs = 0;

    void Awake ()
    {
        Scale();
    }

    void Start()
    {
        if (incrementOffset)
        {
            // The nth object with incrementOffset moves n times 0.0001 along local z, so no two of
            // them share a depth.
            transform.localPosition += Vector3.forward * (0.0001f * offs);
            offs++;
        }
    }

    float ScaleAtZ(float z)
    {
        float tileZMin = 5.0f; // minimum tile z value which is probably on the bottom of the bridge

        // For example, z 0 gives 1, z 5 gives 0.75 and z -4 gives 1.2.
        return 1.0f - z / tileZMin / 4.0f;
    }
	
	void Update ()
    {
        // Rescaling every frame keeps the size in line with the z of a moving object.
        Scale();
	}

    void Scale()
    {
        transform.localScale = Vector3.one * scaleMultiplier * ScaleAtZ(transform.position.z);
    }
}
