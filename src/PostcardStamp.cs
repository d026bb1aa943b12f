/*
 * A sticker being placed, which follows the finger with id touchId at z -6. When that touch ends
 * it renders drawCam once, removes itself and turns PostcardController's scroll rect back on.
 */
using UnityEngine;

public class PostcardStamp : MonoBehaviour
{
    public int touchId;

    void ApplyStamp()
    {
        PostcardController.instance.drawCam.Render();

        // Destroy waits until the end of the frame, so the scroll rect line below still runs.
        Destroy(gameObject);

        PostcardController.instance.scrollRect.enabled = true;
    }

    private void Update()
    {
        Vector3 mousePos = new Vector3();

        mousePos = PostcardController.instance.gameCam.ScreenToWorldPoint(Input.GetTouch(touchId).position);
        mousePos.z = -6;

        transform.position = mousePos;

        if (Input.GetTouch(touchId).phase == TouchPhase.Ended)
        {
            ApplyStamp();
        }
    }
}
