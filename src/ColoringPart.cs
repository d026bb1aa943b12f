using UnityEngine;

/// <summary>
/// A paintable part of a colouring picture: texture is its outline, rt the paint drawn on it.
/// </summary>
public class ColoringPart : MonoBehaviour
{
    public Texture2D texture;
    public RenderTexture rt;
}
