/*
 * Drives one entry of a game list between two states. Enabled shows the animal and makes the
 * animal, play and background groups clickable. Disabled shows the egg instead and sends clicks to
 * a separate handler, which plays scale and color feedback with a "not enough" sound. GamesManager
 * picks the state for each entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameListGame : MonoBehaviour {
	public Sprite animalImage;
	public Sprite animalEggImage;
	public Sprite animalImageIAP;
	public Sprite animalEggImageIAP;
	public CanvasGroup animal;
	public CanvasGroup animalEgg;
	public CanvasGroup play;
	public CanvasGroup background;
	public LerpScale inactiveScaleFeedback;
	public LerpColor inactiveColorFeedback;
	public CanvasGroup inactiveClickHandler;

	void Start()
	{
		
	}

	/// <summary>
	/// Called by the click handler that is active only while the entry is disabled; either feedback
	/// component may be unset and is then skipped.
	/// </summary>
	public void OnClickInactive()
	{
		if (inactiveScaleFeedback != null){
			inactiveScaleFeedback.StartLerp();
		}
		if (inactiveColorFeedback != null){
			inactiveColorFeedback.StartLerp();
		}
		SoundController.instance.PlaySound (Sounds.NotEnough);
	}

	public void Disable(){
		animal.interactable = false;
		play.interactable = false;
		background.interactable = false;
		animalEgg.gameObject.SetActive(true);
		animalEgg.interactable = false;
		animal.gameObject.SetActive(false);
		inactiveClickHandler.interactable = true;
		inactiveClickHandler.gameObject.SetActive(true);
	}
	public void Enable(){
		animal.interactable = true;
		play.interactable = true;
		background.interactable = true;
		animalEgg.gameObject.SetActive(false);
		animalEgg.interactable = false;
		animal.gameObject.SetActive(true);
		inactiveClickHandler.interactable = false;
		inactiveClickHandler.gameObject.SetActive(false);
	}
}
