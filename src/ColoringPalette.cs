using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One colour button of the colouring palette; the first one is picked at the start.
/// </summary>
public class ColoringPalette : MonoBehaviour
{
    public Color color;
    public int index;

    void Start()
    {
        // Copies share the prefab's name; the index tells them apart.
        name = "Color" + index;
        GetComponent<Image>().color = color;
        if (index == 0)
        {
            Pick();
        }
    }

    public void Select()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        Pick();
    }

    void Pick()
    {
        ColoringController.instance.drawColor = color;
        ColoringController.instance.paletteMark.position = transform.position;
    }
}
