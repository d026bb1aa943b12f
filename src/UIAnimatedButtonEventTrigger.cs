/*
 * Sits on a child of a button. Pointer down sets the parent's UIAnimatedButton clicked flag and
 * invokes the parent Button's onClick right away, at press time; pointer up clears the flag. The
 * parent must have a UIAnimatedButton.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAnimatedButtonEventTrigger : EventTrigger
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        transform.parent.GetComponent<UIAnimatedButton>().clicked = true;

		Button btn = transform.parent.GetComponent<Button>();
		if(btn != null)
			btn.onClick.Invoke();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        transform.parent.GetComponent<UIAnimatedButton>().clicked = false;
    }
}
