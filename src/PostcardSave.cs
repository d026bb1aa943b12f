/*
 * Saves what the camera sees as Postcard.png in the persistent data folder, once, on the first
 * pre-render after shouldRender is set, replacing any earlier file.
 */
using System.IO;
using UnityEngine;

public class PostcardSave : MonoBehaviour
{
    public bool shouldRender = false;
    public Camera cam;
    public int imageWidth;
    public int imageHeight;

    private void OnPreRender()
    {
        if(shouldRender)
        {
            ConvertToImage();
            // The flag is cleared after the capture so only one PNG is written per request.
            shouldRender = false;
        }
    }

    private void ConvertToImage()
    {
        int width = imageWidth;
        int height = imageHeight;

        cam.Render();

        RenderTexture.active = cam.targetTexture;

        Texture2D png = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // Reads from the active render texture starting at the bottom-left corner, so imageWidth
        // and imageHeight must fit within cam's target texture.
        png.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        png.Apply();

        RenderTexture.active = null;

        string fullPath = Application.persistentDataPath + "/Postcard.png";

        byte[] bytes = png.EncodeToPNG();
        File.WriteAllBytes(fullPath, bytes);
        Debug.Log("Saved postcard");
    }
}
