/*
 * Plays the NotEnough sound when the object is clicked while its CanvasGroup isn't interactable; a
 * CanvasGroup must be on the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIClickDisabled : MonoBehaviour , IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		if (!GetComponent<CanvasGroup>().interactable)
		{
			SoundController.instance.PlaySound(Sounds.NotEnough);
		}
	}
}
