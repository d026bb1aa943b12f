using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the scroll position from the scrollbar, offset by half the handle size.
/// </summary>
public class UIScrollbarFix : MonoBehaviour
{

    public ScrollRect scrollRect;
    public Scrollbar scrollbar;

    // Update is called once per frame
    void Update()
    {
        // E.g. value 0.5 and size 0.2 give a vertical position of 0.4.
        scrollRect.normalizedPosition = new Vector2(0, scrollbar.value - (scrollbar.size / 2f));
    }
}
