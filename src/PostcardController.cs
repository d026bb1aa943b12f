/*
 * Runs the postcard screen. Start builds one sticker button per sprite, and stickers from index 5
 * on can be locked until a rewarded ad is completed. Dragging an unlocked sticker makes a
 * PostcardStamp follow the touch. Send opens the pet choice, SendTo picks the recipient and Done
 * asks PostcardSave for the image. Back or Done sets goBack, and Update turns that into a
 * fade-out, a forced ad and a load of the Game scene. Stamps, stickers and ScrollRectFix reach
 * this object through the static instance.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PostcardController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that woke last is the one used.
    /// </summary>
    public static PostcardController instance;

    public Camera gameCam;
    public Camera drawCam;
    public RenderTexture postcardRT;

    public GameObject goStickers;
    public GameObject goSendTo;

    public GameObject btnSend;
    public GameObject btnDone;

    public PostcardSticker[] stickerButtons;
    public Sprite[] stickerSprites;
    public bool[] stickerLocks;

    public GameObject prefabSticker;
    public GameObject prefabStickerStamp;
    public Transform stickers;

    public float scrollVelocity = 1000;

    public PostcardSave save;

    public ScrollRect scrollRect;

    public SpriteRenderer spriteRecipient;

    public bool goBack = false;

    public Image imgFade;
    /// <summary>
    /// Starts at 1 (opaque black) so the screen fades in; the alpha is the same value.
    /// </summary>
    float fade = 1.0f;

    public Button[] btnsPets;

    public int adStickerIndex = 0;
    bool watchingAd = false;
    /// <summary>
    /// watchingAd follows the sticker unlock ad, and showingAd follows the forced ad after the
    /// fade-out.
    /// </summary>
    bool showingAd = false;

    private void Awake()
    {
        instance = this;
    }

    public void Back()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        goBack = true;

        // goBack starts the fade-out; Update then shows the forced ad and loads the room once the ad
        // is finished or cannot be shown.
    }

    public void ScrollRight()
    {
        // Each press adds 1000 units per second leftward, so the content slides to reveal later
        // stickers. Repeated presses add up.
        scrollRect.velocity += Vector2.left * scrollVelocity;
    }

    public void ScrollLeft()
    {
        scrollRect.velocity += Vector2.right * scrollVelocity;
    }

    public void Send()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        goSendTo.SetActive(true);
        goStickers.SetActive(false);
        btnSend.SetActive(false);
    }

    public void Done()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        save.shouldRender = true;
        goBack = true;
    }

    public void SendTo(int index)
    {
        // Pet button i stands for AnimalTypes value i + 1, which matches how Start checks whether
        // each button can be used.
        World.recipientAnimal = index + 1;
        spriteRecipient.sprite = btnsPets[index].image.sprite;
        spriteRecipient.gameObject.SetActive(true);
        goSendTo.SetActive(false);
        btnDone.SetActive(true);

        // drawCam renders only when called, here and when a stamp is placed, so the recipient
        // sprite appears only after this call.
        drawCam.Render();
    }

    public void CreateStamp(int index, int touchId)
    {
        // Only pointer id 0 creates a stamp, so a second finger cannot start one.
        if(touchId > 0)
        {
            return;
        }
        Vector3 mousePos = new Vector3();

        mousePos = gameCam.ScreenToWorldPoint(Input.GetTouch(touchId).position);
        // The z of -6 matches PostcardStamp.Update, so a stamp keeps the same depth while it
        // follows the finger.
        mousePos.z = -6;

        GameObject go = Instantiate(prefabStickerStamp, mousePos, Quaternion.identity);
        go.GetComponent<PostcardStamp>().touchId = touchId;
        go.GetComponent<SpriteRenderer>().sprite = stickerSprites[index];

        scrollRect.StopMovement();
        // Scrolling stays off while the stamp is dragged, and PostcardStamp.ApplyStamp turns it
        // back on.
        scrollRect.enabled = false;
    }

    void StickerUnlock(int index)
    {
        // Unlocked stickers do nothing on click; placing them goes through dragging instead.
        if (stickerLocks[index] == false)
        {
            return;
        }

        adStickerIndex = index;
        watchingAd = true;
        CalneNor.AdServices.ShowAd("decorate_item");
    }

    public void TestFix()
    {
        RenderTexture.active = postcardRT;
        GL.Clear(true, true, Color.clear);
        RenderTexture.active = null;
    }

    // Use this for initialization
    void Start ()
    {
        // Clears the postcard render texture to transparent so nothing from an earlier session
        // shows.
        RenderTexture.active = postcardRT;
        GL.Clear(true, true, Color.clear);
        RenderTexture.active = null;

        CalneNor.GoogleAnalytics.TrackPageview("Postcard");

        int lengthS = stickerSprites.Length;
        // The array is rebuilt from stickerSprites. stickerLocks is not resized, so it must hold
        // at least as many entries as there are sprites.
        stickerButtons = new PostcardSticker[lengthS];

        for (int i = 0; i < lengthS; i++)
        {
            // A copy per iteration, so each listener keeps its own index instead of the shared
            // loop variable.
            int index = i;
            GameObject goS = Instantiate(prefabSticker, stickers);
            PostcardSticker ps = goS.GetComponent<PostcardSticker>();
            ps.index = i;
            ps.img.sprite = stickerSprites[i];
            ps.img.SetNativeSize();

            // Stickers taller than 192 are shrunk to height 192 with the same aspect. For example,
            // a 300 by 384 sprite becomes 150 by 192.
            if(ps.img.rectTransform.sizeDelta.y > 192)
            {
                float xyRatio = ps.img.rectTransform.sizeDelta.x / ps.img.rectTransform.sizeDelta.y;
                ps.img.rectTransform.sizeDelta = new Vector3(192 * xyRatio, 192);
            }

            ps.btn.onClick.AddListener(() => StickerUnlock(index));

            stickerButtons[i] = ps;

            // The first five stickers keep their lock state from the inspector. Later ones read
            // saved data, where a missing key counts as locked, and unlockAll overrides it.
            if (i >= 5)
            {
                stickerLocks[i] = CalneNor.SavedData.GetInt("StickerLocks" + i, 1) == 1 ? true : false;

                if (World.instance.unlockAll)
                {
                    stickerLocks[i] = false;
                }
            }

            ps.adLock.SetActive(stickerLocks[i]);
        }

        int lengthA = btnsPets.Length;

        for (int i = 0; i < lengthA; i++)
        {
            int index = i;
            // A pet button works only when that animal is saved as grown past Newborn; the default
            // -1 means never saved.
            btnsPets[i].interactable = CalneNor.SavedData.GetInt(((AnimalTypes)(i + 1)).ToString(), -1) > (int)AnimalLifeTypes.Newborn;
            btnsPets[i].onClick.AddListener(() => SendTo(index));
        }
    }

    /// <summary>
    /// Raises the alpha by deltaTime each frame, so a fade from 0 to 1 takes about one second. It
    /// keeps rising past 1 on later calls.
    /// </summary>
    bool FadeOut()
    {
        fade += Time.deltaTime;
        imgFade.color = new Color(0.0f, 0.0f, 0.0f, fade);
        if(fade >= 1.0f)
        {
            return true;
        }
        return false;
    }

    void Update ()
    {
        if(watchingAd == true)
        {
            // Only a completed ad unlocks the sticker and saves 0. Until then watchingAd stays
            // true and this check runs again every frame.
            if (AdServices.state == 2 && AdServices.ad_completed == true)
            {
                stickerLocks[adStickerIndex] = false;
                stickerButtons[adStickerIndex].adLock.SetActive(false);
                CalneNor.SavedData.SetInt("StickerLocks" + adStickerIndex, 0);

                watchingAd = false;
            }
        }


        if (goBack == true)
        {
            if(showingAd == true)
            {
                // Once the forced ad has ended (state 2 or 0), move to the room.
                if (AdServices.state == 2 || AdServices.state == 0)
                {
                    showingAd = false;
                    SceneManager.LoadScene((int)Scenes.Game);
                    return;
                }
            }

            // The ad is requested once, on the first frame the fade has finished while no ad is
            // showing.
            if (FadeOut() == true && showingAd == false)
            {
                // If no ad can be shown, load the room at once.
                showingAd = AdServices.ShowAd("forced");

                if(showingAd == false)
                {
                    SceneManager.LoadScene((int)Scenes.Game);
                }
            }
        }
        else
        {
            if(fade > 0)
            {
                // Fades in at twice the fade-out speed, so from 1 it clears in about half a
                // second.
                fade -= Time.deltaTime * 2.0f;
            }

            imgFade.color = new Color(0.0f, 0.0f, 0.0f, fade);
        }
	}
}
