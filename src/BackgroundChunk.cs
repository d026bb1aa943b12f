/*
 * Shows or hides one chunk of layered background by how far its index is from the player's chunk
 * and, while shown, places each child layer vertically from the camera height. Child i is paired
 * with layers[i], so there must be at least as many children as layers.
 */
using UnityEngine;

public class BackgroundChunk : MonoBehaviour
{
    public BackgroundLayer[] layers;

    public float realY;

    public int chunkIndex;

    public int visibilityDistance = 2;
    private bool active;
    public bool handOverHand;

    // Update is called once per frame
    void Update()
    {
        JumperControllerV2 playerController = JumperControllerV2.instance;
        // Expects the jumper controller to exist; if it does not, this throws.
        Camera c = playerController.gameCamera;

        int layersLength = this.layers.Length;

        if (!handOverHand)
        {
            // Without handOverHand the chunk is shown only within visibilityDistance of the
            // player's chunk: with distance 2 and player chunk 10, chunks 8 through 12 are shown.
            if (chunkIndex < playerController.chunkIndex - visibilityDistance ||
            chunkIndex > playerController.chunkIndex + visibilityDistance)
            {
                if (active)
                {
                    active = false;

                    for (int i = 0; i < layersLength; i++)
                    {
                        this.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (!active)
                {
                    active = true;

                    for (int i = 0; i < layersLength; i++)
                    {
                        this.transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            // A handOverHand chunk is never hidden here; once it falls visibilityDistance behind
            // it moves forward by twice that, so with distance 2 chunk 8 becomes 12 when the
            // player reaches 10.
            if (!active && chunkIndex >= playerController.chunkIndex - visibilityDistance)
            {
                active = true;

                for (int i = 0; i < layersLength; i++)
                {
                    this.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
           
            if (chunkIndex <= playerController.chunkIndex - visibilityDistance)
            {
                chunkIndex = chunkIndex + visibilityDistance * 2;
            }
        }

        if (active)
        {
            for (int i = 0; i < layersLength; i++)
            {
                Transform child = this.transform.GetChild(i);

                // The camera height, shifted by whole repositionDistance steps between the
                // player's chunk and this one, is scaled by the layer's distance and then offset
                // by realY.
                float posY = ((c.transform.position.y + (playerController.chunkIndex - chunkIndex) * playerController.repositionDistance) * this.layers[i].distance + realY);

                child.localPosition = new Vector3(0, posY, this.layers[i].distanceFromCam);
            }
        }
    }
}
