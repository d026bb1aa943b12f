/*
 * Each time the popup's trophy is enabled, it shows the sprite for the saved trophy level, hiding
 * it at level 0, above 7, or once "AllTrophiesCollected" is 1. Reaching level 7 sets that flag
 * after the image is shown, so the seventh trophy appears once and later enables hide it.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

public class TrophyForPopUp : MonoBehaviour
{

    public Sprite[] trophies;
    public Image trophy;

    private void OnEnable()
    {
        SetTrophyImage();
    }
    public void SetTrophyImage()
    {
	    int currentTrophie = SavedData.GetInt("trophieLevel", 0);

	    if(SavedData.GetInt("AllTrophiesCollected", 0) == 1)
	    {
		    trophy.gameObject.SetActive(false);
		    return;
	    }

	    if (currentTrophie > 7 || currentTrophie == 0)
	    {
		    trophy.gameObject.SetActive(false);
	    }
	    else
	    {
		    // Levels 1 to 7 map to indices 0 to 6.
		    trophy.sprite = this.trophies[currentTrophie - 1];
		    trophy.SetNativeSize();
		    trophy.gameObject.SetActive(true);
	    }

	    if(currentTrophie == 7)
		    SavedData.SetInt("AllTrophiesCollected", 1);
    }
}
