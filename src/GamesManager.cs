/*
 * Decides which games in a list are unlocked and whether to announce a new one. Each LockedGames
 * entry ties a game to an item, and the entry is enabled when World reports that item's skin as
 * active. Its played flag is loaded from saved data under the game name plus "_isPlayed". Start
 * points the working list at lockData, so calls made before Start find that list unset.
 */
using UnityEngine;
using System;

[Serializable]
public class LockedGames {
	public GamesList game;
	public AnimalTypes lockItem;
	public GameObject displayObject;
	public Sprite displaySprite;
	public bool isPlayed;
}

public class GamesManager : MonoBehaviour
{
	public LockedGames[] lockData;
	public LockedGames[] lockDataIAP;
	public LockedGames[] selectedLockData;
    public NewItemNotification gamesNotification;
    public NewItemNotification shopNotification;


	void Start ()
	{
		selectedLockData = lockData;

	}

	public void ActivateGameList( )
	{
		foreach( var lockd in selectedLockData)
		{
			if (CalneNor.SavedData.GetInt(lockd.game.ToString()+"_isPlayed",0) == 1){
				lockd.isPlayed = true;
			}
			if( World.instance.IsSkinActive(lockd.lockItem.ToString() ) )
			{
				ActivateGame(lockd.displayObject);
			}
			else
			{
				DeActivateGame(lockd.displayObject);
			}
		}
	}

	public void ActivateGame( GameObject _game  )
	{
		_game.GetComponent<GameListGame>().Enable();
	}


	public void DeActivateGame(  GameObject _game    )
	{
		_game.GetComponent<GameListGame>().Disable();
	}

    /// <summary>
    /// Shows the notification for the first entry that is unplayed and unlocked while the shop
    /// notification is disabled, provided there are at least two adult animals or one adult plus
    /// one baby; otherwise it hides the notification. Entries found played in saved data are
    /// flagged and skipped.
    /// </summary>
    public void TryShowNotification()
    {
		foreach( var lockd in selectedLockData)
		{
            if (!lockd.isPlayed)
            {
                if (CalneNor.SavedData.GetInt(lockd.game.ToString() + "_isPlayed", 0) == 1)
                {
                    lockd.isPlayed = true;
                }
                else if (World.instance.IsSkinActive(lockd.lockItem.ToString()) && shopNotification.state == NotificationState.Disabled)
                {
                    if (World.instance.animals.Count >= 2 || (World.instance.babyAnimals.Count >= 1 && World.instance.animals.Count >= 1))
                    {
                        gamesNotification.Show(NotificationType.NewGame, lockd.displaySprite);
                        return;
                    }
                }
            }
		}
		gamesNotification.Hide();
    }

    void Update(){
        if (shopNotification.state == NotificationState.Enabled && gamesNotification.state == NotificationState.Enabled)
        {
            gamesNotification.Hide();
        }
    }
}
