using System.IO;
using UnityEngine;

/// <summary>
/// Sits on the save camera. When shouldRender is set it writes the open picture, framed by
/// CameraSetup, to Picture&lt;index&gt;.png, which the room hangs as a painting.
/// </summary>
public class ColoringSave : MonoBehaviour
{
    public bool shouldRender;
    public Camera cam;
    public int imageWidth;
    public int imageHeight;
    public Transform drawCanvas;

    /// <summary>
    /// Frames drawCanvas at 100 pixels per unit, as ColoringController frames a part.
    /// </summary>
    public void CameraSetup()
    {
        cam.transform.position = drawCanvas.position + Vector3.back * 10f;
        cam.orthographicSize = imageHeight / 100f / 2f;
    }

    void OnPreRender()
    {
        // Nothing to save before a picture was opened.
        if (shouldRender && drawCanvas != null)
        {
            shouldRender = false;
            cam.Render();
            RenderTexture.active = cam.targetTexture;
            Texture2D png = new Texture2D(imageWidth, imageHeight, TextureFormat.ARGB32, false);
            png.ReadPixels(new Rect(0, 0, imageWidth, imageHeight), 0, 0);
            png.Apply();
            RenderTexture.active = null;
            File.WriteAllBytes(Application.persistentDataPath + "/Picture" + ColoringController.instance.pictureIndex + ".png", png.EncodeToPNG());
        }
    }
}
