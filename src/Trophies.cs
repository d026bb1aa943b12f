/*
 * Shows the shelf and as many trophies as the saved "trophieLevel" value (default 0), in array
 * order. InitTrophies hides everything first, so only the current level's trophies stay visible.
 */
using UnityEngine;
using CalneNor;

public class Trophies : MonoBehaviour
{
    public GameObject[] trophies;
    public GameObject shelf;
    public int trophieLevel;

    public void InitTrophies()
    {
	    trophieLevel = SavedData.GetInt("trophieLevel", 0);
	    HideAll();
	    DisplayShelf();
	    DisplayTrophies();
    }

    public void DisplayShelf()
    {
	    if(trophieLevel > 0)
	    {
		    shelf.SetActive(true);
		    // Needs at least seven trophies; the seventh one's x position is passed to
		    // ExtendRoomWidth.
		    World.instance.ExtendRoomWidth(trophies[6].transform.position.x);
	    }
	    else
	    {
		    shelf.SetActive(false);
	    }
    }

    public void DisplayTrophies()
    {
	    int count = 0;
	    if(trophieLevel == 0)
		    return;
	    foreach (GameObject trophie in trophies)
	    {
		    // For example, a level of 3 shows the first three trophies.
		    if (count < trophieLevel)
			    trophie.SetActive(true);
		    count ++;
	    }
    }

    public void HideAll()
    {
	    foreach (GameObject trophie in trophies)
		    trophie.SetActive(false);
    }
}
