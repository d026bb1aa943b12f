/*
 * A sticker button that starts a stamp when a drag begins with little sideways movement. A wider
 * sideways drag makes no stamp, and locked stickers never do.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PostcardSticker : MonoBehaviour
{
    public int index;
    public Image img;
    public Button btn;
    public GameObject adLock;

	void Start ()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry dragEntryEvent = new EventTrigger.Entry();

        dragEntryEvent.eventID = EventTriggerType.BeginDrag;

        dragEntryEvent.callback.AddListener((data) => OnDragDelegate((PointerEventData)data));

        // The BeginDrag listener is added in code, so the prefab needs an EventTrigger component
        // or this throws.
        trigger.triggers.Add(dragEntryEvent);
    }

    public void OnDragDelegate(PointerEventData data)
    {
        if(PostcardController.instance.stickerLocks[index] == true)
        {
            return;
        }

        // Under 30 pixels of sideways travel from the press counts as pulling the sticker out;
        // more is left to scrolling.
        if(Mathf.Abs(data.position.x - data.pressPosition.x) < 30)
        {
            PostcardController.instance.CreateStamp(index, data.pointerId);
        }
    }
}
