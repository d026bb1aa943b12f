/*
 * Each frame sizes the image to the canvas height at the sprite's aspect ratio, then widens it to
 * the canvas width if it falls short.
 */
using UnityEngine.UI;
using UnityEngine;

public class BackgroundUI : MonoBehaviour
{
    public RectTransform rectTransform;
    public RectTransform canvasTransform;
    public Image img;

    private void Update()
    {
        rectTransform.sizeDelta = new Vector2(canvasTransform.sizeDelta.y * ((float)img.sprite.texture.width / (float)img.sprite.texture.height), canvasTransform.sizeDelta.y);

        // A 2:1 sprite on an 800 by 600 canvas becomes 1200 by 600; on a 1600 wide canvas it is
        // stretched to 1600.
        if (canvasTransform.sizeDelta.x > rectTransform.sizeDelta.x)
        {
            float difference = canvasTransform.sizeDelta.x - rectTransform.sizeDelta.x;

            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x + difference, rectTransform.sizeDelta.y);
        }
    }
}
