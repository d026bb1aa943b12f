/*
 * Runs the pet room as a singleton MonoBehaviour. It switches between the start menu and the room,
 * rebuilds trash, gifts, animals, toys, beds and the matching machine from SavedData, and spawns
 * and saves new objects under keys with x/z positions. Update drives one black fade overlay for
 * three transitions: entering the room (GameStarted, then LoadData), leaving it (GameStopped, then
 * a scene reload) and opening a minigame scene chosen by the Play methods. Awake fills the static
 * references (instance, coinsBar, uiCam, uiContainer) that other scripts and the static helpers
 * use. The helpers give animals destinations, handle dropped animals and throttle animal
 * interactions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
using CalneNor;
using UnityEngine.UI;
using Spine.Unity;

public class World : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The static helpers (AddNewAnimal, SetBabyCollidersActive,
    /// newDestinationForAnimal) read through it, so they rely on Awake having run.
    /// </summary>
    public static World instance = null;

    /// <summary>
    /// LoadData calls Init on each non-null entry; null slots are skipped.
    /// </summary>
    public List<Decoration> decorations = new List<Decoration>();
    /// <summary>
    /// Stays true until the last line of Start, so ToggleMusic and ToggleSFX calls made before then
    /// change the mixer without playing the click sound.
    /// </summary>
    private bool skipSound = true;
    /// <summary>
    /// Extent of the room on each side of x = 0. ExtendRoom reloads both values from SavedData
    /// (default 8.5) and ExtendRoomWidth grows them. Camera clamping, random trash spots and random
    /// animal destinations all read them.
    /// </summary>
    public float roomWidthLeft = 20;
    public float roomWidthRight = 20;

    public List<GameObject> toys = new List<GameObject>();
    /// <summary>
    /// Alpha of the black imgFade overlay. It starts at 1, so the scene opens covered and Update
    /// fades it in. FadeOut raises it by 2 per second, and Update lowers it at the same rate when
    /// no transition is pending.
    /// </summary>
    float fade = 1;

    /// <summary>
    /// Serialized whole to "TrashList" by SaveTrash and replaced by the deserialized list in
    /// LoadData.
    /// </summary>
    public TrashList listTrash = new TrashList();
    public GiftList listGifts = new GiftList();



    public List<GameObject> beds = new List<GameObject>();
    public List<AnimalBehaviour> animals = new List<AnimalBehaviour>();
    public List<AnimalBabyBehaviour> newborns = new List<AnimalBabyBehaviour>();
    /// <summary>
    /// ActivateMilkBottleUI shows the milk bottle only while this list is non-empty.
    /// </summary>
    public List<AnimalBabyBehaviour> newbornsHatched = new List<AnimalBabyBehaviour>();
    public List<AnimalBabyBehaviour> babyAnimals = new List<AnimalBabyBehaviour>();
    public List<Decoratable> decoratables = new List<Decoratable>();
    public AnimalBehaviour draggingAnimal;

    /// <summary>
    /// Copied into the static timeBetweenAnimalInteraction in Start, so Inspector changes made
    /// after Start have no effect.
    /// </summary>
    public float _timeBetweenAnimalInteraction = 1f;
    /// <summary>
    /// One cooldown shared by all animals. Update decrements it each frame and AnimalsCanInteract
    /// resets it when it hands out a turn.
    /// </summary>
    static float animalInteractionCountdown;
    static float timeBetweenAnimalInteraction;

    public AnimationCurve[] animationCurves;

    public GameObject emergencyDebugExit;
    public Transform transformPlayButton;
    public ToyBall ball;
    public Material matPostcard;
    public GameObject prefabFXStars;
    public Transform[] paintings;

    public GameObject uiGamesList;
    public GameObject prefabAnimalBaby;
    public GameObject prefabAnimal;
    public GameObject initAnimalSkeleton;
    public SkeletonDataAsset skeletonDataToLoad;

    public static bool tutorialMode = false;
    public GameObject prefabStarExplode;

    public GameObject uiGames;

    public MusicController musicController;
    public Transform uiShopButton;

    public Text textShopCoins;

    /// <summary>
    /// -1 means no minigame is pending. The Play methods store a Scenes index here, and Update
    /// fades out and loads it, but only for values above zero.
    /// </summary>
    int playScene = -1;
    public GameObject[] prefabsPopup;
    public GameObject[] prefabsToys;
    public GameObject[] prefabsBeds;
    public Transform leftWall, rightWall;
    public GameObject prefabMatchingMachine;
    public AudioSource sourceSFX;
    public AudioMixer mixer;
    public Canvas canvas;
    public Foreground foreground;
    public Toggle toggleSFX;
    public Toggle toggleMusic;
    public static bool inGame = false;
    public static bool gameStarted = false;
    public bool goBack = false;
    public int animalId = 0;



    /// <summary>
    /// Counts down one second between "LastTime" writes while in the room.
    /// </summary>
    float saveTimeTimer = 1;


    /// <summary>
    /// A restored gift whose saved x is 0 is skipped when its giftIndex is this value or higher.
    /// </summary>
    public static int toyCount = 16;

    public GameObject uiMenu;
    public GameObject uiGame;

    public ShopItemData[] shopItems;
    public ShopItemData[] shopItemsIAP;
    [HideInInspector]
    public ShopItemData[] selectedShopItems;

    /// <summary>
    /// Index into paintings, or -1 for none. When set, LoadData widens the room to reach the
    /// painting, and GameStarted moves the camera there, plays the star effect and resets it to -1.
    /// </summary>
    public static int newPainting = -1;

    /// <summary>
    /// Read from "MatchingMachineUnlocked" in Start. Update sets it once, when the unlock condition
    /// first holds.
    /// </summary>
    bool matchingMachineUnlocked = false;
    /// <summary>
    /// AnimalTypes index of an adult that LoadData centres the camera on and shows a feed bubble
    /// for. It goes back to -1 after use.
    /// </summary>
    public static int recipientAnimal = -1;
    public CanvasGroup matchingMachineShopGroup;
    public GameObject matchingMachineShopButton;

    public UnityEngine.UI.Image imgFade;

    public bool isDraggingAnimal;

    public static GameObject uiContainer;
    public LayerMask groundMask;

    /// <summary>
    /// Static, so it survives scene reloads, and the session event in Start is sent only on the
    /// first Start of the process.
    /// </summary>
    public static bool firstRun = true;

    //ITEMS
    public int[] animalIds;
    public ItemBehaviour uiFoodBox;
    public ItemBehaviour uiMilkBottle;

    //TIMERS
    public float[] timersEggHatch;
    public float[] timersNewbornFeed;
    public float[] timersBabyFeed;
    public float[] timersAdultSleep;
    public float[] timersMatching;

    //AMOUNT OF COINS
    public int[] coinsAfterSleep;
    public static float sceneDepth;
    public static float sceneLength;
    public static float sideWallAngleTan;
    public static float sideWallAngleRads;
    public static Camera uiCam;
    public static CoinsBar coinsBar;
    public Transform gameParent;
    public Transform decorateParent;

    public GameObject prefabGiftCoins;

    /// <summary>
    /// Candidate x positions for new eggs, tried in order by GetEggXPos.
    /// </summary>
    public float[] eggPositions;

    public Camera _uiCam;
    public Camera gameCamera;
    public CameraMovement camMovement;
    public Machine machine;
    public CoinsBar _coinsBar;
    public GameObject _uiContainer;
    public GameObject uiShopFake;
    public GameObject prefabShopFakeButton;
    public GameObject uiShop;
    public GameObject uiShopIAP;
    [HideInInspector]
    public GameObject selectedShop;
    public CanvasGroup uiNoDecorateGroup;
    public CanvasGroup uiCoinsBar;
    public Transform uiShopFakeContainer;
    public SpawnData[] spawnDataObjects;
    public GameObject[] prefabsTrash;
    public Text textFps;
    public GameObject prefabCoin;
    public PopupMatchingScheme machineSchemePopup;
    public bool decorateMode;
    public GameObject uiNoDecorate;
    public GameObject uiDecorate;
    public bool popupActive;

    /// <summary>
    /// Puts the app into the unlocked state. It clears the IAP overlay and sets unlockAll, which
    /// makes both watch-ad popups return early. It then refreshes the shop, hides the IAP offer,
    /// its particles, the add-coins button and the restore-purchase object, and sets
    /// AdServices.state to 0.
    /// </summary>
    public void FinalizeUnlockAllIAP()
    {
        SetIAPFade(0);
        unlockAll = true;
        shopController.RefreshShop();

        IAPobject.gameObject.SetActive(false);
        iapShopParticles.SetActive(false);

        coinsBar.addCoinsButton.gameObject.SetActive(false);
        AdServices.state = 0;
        restorePurchase.SetActive(false);
    }
    /// <summary>
    /// The overlay catches raycasts only when its alpha is non-zero, so a fully transparent overlay
    /// does not block taps on the UI beneath it.
    /// </summary>
    public void SetIAPFade(float _fadeValue)
    {
        IapFade.raycastTarget = false;
        if(_fadeValue != 0)
        {
            IapFade.raycastTarget = true;
        }
        IapFade.color = new Color(0, 0, 0, _fadeValue);
    }
    
    /// <summary>
    /// Sends the combined adult and baby count as the event label; for example, 2 adults and 1 baby
    /// send "3".
    /// </summary>
    public void TrackPurchase()
    {
        GoogleAnalytics.TrackEvent("Purchased IAP", (animals.Count + babyAnimals.Count).ToString());
    }
    /// <summary>
    /// Each Play method only records the choice, marks "&lt;game&gt;_isPlayed" in SavedData and
    /// logs analytics. The scene itself loads in Update once the fade-out completes.
    /// </summary>
    public void PlayPostcard()
    {
        playScene = (int)Scenes.Postcard;
        SavedData.SetInt(GamesList.Postcard.ToString() + "_isPlayed", 1);
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Postcard");
        GoogleAnalytics.TrackEvent("Played Game", "Postcard");
    }
    public void PlayJumper()
    {
    }
    public void PlayJumperV2()
    {
        playScene = (int)Scenes.Jumper;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        SavedData.SetInt(GamesList.Jumper.ToString() + "_isPlayed", 1);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Jumper");
        GoogleAnalytics.TrackEvent("Played Game", "Jumper");
    }
    /// <summary>
    /// The analytics label for this game is "Coloring", not the enum name.
    /// </summary>
    public void PlayDrawing()
    {
        playScene = (int)Scenes.Drawing;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        SavedData.SetInt(GamesList.Drawing.ToString() + "_isPlayed", 1);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Coloring");
        GoogleAnalytics.TrackEvent("Played Game", "Coloring");
    }
    public void PlaySequence()
    {
    }
    public void PlayBasketball()
    {
        playScene = (int)Scenes.Basketball;
        SavedData.SetInt(GamesList.Basketball.ToString() + "_isPlayed", 1);
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Basketball");
        GoogleAnalytics.TrackEvent("Played Game", "Basketball");
    }

    /// <summary>
    /// Hides the shop and games notifications while the list is open; GamesClose brings them back
    /// through ActivateNoDecorateGroup.
    /// </summary>
    public void GamesOpen()
    {
        GoogleAnalytics.TrackPageview("Games List");

        uiGamesList.SetActive(true);

        gamesManager.ActivateGameList();
        DeactivateNoDecorateGroup();
        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }
    public void GamesClose()
    {
        uiGamesList.SetActive(false);
        ActivateNoDecorateGroup();

        // popupActive is cleared here and in ShopClose, but nothing in this class sets it to true.
        popupActive = false;
    }

    /// <summary>
    /// Returns the first eggPositions entry that has no newborn within 1 unit on x. For example,
    /// with positions {-2, 0, 2} and newborns at x = -2 and x = 0.3, -2 and 0 are taken, so 2 is
    /// returned. Returns 0 if every slot is taken or the array is empty.
    /// </summary>
    public float GetEggXPos()
    {
        int l = eggPositions.Length;
        for (int p = 0; p < l; p++)
        {
            bool t = true;
            int n = newborns.Count;
            for (int c = 0; c < n; c++)
            {
                if (Mathf.Abs(eggPositions[p] - newborns[c].transform.position.x) < 1)
                {
                    t = false;
                    break;
                }
            }
            if (t)
            {
                return eggPositions[p];
            }
        }
        return 0;
    }
    /// <summary>
    /// Plays the click, then hands the channel page to the system through Application.OpenURL.
    /// </summary>
    public void Youtube()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        Application.OpenURL("https://www.youtube.com/c/SampleStudioChannel");
    }
    public void MoreGames()
    {

    }
    /// <summary>
    /// Hides the ad panel while the privacy popup is open. ClosePrivacyPolicy shows the panel
    /// again, except on the first run.
    /// </summary>
    public void PrivacyPolicy()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        privacyPolicy.gameObject.SetActive(true);
        panelAd.Hide();
    }
    public void ClosePrivacyPolicy()
    {
        if (!SavedData.first_run)
        {
            panelAd.Show();
        }
    }
    /// <summary>
    /// An unset "tutorialMode" flag turns tutorial mode on. Setting gameStarted makes Update fade
    /// out and call GameStarted. The saved flag is written only after the first minigame scene
    /// loads.
    /// </summary>
    public void StartGame()
    {
        if (SavedData.GetInt("tutorialMode", 0) == 0)
        {
            tutorialMode = true;
        }

        gameStarted = true;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        AnalyticsWrapper.TrackEventOnce("ClickedPlay", "Clicked Play");

    }
    /// <summary>
    /// Sets only gameStarted, with no tutorial check, sound or analytics.
    /// </summary>
    public void StartGameSave()
    {
        gameStarted = true;
    }
    public void CheckForItemsToBuy()
    {
        shopController.CanPurchaseNewEgg();
    }
    /// <summary>
    /// Opens whichever shop Start assigned to selectedShop (uiShop) and resets the shop button
    /// scale, which may have been enlarged elsewhere.
    /// </summary>
    public void Shop()
    {
        GoogleAnalytics.TrackPageview("Shop");
        selectedShop.SetActive(true);
        DeactivateNoDecorateGroup();
        shopController.RefreshShop();
        shopController.newItemNotification.Hide();
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        uiShopButton.localScale = Vector3.one;
        AnalyticsWrapper.TrackEventOnce("OpenedShop", "Opened Shop");
    }
    /// <summary>
    /// Re-runs CanPurchaseNewEgg so the new-item notification can come back after the shop closes.
    /// </summary>
    public void ShopClose()
    {
        selectedShop.SetActive(false);
        ActivateNoDecorateGroup();

        popupActive = false;
        shopController.RefreshShop();
        shopController.CanPurchaseNewEgg();
        GoogleAnalytics.TrackPageview("Room");
    }

    /// <summary>
    /// Cancels any drag of the food box or milk bottle, so opening a menu does not leave an item
    /// hanging.
    /// </summary>
    void ResetDraggableItems()
    {
        uiFoodBox.CancelInteraction();
        uiMilkBottle.CancelInteraction();
    }

    public void ShopFake()
    {
        uiShopFake.SetActive(!uiShopFake.activeInHierarchy);
        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }
    /// <summary>
    /// The mixer group is set to 0 dB when on and -80 dB when off. The choice goes to PlayerPrefs,
    /// and Start reads it back with a default of on.
    /// </summary>
    public void ToggleMusic()
    {
        if (!skipSound)
        {
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }
        mixer.SetFloat("MusicVolume", toggleMusic.isOn ? 0 : -80);
        PlayerPrefs.SetInt("Music", toggleMusic.isOn ? 1 : 0);
    }
    public void ToggleSFX()
    {
        if (!skipSound)
        {
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }
        mixer.SetFloat("SFXVolume", toggleSFX.isOn ? 0 : -80);
        PlayerPrefs.SetInt("SFX", toggleSFX.isOn ? 1 : 0);
    }

    /// <summary>
    /// Does nothing outside the room. goBack makes Update fade out and then call GameStopped.
    /// </summary>
    public void Back()
    {
        if (!inGame)
        {
            return;
        }
        goBack = true;

        SoundController.instance.PlaySound(Sounds.ButtonExit);

    }
    /// <summary>
    /// Searches adults only, by animalData.id; babies are not checked. Returns null if no adult
    /// matches.
    /// </summary>
    public AnimalBehaviour FindAnimalByID(int id)
    {
        int l = animals.Count;
        for (int i = 0; i < l; i++)
        {
            if (animals[i].animalData.id == id)
            {
                return animals[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Builds one button per SpawnData. d is declared inside the loop, so each lambda captures its
    /// own entry and each button spawns its own object.
    /// </summary>
    void InitShopFake()
    {
        int l = spawnDataObjects.Length;
        for (int i = 0; i < l; i++)
        {
            SpawnData d = spawnDataObjects[i];

            GameObject go = Instantiate(prefabShopFakeButton, uiShopFakeContainer);
            go.transform.GetChild(0).GetComponent<Text>().text = d.name;
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                SpawnObject(d);
            });
        }
    }

    /// <summary>
    /// Makes a draggable copy of a placed object under decorateParent. It copies the transform's
    /// position and uses the prefab's own rotation. DecorateMode calls it once for each toy, bed or
    /// machine when decorate mode turns on.
    /// </summary>
    void SpawnDecorateObject(GameObject obj, Transform dTransform)
    {
        GameObject go = Instantiate(obj,
            dTransform.position, Quaternion.identity, decorateParent);
        Decoratable d = go.GetComponent<Decoratable>();
        d.touchable.type = TouchableTypes.DecorateObject;

        // Every root component except Transform is removed with DestroyImmediate, so the root
        // behaviour is gone before DecorateObject is added. Children remain, except objects
        // holding a Timer, which are destroyed at the end of the frame.
        Component[] c = go.GetComponents<Component>();
        int l = c.Length;
        for (int i = 0; i < l; i++)
        {
            Component o = c[i];
            if (!(o is Transform))
            {
                DestroyImmediate(o);
            }
        }
        Timer[] t = go.GetComponentsInChildren<Timer>();
        l = t.Length;
        for (int i = 0; i < l; i++)
        {
            Destroy(t[i].gameObject);
        }

        DecorateObject g = go.AddComponent<DecorateObject>();

        // originalTransform is the link DecorateMode uses to copy the dragged position back when
        // decorate mode is left.
        g.originalTransform = dTransform;
        d.touchable.decorateObject = g;
    }

    /// <summary>
    /// Matches on the enum name as a string. A baby match overrides an adult match because the baby
    /// loop runs second. Adults without animalData are skipped. Returns AnimalLifeTypes.Null when
    /// nothing matches.
    /// </summary>
    public AnimalLifeTypes GetAnimalLifeType(string _skin)
    {
        AnimalLifeTypes _lifeType = AnimalLifeTypes.Null;
        foreach (AnimalBehaviour _animal in animals)
        {
            if (_animal.animalData != null &&  _animal.animalData.type.ToString() == _skin)
            {
                _lifeType = _animal.animalData.lifeType;
                break;
            }
        }
        foreach (AnimalBabyBehaviour item in babyAnimals)
        {
            if (item.animalData.type.ToString() == _skin)
            {
                _lifeType = item.animalData.lifeType;
                break;
            }
        }
        return _lifeType;
    }
    /// <summary>
    /// True if any adult or baby has this type; adults without animalData are ignored.
    /// </summary>
    public bool AnimalExists(AnimalTypes _skin)
    {
        bool _exists = false;
        foreach (AnimalBehaviour _animal in animals)
        {
            if(_animal.animalData != null && _animal.animalData.type == _skin)
            {
                _exists = true;
                break;
            }
        }
        foreach (AnimalBabyBehaviour item in babyAnimals)
        {
            if (item.animalData.type == _skin)
            {
                _exists = true;
                break;
            }
        }
        return _exists;
    }

    /// <summary>
    /// Looks at adults only. The first adult of that type decides, and the result is true only if
    /// that adult's data says Adult.
    /// </summary>
    public bool IsSkinActive(string _skin)
    {
        bool _isActive = false;
        foreach (AnimalBehaviour _animal in animals)
        {
            if(_animal.animalData.type.ToString() == _skin)
            {
                _isActive = _animal.animalData.lifeType == AnimalLifeTypes.Adult;
                break;
            }
        }
        return _isActive;
    }
    /// <summary>
    /// Each call toggles the mode. Turning it on hides gameParent and makes a decorate copy of
    /// every Decoratable under it, inactive ones included, for Toy, MatchingMachine and Bed; other
    /// spawn types get no copy. Turning it off writes each copy's position and ScaleByZ scale back
    /// to the original, then destroys the copy.
    /// </summary>
    public void DecorateMode()
    {
        decorateMode = !decorateMode;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        uiDecorate.SetActive(decorateMode);
        uiNoDecorate.SetActive(!decorateMode);
        gameParent.gameObject.SetActive(!decorateMode);
        if (decorateMode)
        {
            Decoratable[] d = gameParent.GetComponentsInChildren<Decoratable>(true);
            int l = d.Length;
            for (int i = 0; i < l; i++)
            {
                switch (d[i].spawnType)
                {
                    case SpawnType.Toy:
                        SpawnDecorateObject(prefabsToys[(int)d[i].toyType], d[i].transform);
                        break;
                    case SpawnType.MatchingMachine:
                        SpawnDecorateObject(prefabMatchingMachine, d[i].transform);
                        break;
                    case SpawnType.Bed:
                        SpawnDecorateObject(prefabsBeds[d[i].bedType], d[i].transform);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay stable for the whole loop.
            int l = decorateParent.childCount;
            for (int i = 0; i < l; i++)
            {
                Transform tr = decorateParent.GetChild(i);
                tr.GetComponent<DecorateObject>().originalTransform.position = tr.position;
                ScaleByZ z = tr.GetComponentInChildren<ScaleByZ>(true);
                if (z != null)
                {
                    tr.GetComponent<DecorateObject>().originalTransform.GetComponentInChildren<ScaleByZ>(true).transform.localScale = z.transform.localScale;

                }
                Destroy(tr.gameObject);
            }
        }
    }

    /// <summary>
    /// Places a coin gift and saves it to the gift list. x comes from the camera unless a custom
    /// position is given. ItemLevel gifts sit at the ItemsDisplay object for the saved ToyGiftIndex
    /// minus one and widen the room to it. JumperReward uses z = -0.5 and other types z = 1.5. A
    /// ±0.4 random offset on x keeps gifts from stacking exactly.
    /// </summary>
    public void CreateGift(GiftboxType type, bool isCustomPos, Vector3 customPos)
    {
        Vector3 pos = customPos;
        if (!isCustomPos)
        {
            pos.x = gameCamera.transform.position.x;
        }
        int giftIndex = SavedData.GetInt("ToyGiftIndex", 0);
        if (type == GiftboxType.ItemLevel)
        {
            // Stops when the item index is past the end of the display array; for example, with 16
            // display objects, a giftIndex of 17 gives 16 > 15, so no gift is made.
            if (giftIndex - 1 > ItemsDisplay.instance.gameObjects.Length - 1)
            {
                return;
            }
            pos.x = ItemsDisplay.instance.gameObjects[giftIndex - 1].transform.position.x;
            pos.z = ItemsDisplay.instance.gameObjects[giftIndex - 1].transform.position.z;
            ExtendRoom();
        }
        else
        {
            pos.z = 1.5f;

        }
        if (type == GiftboxType.JumperReward)
        {
            pos.z = -0.5f;
        }
        pos.x += UnityEngine.Random.Range(-0.4f, 0.4f);
        pos.y = GetYFromZ(pos.z);
        GameObject go = Instantiate(prefabGiftCoins, pos, Quaternion.identity, gameParent);
        ExtendRoomWidth(pos.x);

        // The type, coin amount and index are stored as bytes, so values above 255 would wrap. The
        // stored coin amount is 10 for JumperReward and 0 otherwise, and LoadData restores
        // giftCoinsAmount from this stored value.
        GiftData _data = new GiftData(pos.x, pos.z, (byte)type, (byte)(type == GiftboxType.JumperReward ? 10 : 0), (byte)(giftIndex - 1));
        listGifts.list.Add(_data);
        SaveGifts();

        Giftbox _giftbox = go.GetComponent<Giftbox>();
        _giftbox.type = type;
        _giftbox.giftData = _data;
        _giftbox.giftCoinsAmount = 10;
    }
    /// <summary>
    /// Spawns a bought object at z = -0.5 under gameParent and records it in SavedData so LoadData
    /// can rebuild it. A second matching machine is rejected outright. Animals go to a free egg
    /// slot and other objects to the camera's x.
    /// </summary>
    public void SpawnObject(SpawnData spawnData)
    {
        if (spawnData.spawnType == SpawnType.MatchingMachine && machine != null)
        {
            return;
        }
        SoundController.instance.PlaySound(Sounds.Buy);
        Vector3 spawnPos = Vector3.zero;
        spawnPos.x = gameCamera.transform.position.x;
        if (spawnData.spawnType == SpawnType.Animal)
        {
            spawnPos.x = GetEggXPos();
        }
        spawnPos.z = -0.5f;
        spawnPos.y = GetYFromZ(spawnPos.z);
        GameObject go = Instantiate(spawnData.prefab, spawnPos, Quaternion.identity, gameParent);

        switch (spawnData.spawnType)
        {
            case SpawnType.Animal:
                AnimalData _animalData = new AnimalData();
                _animalData.Init(spawnData.animalType, AnimalLifeTypes.Egg);
                // The egg gets the next id from the running counter. "<type>Number" keeps the id
                // for LoadData, and "AnimalId" keeps the next free id.
                SavedData.SetInt(spawnData.animalType + "Number", animalId);
                _animalData.id = animalId++;
                SavedData.SetInt("AnimalId", animalId);

                // Centres the camera on the egg, limited to the room. For example, with
                // orthographic size 5, aspect 1.6 and widths of 8.5, halfWidth is 8, so x is
                // clamped to [-0.5, 0.5].
                float halfWidth = gameCamera.orthographicSize * gameCamera.aspect;
                Vector3 pos = gameCamera.transform.position;
                pos.x = Mathf.Clamp(spawnPos.x, -roomWidthLeft + halfWidth, roomWidthRight - halfWidth);
                gameCamera.transform.position = pos;

                go.GetComponent<AnimalBabyBehaviour>().SetAnimalData(_animalData);
                break;
            case SpawnType.MatchingMachine:
                machine = go.GetComponent<Machine>();
                // DecorateMode toggles the mode, so buying a machine, bed or decorate toy switches
                // the room into (or out of) decorate mode.
                DecorateMode();
                SavedData.SetInt("MatchingMachine", 1);
                SavePosition("MatchingMachine", spawnPos);
                go.AddComponent<Saveable>().key = "MatchingMachine";
                // The saved position keeps z = -0.5, while the live machine is then moved to z = 3
                // with the ground height for that depth.
                spawnPos.z = 3;
                spawnPos.y = GetYFromZ(spawnPos.z);
                go.transform.position = spawnPos;
                break;
            case SpawnType.Bed:
                DecorateMode();
                beds.Add(go);
                // Saved as "Bed<n>"; LoadData reads back only Bed0 to Bed11.
                SavedData.SetInt("Bed" + spawnData.bedType, 1);
                SavePosition("Bed" + spawnData.bedType, spawnPos);
                go.AddComponent<Saveable>().key = "Bed" + spawnData.bedType;

                break;
            case SpawnType.Toy:
                DecorateMode();
                toys.Add(go);
                SavedData.SetInt(spawnData.toyType.ToString(), 1);
                SavePosition(spawnData.toyType.ToString(), spawnPos);
                go.AddComponent<Saveable>().key = spawnData.toyType.ToString();
                break;
            // Saved like Toy, but it does not switch decorate mode.
            case SpawnType.ToyNoDecorate:
                toys.Add(go);
                SavedData.SetInt(spawnData.toyType.ToString(), 1);
                SavePosition(spawnData.toyType.ToString(), spawnPos);
                go.AddComponent<Saveable>().key = spawnData.toyType.ToString();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Casts from height 10 straight down for 100 units against groundMask at x = 0, so ground
    /// height is sampled only as a function of z. Returns 0 if nothing is hit.
    /// </summary>
    public float GetYFromZ(float z)
    {
        RaycastHit _hit;
        if (Physics.Raycast((Vector3.up * 10) + (Vector3.forward * z), Vector3.down, out _hit, 100, groundMask))
        {
            return _hit.point.y;
        }
        return 0;
    }


    /// <summary>
    /// Fills the static references before any Start runs and shows the overlay at full opacity so
    /// the first frame is covered.
    /// </summary>
    void Awake()
    {
        instance = this;
        imgFade.color = new Color(0, 0, 0, fade);
        InitShopFake();
        coinsBar = _coinsBar;
        uiContainer = _uiContainer;
        uiCam = _uiCam;
    }

    /// <summary>
    /// Registers a restored or grown adult, then refreshes the shop and games notifications and, if
    /// a machine exists, its hint and idle animation.
    /// </summary>
    public static void AddNewAnimal(AnimalBehaviour _animal)
    {
        instance.animals.Add(_animal);
        instance.shopController.CanPurchaseNewEgg();
        instance.gamesManager.TryShowNotification();
        if(instance.machine != null)
        {
            instance.machine.matchingHint.TryShowHint();
            instance.machine.SetMachineIdleAnim();
        }
    }

    /// <summary>
    /// Stores x and z as strings with two decimals, e.g. 1.234 becomes "1.23"; y is not stored.
    /// </summary>
    public void SavePosition(string key, Vector3 pos)
    {
        SavedData.SetString(key + "x", pos.x.ToString("0.00"));
        SavedData.SetString(key + "z", pos.z.ToString("0.00"));
    }
    /// <summary>
    /// Missing keys give 0. y is always 0, so callers set it with GetYFromZ.
    /// </summary>
    public Vector3 GetPosition(string key)
    {
        return new Vector3(float.Parse(SavedData.GetString(key + "x", "0")), 0, float.Parse(SavedData.GetString(key + "z", "0")));
    }

    /// <summary>
    /// Rewrites the whole list on every call.
    /// </summary>
    public void SaveTrash()
    {
        string _json = JsonUtility.ToJson(listTrash);
        SavedData.SetJSON("TrashList", _json);
    }

    public void SaveGifts()
    {
        string _json = JsonUtility.ToJson(listGifts);
        SavedData.SetJSON("GiftList", _json);
    }
    /// <summary>
    /// First reloads the saved widths through ExtendRoom, then makes sure x has a 3-unit margin on
    /// its side and saves the new width. For example, with a left width of 8.5 and x = -7: -10 &lt;
    /// -8.5, so the left width becomes 10 and the left wall moves to -9. The left side is checked
    /// first, so at most one side grows per call.
    /// </summary>
    public void ExtendRoomWidth(float x)
    {
        ExtendRoom();
        const float TILE = 3;
        if (x - TILE < -roomWidthLeft)
        {
            roomWidthLeft = -x + TILE;
            leftWall.localPosition = new Vector3(-roomWidthLeft + 1, 2.1f, 5);
            SavedData.SetString("RoomWidthLeft", roomWidthLeft.ToString());
        }
        else
        {
            if (x + TILE > roomWidthRight)
            {
                roomWidthRight = x + TILE;
                rightWall.localPosition = new Vector3(roomWidthRight - 1, 2.1f, 5);
                SavedData.SetString("RoomWidthRight", roomWidthRight.ToString());
            }
        }
    }

    /// <summary>
    /// Resets both widths from SavedData (default 8.5) and places each wall 1 unit inside its edge,
    /// at y 2.1 and z 5.
    /// </summary>
    public void ExtendRoom()
    {
        roomWidthLeft = float.Parse(SavedData.GetString("RoomWidthLeft", "8.5"));
        roomWidthRight = float.Parse(SavedData.GetString("RoomWidthRight", "8.5"));
        leftWall.localPosition = new Vector3(-roomWidthLeft + 1, 2.1f, 5);
        rightWall.localPosition = new Vector3(roomWidthRight - 1, 2.1f, 5);
    }
    /// <summary>
    /// Rebuilds the room from SavedData in this order: trash, display items, room width, painting,
    /// decorations, gifts, id counter, shop ownership, coins, animals, toys, beds, machine, then
    /// trash that built up while the player was away. Gifts come after the room width because each
    /// gift can widen the room and moves the camera.
    /// </summary>
    void LoadData()
    {
        string _json = SavedData.GetJSON("TrashList", null);
        int l;
        if (_json != null)
        {
            listTrash = JsonUtility.FromJson<TrashList>(_json);
            l = listTrash.list.Count;
            for (int i = 0; i < l; i++)
            {
                Vector3 pos = Vector3.zero;
                pos.x = listTrash.list[i].x;
                pos.z = listTrash.list[i].z;
                pos.y = GetYFromZ(pos.z);
                // type indexes prefabsTrash, and the spawned object is stored back into the data
                // entry so later code can reach it.
                GameObject go = Instantiate(prefabsTrash[listTrash.list[i].type], pos, Quaternion.identity, gameParent);
                go.GetComponent<Touchable>().trashData = listTrash.list[i];
                listTrash.list[i].go = go;
            }
        }

        ItemsDisplay.instance.DisplayItems();

        ExtendRoom();
        if (newPainting > -1)
        {
            Vector3 pos = Vector3.zero;
            pos.x = paintings[newPainting].position.x;
            ExtendRoomWidth(pos.x);
        }
        l = decorations.Count;
        for (int i = 0; i < l; i++)
        {
            if (decorations[i] != null)
            {
                decorations[i].Init();
            }
        }

        _json = SavedData.GetJSON("GiftList", null);
        float halfWidth;
        Vector3 posGift;
        if (_json != null)
        {
            listGifts = JsonUtility.FromJson<GiftList>(_json);
            l = listGifts.list.Count;
            for (int i = 0; i < l; i++)
            {
                Vector3 pos = Vector3.zero;
                pos.x = listGifts.list[i].x;
                pos.z = listGifts.list[i].z;
                // A saved x of 0 sends the gift to the display object at its giftIndex. Entries
                // skipped here stay in listGifts but are not spawned.
                if (pos.x == 0)
                {                  
                    if(listGifts.list[i].giftIndex >= toyCount)
                    {
                        continue;
                    }
                    pos.x = ItemsDisplay.instance.gameObjects[listGifts.list[i].giftIndex].transform.position.x;
                    pos.z = ItemsDisplay.instance.gameObjects[listGifts.list[i].giftIndex].transform.position.z;
                }
                ExtendRoomWidth(pos.x);
                pos.y = GetYFromZ(pos.z);
                // Each restored gift moves the camera onto itself, so the camera ends on the last
                // gift in the list.
                halfWidth = gameCamera.orthographicSize * gameCamera.aspect;
                posGift = gameCamera.transform.position;
                posGift.x = Mathf.Clamp(pos.x, -roomWidthLeft + halfWidth, roomWidthRight - halfWidth);
                gameCamera.transform.position = posGift;

                GameObject go = Instantiate(prefabGiftCoins, pos, Quaternion.identity, gameParent);

                Giftbox _giftbox = go.GetComponent<Giftbox>();
                _giftbox.type = (GiftboxType)listGifts.list[i].type;
                _giftbox.giftCoinsAmount = listGifts.list[i].coinAmount;

                _giftbox.giftData = listGifts.list[i];
                listGifts.list[i].go = go;

            }
        }

        // Restores the id counter so new eggs keep numbering after existing ones.
        animalId = SavedData.GetInt("AnimalId", 0);


        uiGames.SetActive(SavedData.GetInt("GamesUnlocked", 0) == 1);
        shopController.RefreshShop();
        l = selectedShopItems.Length;
        for (int i = 0; i < l; i++)
        {
            // Ownership is saved as "Shop<ShopItem name>" for each index; owned items lose their
            // price button.
            if (SavedData.GetInt("Shop" + (ShopItem)i, 0) == 1)
            {
                if(selectedShopItems[i].priceButton != null) selectedShopItems[i].priceButton.gameObject.SetActive(false);
                selectedShopItems[i].owned = true;
            }
        }


        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();



        // The int saved under each AnimalTypes name is the life type; -1 (missing) means no such
        // animal.
        l = Enum.GetNames(typeof(AnimalTypes)).Length;
        for (int i = 0; i < l; i++)
        {
            int lifeType = SavedData.GetInt(((AnimalTypes)i).ToString(), -1);

            if (lifeType >= 0)
            {
                Vector3 spawnPos = GetPosition(((AnimalTypes)i).ToString());
                // A new depth between 0 and 2, and the height that matches it.
                spawnPos.z = UnityEngine.Random.Range(0, 200) / 100f;
                spawnPos.y = GetYFromZ(spawnPos.z);
                // Saved life types past Newborn are rebuilt as full AnimalBehaviour objects; Egg and
                // Newborn come back as baby or egg objects. A value of -1 means the animal was never
                // saved, so it is skipped.
                if (lifeType > (int)AnimalLifeTypes.Newborn)
                {
                    GameObject go = Instantiate(prefabAnimal, spawnPos, Quaternion.identity, gameParent);
                    go.AddComponent<Saveable>().key = ((AnimalTypes)i).ToString();
                    AnimalBehaviour _animal = go.GetComponent<AnimalBehaviour>();
                    _animal.forceInit = true;
                    _animal.initAs = (AnimalTypes)i;
                    _animal.lifeType = (AnimalLifeTypes)lifeType;
                    _animal.InitStart();
                    AddNewAnimal(_animal);

                    // The camera is clamped to the room the same way as for a new egg.
                    if (recipientAnimal == i)
                    {
                        halfWidth = gameCamera.orthographicSize * gameCamera.aspect;
                        Vector3 pos = gameCamera.transform.position;
                        pos.x = Mathf.Clamp(spawnPos.x, -roomWidthLeft + halfWidth, roomWidthRight - halfWidth);
                        gameCamera.transform.position = pos;

                        recipientAnimal = -1;
                        _animal.mindBubble.Show((int)MindBubbleType.Feed, 10, true);
                    }
                }
                else
                {
                    AnimalData _animalData = new AnimalData();
                    _animalData.Init((AnimalTypes)i, (AnimalLifeTypes)lifeType);
                    _animalData.id = SavedData.GetInt((AnimalTypes)i + "Number", 0);

                    GameObject go = Instantiate(prefabAnimalBaby, spawnPos, Quaternion.identity, gameParent);
                    go.GetComponent<AnimalBabyBehaviour>().SetAnimalData(_animalData);
                    go.AddComponent<Saveable>().key = ((AnimalTypes)i).ToString();
                }

            }
        }

        // Each ToyType name holds a 0/1 owned flag. prefabsToys is indexed by enum order, so the
        // array order must match the enum.
        l = Enum.GetNames(typeof(ToyType)).Length;
        for (int i = 0; i < l; i++)
        {
            if (SavedData.GetInt(((ToyType)i).ToString(), 0) == 1)
            {
                Vector3 spawnPos = GetPosition(((ToyType)i).ToString());
                spawnPos.y = GetYFromZ(spawnPos.z);
                GameObject go = Instantiate(prefabsToys[i], spawnPos, Quaternion.identity, gameParent);
                toys.Add(go);
                go.AddComponent<Saveable>().key = ((ToyType)i).ToString();
            }
        }
        // Bed slots are fixed at 12 (Bed0 to Bed11), so prefabsBeds needs at least 12 entries.
        l = 12;
        for (int i = 0; i < l; i++)
        {
            if (SavedData.GetInt("Bed" + i, 0) == 1)
            {
                Vector3 spawnPos = GetPosition("Bed" + i);
                spawnPos.y = GetYFromZ(spawnPos.z);
                GameObject go = Instantiate(prefabsBeds[i], spawnPos, Quaternion.identity, gameParent);
                beds.Add(go);
                go.AddComponent<Saveable>().key = "Bed" + i;
            }
        }
        if (SavedData.GetInt("MatchingMachine", 0) == 1)
        {
            Vector3 pos = GetPosition("MatchingMachine");
            pos.y = GetYFromZ(pos.z);
            GameObject go = Instantiate(prefabMatchingMachine, pos, Quaternion.identity, gameParent);
            machine = go.GetComponent<Machine>();
            go.AddComponent<Saveable>().key = "MatchingMachine";
        }

        // With no saved "LastTime", the default is now, so no time has passed and no offline trash
        // is added.
        DateTime _startTime = DateTime.Parse(SavedData.GetString("LastTime", DateTime.Now.ToString()));
        // The trash cap depends on the adult count: 0 or 1 gives 5, 2 gives 8, 3 gives 10, and n
        // of 4 or more gives n + 8.
        int maxTrashSpawnCount = 5;
        if (animals.Count == 2)
        {
            maxTrashSpawnCount = 8;
        }
        else if (animals.Count == 3)
        {
            maxTrashSpawnCount = 10;
        }
        else if (animals.Count >= 4)
        {
            maxTrashSpawnCount = animals.Count + 8;
        }

        // New trash equals min(cap, whole 5-minute periods away × adults) minus trash already
        // present. For example, 3 adults away for 1200 s gives min(10, 4 × 3 = 12) = 10; with 4
        // pieces already present, 6 are added. A zero or negative result adds nothing.
        l = Mathf.Min(maxTrashSpawnCount, Mathf.FloorToInt((float)(DateTime.Now.Subtract(_startTime).TotalSeconds / 300)) * animals.Count) - listTrash.list.Count;
        Vector3 posTrash;
        int x;
        for (int i = 0; i < l; i++)
        {
            // The integer Random.Range excludes its upper bound, so this draws 0 to Length-2, and
            // shifting values at or above Picture skips that one type. For example, with 6 prefabs
            // and Picture = 2, draws 0..4 map to 0, 1, 3, 4, 5.
            x = UnityEngine.Random.Range(0, prefabsTrash.Length - 1);
            if (x >= (int)TrashType.Picture)
            {
                x++;
            }
            posTrash = new Vector3(UnityEngine.Random.Range(-roomWidthLeft + 1, roomWidthRight - 1), 0, UnityEngine.Random.Range(0f, 2f));
            posTrash.y = GetYFromZ(posTrash.z);
            GameObject go = Instantiate(prefabsTrash[x], posTrash, Quaternion.identity, gameParent);
            TrashData _data = new TrashData(go.transform.position.x, go.transform.position.z, (byte)x, 1);
            go.GetComponent<Touchable>().trashData = _data;
            listTrash.list.Add(_data);
            // Saves after every added piece, rewriting the full list each time.
            SaveTrash();
        }
        // Marks now as the reference for the next offline-trash count; Update keeps refreshing it
        // every second while in the room.
        SavedData.SetString("LastTime", System.DateTime.Now.ToString());
    }
    #region DEBUG

    public GamesManager gamesManager;
    public PanelAdController panelAd;
    public Trophies trophies;
    public PopupController privacyPolicy;
    
    public bool unlockAll;
    public IAPItem IAPobject;
    public Image IapFade;
    public GameObject restorePurchase;
    public GameObject iapShopParticles;

    int debugClickCounter = 0;
    public InputField debugPass;
    public GameObject debugObj;

    public void DebugExit()
    {
        Application.Quit();
    }
    public void DebugClick()
    {
    }


    public void DebugCheckPass()
    {
        if(debugPass.text == "")
        {
            DebugMode(true);
            return;
        }
        debugPass.gameObject.SetActive(false);
        DebugMode(false);
    }

    public void DebugMode(bool _value)
    {
        debugObj.SetActive(_value);
        debugPass.gameObject.SetActive(false);
    }

    public void DebugUnlockAll()
    {
        SavedData.SetInt(Purchaser.PRODUCT_UNLOCK_ALL, 1);
        FinalizeUnlockAllIAP();
    }

    /// <summary>
    /// Sets up shop selection, the saved postcard texture, the Spine skeletons, the audio toggles
    /// and the frame rate, then either enters the room directly or shows the menu.
    /// </summary>
    void Start()
    {
        if (Debug.isDebugBuild)
        {
            emergencyDebugExit.SetActive(true);
        }

        if (firstRun)
        {
            GoogleAnalytics.TrackEvent("Game Session", SavedData.session_num.ToString());
        }
        firstRun = false;
        selectedShop = uiShop;
        selectedShopItems = shopItems;
        uiMenu.SetActive(true);
        string filePath = Application.persistentDataPath + "/Postcard.png";
        // The 2x2 texture is only a starting size; LoadImage resizes it to the PNG it loads.
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            Texture2D tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            matPostcard.mainTexture = tex;
        }

        Spine.SkeletonData d = skeletonDataToLoad.GetSkeletonData(true);
        // One skeleton per AnimalTypes value except the last; the unlock count in Update also
        // leaves out the last value.
        int l = Enum.GetNames(typeof(AnimalTypes)).Length - 1;
        skeletons = new Spine.Skeleton[l];

        for (int i = 0; i < l; i++)
        {
            skeletons[i] = new Spine.Skeleton(d);
        }


        // inGame is static, so when the scene reloads while already in the room, GameStarted runs
        // at once and Update only fades in.
        if (inGame)
        {
            gameStarted = true;
            GameStarted();
        }
        else
        {
            if (!SavedData.first_run)
            {
                panelAd.Show();
            }
            GoogleAnalytics.TrackPageview("Start");
        }
        ScaleByZ.offs = 0;

        Application.targetFrameRate = 60;

        timeBetweenAnimalInteraction = _timeBetweenAnimalInteraction;
        animalInteractionCountdown = timeBetweenAnimalInteraction;
        toggleMusic.isOn = PlayerPrefs.GetInt("Music", 1) == 1;
        toggleSFX.isOn = PlayerPrefs.GetInt("SFX", 1) == 1;


        matchingMachineUnlocked = SavedData.GetInt("MatchingMachineUnlocked", 0) == 1;
        skipSound = false;
    }
    public int skeletonIndex;
    public Spine.Skeleton[] skeletons;
    /// <summary>
    /// Whole seconds since the Unix epoch in UTC, truncated to int.
    /// </summary>
    private int GetTime()
    {
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int timestamp = (int)(DateTime.UtcNow - epochStart).TotalSeconds;

        return timestamp;
    }
    /// <summary>
    /// The saved exit time is what TryCreateCoinRewardGift measures against.
    /// </summary>
    private void OnApplicationQuit()
    {
        SavedData.SetInt("appExitTime", GetTime());
        SavedData.Save();
    }
    /// <summary>
    /// Removes Picture0 to Picture3 from persistent storage along with SavedData; Postcard.png is
    /// not deleted.
    /// </summary>
    public void ClearData()
    {
        SavedData.Clear();
        for (int i = 0; i < 4; i++)
        {
            string filePath = Application.persistentDataPath + "/" + "Picture" + i + ".png";

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
    #endregion
    /// <summary>
    /// Saves, forces decorate mode off, destroys the room objects and then reloads the game scene,
    /// so the static inGame = false leads Start into the menu path.
    /// </summary>
    void GameStopped()
    {
        SavedData.Save();
        decorateMode = false;
        uiDecorate.SetActive(decorateMode);
        uiNoDecorate.SetActive(!decorateMode);
        gameParent.gameObject.SetActive(!decorateMode);

        int l = gameParent.childCount;
        for (int i = 0; i < l; i++)
        {
            Destroy(gameParent.GetChild(i).gameObject);
        }
        l = decorateParent.childCount;
        for (int i = 0; i < l; i++)
        {
            Destroy(decorateParent.GetChild(i).gameObject);
        }
        uiMenu.SetActive(true);
        uiGame.SetActive(false);

        if (!SavedData.first_run)
        {
            panelAd.Show();
        }
        // Reloads the room scene to rebuild the menu state from scratch.
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scenes.Game);
    }

    /// <summary>
    /// spawnPos for the starter egg is computed before LoadData and uses z = 2.5.
    /// </summary>
    void GameStarted()
    {
        Vector3 spawnPos = Vector3.zero;
        spawnPos.x = gameCamera.transform.position.x;
        spawnPos.z = 2.5f;
        spawnPos.y = GetYFromZ(spawnPos.z);
        panelAd.Hide();
        uiMenu.SetActive(false);
        uiGame.SetActive(true);
        GoogleAnalytics.TrackPageview("Room");
        LoadData();
        TryCreateCoinRewardGift();
        Debug.LogWarning("newPainting " + newPainting);
        if (newPainting > -1)
        {
            //cam position to newPainting
            float halfWidth = gameCamera.orthographicSize * gameCamera.aspect;
            Vector3 pos = gameCamera.transform.position;
            pos.x = Mathf.Clamp(paintings[newPainting].position.x, -roomWidthLeft + halfWidth, roomWidthRight - halfWidth);
            gameCamera.transform.position = pos;

            //FX - props
            Instantiate(prefabFXStars, new Vector3(paintings[newPainting].position.x, 3.4f, 6), Quaternion.identity);
            newPainting = -1;
            SoundController.instance.PlaySound(Sounds.BoxOpen);
        }
        // A first cat egg is spawned only when, after LoadData, there are neither adults nor
        // babies; it takes the next id like a bought egg.
        if (babyAnimals.Count == 0 && animals.Count == 0)
        {
            GameObject go = Instantiate(prefabAnimalBaby, spawnPos, Quaternion.identity, gameParent);

            AnimalData _animalData = new AnimalData();
            _animalData.Init(AnimalTypes.cat, AnimalLifeTypes.Egg);
            SavedData.SetInt("catNumber", animalId);
            _animalData.id = animalId++;
            SavedData.SetInt("AnimalId", animalId);

            go.GetComponent<AnimalBabyBehaviour>().SetAnimalData(_animalData);
        }


        ActivateNoDecorateGroup();

        trophies.InitTrophies();
        if(SavedData.GetInt("scrollToTrophy", 0) == 1)
        {
            float halfWidth = gameCamera.orthographicSize * gameCamera.aspect;
            Vector3 pos = gameCamera.transform.position;
            // trophieLevel is treated as 1-based, so the camera targets the trophy at index
            // trophieLevel - 1.
            pos.x = Mathf.Clamp(trophies.trophies[trophies.trophieLevel-1].transform.position.x, -roomWidthLeft + halfWidth, roomWidthRight - halfWidth);
            gameCamera.transform.position = pos;

            //FX - props
            Instantiate(prefabFXStars, new Vector3(trophies.trophies[trophies.trophieLevel - 1].transform.position.x, 3.4f, 6), Quaternion.identity);
            SavedData.SetInt("scrollToTrophy", 0);
            SoundController.instance.PlaySound(Sounds.BoxOpen);
        }
    }
    /// <summary>
    /// Gives a coin gift when at least COIN_REWARD_AFTER_TIME seconds have passed since the saved
    /// exit time, then restarts the clock. For example, returning 3700 s after exit gives one gift.
    /// With no saved time, the default is now and no gift is made.
    /// </summary>
    void TryCreateCoinRewardGift()
    {
        int _currentTime = GetTime();
        int _lastSavedTime = SavedData.GetInt("appExitTime", _currentTime);
        if((_currentTime - _lastSavedTime) >= COIN_REWARD_AFTER_TIME)
        {
            CreateGift(GiftboxType.Coins, false, Vector3.zero);
            SavedData.SetInt("appExitTime", GetTime());
        }
    }
    /// <summary>
    /// Returns true once alpha reaches 1; the value can overshoot slightly. At 60 fps each frame
    /// adds about 0.033, so a fade from 0 takes about 0.5 s.
    /// </summary>
    bool FadeOut()
    {
        fade += Time.deltaTime * 2;
        imgFade.color = new Color(0, 0, 0, fade);
        if (fade >= 1)
        {
            return true;
        }
        return false;
    }

    const int COIN_REWARD_AFTER_TIME = 60 * 60; //1 hour
    public ShopController shopController;

    [HideInInspector]
    public PopupController watchAdGetCoinsPopup;
    /// <summary>
    /// Does nothing once everything is unlocked. A second tap plays the click but reuses the open
    /// popup tracked in the field.
    /// </summary>
    public void OpenWatchAdGetCoinsPopUp()
    {
        if (unlockAll)
        {
            return;
        }

        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (watchAdGetCoinsPopup != null)
        {
            return;
        }
        watchAdGetCoinsPopup = CreatePopup(Popups.WatchAdGetCoins).GetComponent<PopupController>();
        // Moves the fade image to the end of its sibling order so it stays drawn above the newly
        // added popup.
        imgFade.transform.SetAsLastSibling();
        DeactivateNoDecorateGroup();

        AnalyticsWrapper.TrackEventOnce("ClickedAddCoins", "Clicked Add Coins");
    }

    [HideInInspector]
    public PopupController watchAdToSpeedupPopup;
    /// <summary>
    /// Works like the coins popup and also hands the egg to the popup so it knows which hatch to
    /// speed up.
    /// </summary>
    public void OpenWatchAdToSpeedUpPopUp(AnimalBabyBehaviour _egg)
    {
        if (unlockAll)
        {
            return;
        }
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (watchAdToSpeedupPopup != null)
        {
            return;
        }
        watchAdToSpeedupPopup = CreatePopup(Popups.AdSkipEggHatching).GetComponent<PopupController>();
        imgFade.transform.SetAsLastSibling();
        watchAdToSpeedupPopup.SetAnimalBaby(_egg);
        DeactivateNoDecorateGroup();
    }
    

    /// <summary>
    /// Paired with ActivateNoDecorateGroup: opening a menu cancels item drags and hides both
    /// notifications, and closing it lets each notification decide again whether to show.
    /// </summary>
    public void DeactivateNoDecorateGroup()
    {
        ResetDraggableItems();
        shopController.newItemNotification.Hide();
        gamesManager.gamesNotification.Hide();
    }
    public void ActivateNoDecorateGroup()
    {
        shopController.CanPurchaseNewEgg();
        gamesManager.TryShowNotification();
    }
    /// <summary>
    /// prefabsPopup is indexed by Popups enum order. Parenting with worldPositionStays false keeps
    /// the prefab's own layout under the canvas.
    /// </summary>
    public GameObject CreatePopup(Popups popup, AnimalBabyBehaviour abb = null, Machine machine = null)
    {
        PopupController controller = Instantiate(prefabsPopup[(int)popup]).GetComponent<PopupController>();
        controller.transform.SetParent(canvas.transform, false);
        if (abb != null)
        {
            controller.abb = abb;
        }
        if(machine != null)
        {
            controller.machine = machine;
        }
        return controller.gameObject;
    }

    /// <summary>
    /// Shows the milk bottle (after its delay) only while some hatched newborn exists; otherwise
    /// hides it.
    /// </summary>
    public void ActivateMilkBottleUI()
    {
        if(newbornsHatched.Count > 0)
        {
            uiMilkBottle.GetComponent<ItemMilkBottle>().ShowWithDelay();
        }
        else
        {
            uiMilkBottle.GetComponent<ItemMilkBottle>().Hide();
        }
    }
    #region DEBUG PHYSICS
    /// <summary>
    /// Toggles only the first CircleCollider2D found on each baby or its children; babies without
    /// one are skipped.
    /// </summary>
    public static void SetBabyCollidersActive(bool _value)
    {
        foreach (AnimalBabyBehaviour _animal in instance.babyAnimals)
        {
            CircleCollider2D d = _animal.GetComponentInChildren<CircleCollider2D>();
            if (d != null)
            {
                d.enabled = _value;
            }
        }
    }

    #endregion
    /// <summary>
    /// Each frame: keeps saving "LastTime" or pulses the play button, checks the matching-machine
    /// unlock, ticks the interaction cooldown, and shows the food box only when an adult exists. It
    /// then runs at most one transition, checked in order: back to menu, minigame, entering the
    /// room.
    /// </summary>
    void Update()
    {
        #region COUNTDOWNS
        if (inGame)
        {
            saveTimeTimer -= Time.deltaTime;
            if (saveTimeTimer <= 0)
            {
                saveTimeTimer = 1;
                SavedData.SetString("LastTime", System.DateTime.Now.ToString());
            }
        }
        else
        {
            // Scales the play button between 0.9 and 1.1 on a sine at 4 radians per second.
            transformPlayButton.localScale = Vector3.one * (1 + Mathf.Sin(Time.time * 4) * 0.1f);
        }
        int l = Enum.GetNames(typeof(AnimalTypes)).Length - 1;
        int a = 0;
        for (int i = 0; i < l; i++)
        {
            if (!AnimalExists((AnimalTypes)i))
            {
                a++;
            }
        }
        // The machine unlocks once at least 2 adults exist and at least one type (the last enum
        // value excluded) is missing, i.e. there is still something to breed.
        bool canUnlockMatchingM = animals.Count >= 2 && a > 0;

        if (!matchingMachineUnlocked)
        {
            if (canUnlockMatchingM)
            {
                matchingMachineUnlocked = true;
                SavedData.SetInt("MatchingMachineUnlocked", 1);
                // The custom position is Vector3.zero, so this gift is placed at x = 0 plus the
                // random offset.
                CreateGift(GiftboxType.MatchingMachine, true, Vector3.zero);
            }
        }
        animalInteractionCountdown -= Time.deltaTime;
        uiFoodBox.gameObject.SetActive(animals.Count > 0);
        #endregion
        #region TRANSITION

        if (goBack)
        {
            if (FadeOut())
            {
                inGame = false;
                goBack = false;
                gameStarted = false;
                GameStopped();
            }
        }
        else if(playScene > 0)
        {
            if (FadeOut())
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(playScene);
                if(SavedData.GetInt("tutorialMode", 0) == 0)
                {
                    tutorialMode = false;
                    SavedData.SetInt("tutorialMode", 1);
                }
            }            
        }
        else
        {
            if (!inGame && gameStarted)
            {
                if (FadeOut())
                {
                    inGame = true;
                    gameStarted = false;
                    GameStarted();
                }
                // Returning here skips the fade-in below, so the overlay keeps rising until
                // GameStarted runs.
                return;
            }
            if (fade > 0)
            {
                fade -= Time.deltaTime * 2;
            }
            imgFade.color = new Color(0, 0, 0, fade);
        }
        #endregion
    }

    /// <summary>
    /// The first caller after the cooldown ends gets true and restarts it; every other caller gets
    /// false until the countdown reaches 0 again.
    /// </summary>
    public static bool AnimalsCanInteract()
    {
        if (animalInteractionCountdown <= 0)
        {
            animalInteractionCountdown = timeBetweenAnimalInteraction;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks only x against the main camera's half-width; y and z are ignored.
    /// </summary>
    public static bool ObjIsInCameraArea(GameObject obj)
    {
        float _camHalfWidth = Camera.main.orthographicSize * Camera.main.aspect;
        return obj.transform.position.x >= Camera.main.transform.position.x - _camHalfWidth && obj.transform.position.x <= Camera.main.transform.position.x + _camHalfWidth;
    }


    /// <summary>
    /// The returned Vector2 holds (x, z). An animal within 4 units of a ball that still has
    /// interest time heads to the ball. Otherwise it picks a random x at least 2 units inside each
    /// wall and z between 0.4 and 3.
    /// </summary>
    public static Vector2 newDestinationForAnimal(AnimalBehaviour animal)
    {
        if (instance.ball != null && instance.ball.interestTimer > 0 && Vector3.Distance(instance.ball.transform.position, animal.transform.position) < 4)
        {
            return new Vector2(instance.ball.transform.position.x, instance.ball.transform.position.z);
        }

        return new Vector2(UnityEngine.Random.Range(-instance.roomWidthLeft + 2, instance.roomWidthRight - 2), UnityEngine.Random.Range(0.4f, 3));
    }

    public static Vector2 newDestinationWithClearPath(AnimalBehaviour animal)
    {
        return newDestinationForAnimal(animal);
    }

    /// <summary>
    /// f(t) = 4h·t(1-t) is 0 at both ends and h at t = 0.5, added on top of the straight line
    /// between the two heights. For example, h = 2 and t = 0.25 gives 1.5 above the line.
    /// </summary>
    public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
    {
        Func<float, float> f = x => -4 * height * x * x + 4 * height * x;

        var mid = Vector3.Lerp(start, end, t);

        return new Vector3(mid.x, f(t) + Mathf.Lerp(start.y, end.y, t), mid.z);
    }

    /// <summary>
    /// Handles an animal dropped at the touch point. It turns off the animal's own collider during
    /// the point query so the animal does not find itself. Adults dropped on a free pod of an
    /// active machine go into that pod. Then, even after a pod placement, it tries the toy or bed
    /// under the touch, first through Collideable and then through Touchable.
    /// </summary>
    public static void OnAnimalRelease(AnimalBehaviour animal, DorvaraTouch _touch)
    {
        if (!animal.CanInteract())
        {
            return;
        }

        animal.touchableCollider.enabled = false;
        GameObject _collisionObject = GetCollisionObject(animal.gameObject, _touch.pos);
        animal.touchableCollider.enabled = true;
        if(_collisionObject == null)
        {
            return;
        }

        if (instance.machine != null && instance.machine.gameObject.activeSelf)
        {
            if (_collisionObject.CompareTag("MachinePod") && animal.lifeType == AnimalLifeTypes.Adult)
            {

                // Pods are told apart by the hit object's name; any other name is ignored.
                if (_collisionObject.name == "pod1_snap")
                {
                    if (!instance.machine.isPod1Ocupied())
                    {
                        instance.machine.putAnimalInPod1(animal);
                    }
                }
                else
                {
                    if (_collisionObject.name == "pod2_snap")
                    {
                        if (!instance.machine.isPod2Ocupied())
                        {
                            instance.machine.putAnimalInPod2(animal);
                        }
                    }
                }
            }
        }

        //check if its toy of bed
        if (!TryEquipItemNew(_collisionObject.GetComponent<Collideable>(), animal))
        {
            TryEquipItemOld(_collisionObject.GetComponent<Touchable>(), animal);
        }
    }

    /// <summary>
    /// A toy is equipped before any bed is checked. For a bed, the animal takes the first empty
    /// seat index. Returns false when nothing was equipped, so the caller falls back to Touchable.
    /// </summary>
    static bool TryEquipItemNew(Collideable _collidable, AnimalBehaviour _animal)
    {
        if(_collidable == null)
        {
            return false;
        }

        ToyBase _collisionToy = _collidable.toy;
        if (_collisionToy != null)
        {
            _collisionToy.EquipToy(_animal);
            return true;
        }
        BedBehaviour _collidedBed = _collidable.bed;
        if (_collidedBed != null)
        {
            int l = _collidedBed.timers.Length;
            for (int i = 0; i < l; i++)
            {
                if (_collidedBed.IsSeatEmpty(i))
                {
                    _animal.InitBedSeatData(i, true);
                    _collidedBed.BeginEquip(_animal);
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The Touchable version does not return after equipping a toy, so an object with both a toy
    /// and a bed can run both.
    /// </summary>
    static void TryEquipItemOld(Touchable _touachable, AnimalBehaviour _animal)
    {
        if (_touachable == null)
        {
            return;
        }

        ToyBase _collisionToy = _touachable.toy;
        if (_collisionToy != null)
        {
            _collisionToy.EquipToy(_animal);
        }
        BedBehaviour _collidedBed = _touachable.bed;
        if (_collidedBed != null)
        {
            int l = _collidedBed.timers.Length;
            for (int i = 0; i < l; i++)
            {
                if (_collidedBed.IsSeatEmpty(i))
                {
                    _animal.InitBedSeatData(i, true);
                    _collidedBed.BeginEquip(_animal);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns the first 2D collider at the point, or null when the point hits none.
    /// </summary>
    public static GameObject GetCollisionObject(GameObject obj, Vector3 pos)
    {
        Collider2D c = Physics2D.OverlapPoint(pos);
        if (c == null)
        {
            return null;
        }
        return c.gameObject;
    }

    public static GameObject GetOverlapBoxObj(GameObject _obj)
    {
        // Passes the object's position through gameCamera.ScreenToWorldPoint and uses its local
        // scale as the box size, with no rotation.
        Collider2D c = Physics2D.OverlapBox(instance.gameCamera.ScreenToWorldPoint(_obj.transform.position), _obj.transform.localScale, 0);
        if (c == null)
        {
            return null;
        }
        return c.gameObject;
    }
}
