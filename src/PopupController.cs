/*
 * A popup whose behaviour is chosen by popupType. On enable it sets World's popupActive, closes
 * the shop, the games list and the other ad popups unless it is one of those itself, and can grow
 * in from zero scale. ButtonPress runs the action for its type. The ad types start an ad and set
 * adState to Show, and Update then polls AdServices until the ad ends, granting coins or egg skip
 * minutes or just closing. Close undoes the World changes, pays bonus coins and then, depending on
 * type, destroys the object, deactivates it or leaves it to World.
 */
using Spine.Unity;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class RewardData
{
    public int score;
    public int highscore;
    public int coinsCollected;
    public AnimalTypes skinName;
}

public class PopupController : MonoBehaviour {

    public SpeedUpTimer speedUp;

    public Text score;
    public Text highscore;
    public Text coinsCollected;

    public SkeletonGraphic skeleton;

    public float smoothTime = 0.2f;
    public int watchAdCoinReward = 50;
    public int bonusCoinsReward = 10;

    public bool animateIn = true;

    /// <summary>
    /// Current uniform scale during the grow-in; velocity is the running state that
    /// Mathf.SmoothDamp needs between frames.
    /// </summary>
    float scale = 0;
    float velocity = 0;

    public AnimalBabyBehaviour abb;
    public Machine machine;
    public Text priceText;

    public bool clickAnywhere = false;

    public Popups popupType;

    AnimalTypes skin;

    /// <summary>
    /// None until an ad has really started, Show while Update waits for it, Complete once it is
    /// handled so the reward is not granted twice.
    /// </summary>
    AdState adState = AdState.None;

    /// <summary>
    /// Nothing here sets this to true, so Close clears popupActive.
    /// </summary>
    bool multiPopUp = false;

    private void OnEnable()
    {
        // An ad from an earlier showing must not be polled again when the popup is reused.
        adState = AdState.None;

        if(animateIn == true)
        {
            transform.localScale = Vector3.one * scale;
        }

        if(World.instance != null)
        {
            World.instance.DeactivateNoDecorateGroup();
            World.instance.popupActive = true;

            if(popupType != Popups.Shop)
            {
                World.instance.ShopClose();
            }

            if(popupType != Popups.Games)
            {
                World.instance.uiGamesList.SetActive(false);
            }

            if(popupType != Popups.WatchAdGetCoins && World.instance.watchAdGetCoinsPopup != null)
            {
                World.instance.watchAdGetCoinsPopup.Close();
            }

            if (popupType != Popups.AdSkipEggHatching && World.instance.watchAdToSpeedupPopup != null)
            {
                World.instance.watchAdToSpeedupPopup.Close();
            }


        }

        switch (popupType)
        {
            case Popups.BonusCoins:
                // This reads the first child's first child and needs a Text component there, or it
                // throws. The bonus amount is shown before the player collects it in Close.
                transform.GetChild(0).GetChild(0).GetComponent<Text>().text = bonusCoinsReward.ToString();
                break;
            case Popups.MatchingMachine:
                break;
            case Popups.AdToSkipMatching:
                break;
            case Popups.AdSkipEggHatching:
                break;
            case Popups.WatchAdGetCoins:
                break;
        }
        
        if (animateIn == true)
        {
            // Zeroes scale so Update's SmoothDamp grows the popup from nothing to full size each
            // time it is enabled.
            ResetScale();
        }
    }

    /// <summary>
    /// Fills in only the Text fields that are assigned, so a popup can show any subset of the three
    /// values.
    /// </summary>
    public virtual void InitPopupData(RewardData _data)
    {
        if (score != null)
        {
            score.text = _data.score.ToString();
        }
        if (highscore != null)
        {
            highscore.text = _data.highscore.ToString();
        }
        if (coinsCollected != null)
        {
            coinsCollected.text = _data.coinsCollected.ToString();
        }
    }

    /// <summary>
    /// adState becomes Show only when the ad call returns true. If it returns false the popup stays
    /// open and Update has nothing to poll.
    /// </summary>
    public void ShowAd(string _adLocation)
    {
        if (CalneNor.AdServices.ShowAd(_adLocation))
        {
            adState = AdState.Show;
        }
    }

    public void RewardCoins()
    {
        // The popup's screen position is turned into a world point, presumably as the start point
        // for the coin effect, and Close follows.
        World.coinsBar.AddCoins(watchAdCoinReward, World.instance.gameCamera.ScreenToWorldPoint(transform.position));
        Close();
    }

    public void ResetScale()
    {
        scale = 0;
        transform.localScale = Vector3.one * scale;
    }

    void Update ()
    {
        if (animateIn == true)
        {
            scale = Mathf.SmoothDamp(scale, 1.0f, ref velocity, smoothTime);
            transform.localScale = Vector3.one * scale;
        }

        if(clickAnywhere == true)
        {
            // Any left click or tap closes a popup with clickAnywhere set, even one that lands
            // inside it.
            if (Input.GetMouseButtonDown(0) == true)
            {
                Close();
            }
        }


        switch (popupType)
        {
            case Popups.AdSkipEggHatching:
                if (adState == AdState.Show)
                {
                    // Nothing happens until AdServices.state reaches 2. ad_completed then chooses
                    // between the reward and a plain close.
                    if (CalneNor.AdServices.state == 2)
                    {
                        if (CalneNor.AdServices.ad_completed)
                        {
                            adState = AdState.Complete;
                            CalneNor.GoogleAnalytics.TrackEvent("Watched Ad To Speed Up Egg");
                            AnalyticsWrapper.TrackEventOnce("WatchedAdToSpeedUpEgg", "Watched Ad To Speed Up Egg");
                            // adState is set to Complete first, so later frames skip this branch
                            // while the popup is being destroyed.
                            SkipEggHatchTimer();
                        }
                        else
                        {
                            Close();
                        }
                    }
                }
                break;
            case Popups.WatchAdGetCoins:
                if (adState == AdState.Show)
                {
                    if (CalneNor.AdServices.state == 2)
                    {
                        if (CalneNor.AdServices.ad_completed)
                        {
                            // RewardCoins calls Close, but Destroy takes effect at the end of the
                            // frame, so the lines after it still run.
                            RewardCoins();
                            adState = AdState.Complete;
                            CalneNor.GoogleAnalytics.TrackEvent("Watched Ad To Get Coins");
                            AnalyticsWrapper.TrackEventOnce("WatchedAdToGetCoins", "Watched Ad To Get Coins");
                        }
                        else
                        {
                            Close();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Each watched ad adds 20 minutes to the total, so two ads store 40 under "EggSkipMinutes"
    /// plus the animal id. With no egg set it only closes.
    /// </summary>
    private void SkipEggHatchTimer()
    {
        if (abb != null)
        {
            abb.timer.skipMinutes += 20;
            CalneNor.SavedData.SetInt("EggSkipMinutes" + abb.animalData.id, abb.timer.skipMinutes);
        }

        Close();
    }
    public void ButtonPress()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        switch (popupType)
        {
            // The ad types return at once, leaving the popup open until Update sees the ad end.
            case Popups.AdSkipEggHatching:

                ShowAd(CalneNor.AdLocations.purchase_time_limit);

                return;
            case Popups.AdToSkipMatching:
                if (machine != null)
                {
                    // Moves the machine's target time 15 minutes earlier; with no machine assigned
                    // nothing is skipped.
                    machine.timer.targetTime = machine.timer.targetTime.AddMinutes(-15);
                }

                break;
            case Popups.BonusCoins:
                Close();
                break;
            case Popups.WatchAdGetCoins:
                ShowAd(CalneNor.AdLocations.movie_theater);
                return;
            case Popups.PrivacyPolicy:
                Close();
                return;
        }

        // Cases that break reach here. They set goBack and destroy directly, and BonusCoins has
        // already run Close.
        if (JumperControllerV2.instance != null)
        {
            JumperControllerV2.instance.goBack = true;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// speedUp must be assigned, because the egg's timer is passed straight to SpeedUpTimer.Init.
    /// </summary>
    public void SetAnimalBaby(AnimalBabyBehaviour _egg)
    {
        abb = _egg;
        speedUp.Init(abb.timer);
    }
    
    public void Close()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (World.instance != null)
        {
            // popupActive is cleared only when multiPopUp is false.
            if (multiPopUp == false)
            {
                World.instance.ActivateNoDecorateGroup();
                World.instance.popupActive = false;
            }

            World.instance.ActivateNoDecorateGroup();
        }

        switch (popupType)
        {
            case Popups.BonusCoins:

                if (World.instance != null)
                {
                    World.coinsBar.AddCoins(bonusCoinsReward, World.instance.gameCamera.ScreenToWorldPoint(transform.position));

                    // After the first bonus collection this saved flag is 1 and stays 1.
                    if (SavedData.GetInt("FirstBonusCoins", 0) == 0)
                    {
                        SavedData.SetInt("FirstBonusCoins", 1);
                    }
                }

                break;

            case Popups.Shop:
                World.instance.ShopClose();
                break;
            case Popups.Games:
                World.instance.GamesClose();
                break;

            case Popups.PrivacyPolicy:
                gameObject.SetActive(false);
                break;
        }

        if(JumperControllerV2.instance != null)
        {
            JumperControllerV2.instance.goBack = true;
        }

        // Shop and Games stay alive because World closes them, and PrivacyPolicy was only
        // deactivated above. Every other type is destroyed.
        if (popupType != Popups.Shop &&
            popupType != Popups.Games &&
            popupType != Popups.PrivacyPolicy)
        {
            Destroy(gameObject);
        }
    }
}
