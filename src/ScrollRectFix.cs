/*
 * Passes every drag and scroll event it receives on to the postcard's main ScrollRect, so a drag
 * that starts on this object still scrolls the postcard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectFix : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{

    public ScrollRect mainScroll;

    void Start()
    {
        // Needs PostcardController.instance to exist when Start runs, because the scroll rect is
        // taken from it then.
        mainScroll = PostcardController.instance.scrollRect;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        mainScroll.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        mainScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mainScroll.OnEndDrag(eventData);
    }

    public void OnScroll(PointerEventData data)
    {
        mainScroll.OnScroll(data);
    }  
}
