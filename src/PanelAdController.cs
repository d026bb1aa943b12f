using UnityEngine;

/// <summary>
/// The ad panel of the start menu.
/// </summary>
public class PanelAdController : MonoBehaviour
{
    public GameObject panel;

    public void Show()
    {
        panel.SetActive(true);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
