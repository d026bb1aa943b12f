/*
 * Runs the jumper minigame. The animal hops diagonally up a grid of platforms, and each jump calls
 * GenerateRow to refill one slot of a ring buffer of gridHeight rows. Update moves the jump along
 * a parabola and checks the landing against gridPlatforms. The run ends on a missing or fake
 * platform, a collapse or a gift, and a popup then reads the score from gridTotalIndex.
 * FixedUpdate shifts the whole world down every repositionDistance, while chunkIndex keeps the
 * absolute height for the sky and the distance markers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Spine.Unity;
using CalneNor;

/// <summary>
/// Awake stores this object in the static instance, and platforms, effects and the game-over popup
/// reach the controller through it.
/// </summary>
public class JumperControllerV2 : MonoBehaviour
{
    public float jumperCamOffset = 4f;
    /// <summary>
    /// Multiplies world units to get the metres shown on the checkpoint markers.
    /// </summary>
    public float metric = 10f;
    public float platformDistance = 10f;
    public float jumperSmoothTime = 0.25f;
    public float firstOffset = 1f;
    public PopupController winPopUp;
    public PopupController losePopUp;
    public static JumperControllerV2 instance;
    public float jumperY;

    public GameObject btnLeft;
    public GameObject btnRight, prefabGameOverPopup, uiProgress;
    public EventSystem uiEventSystem;
    public GraphicRaycaster uiRaycaster;
    public RectTransform rectProgress, rectAnimal, rectGiftBox;
    public Transform animal;
    public Camera gameCamera;
    public GameObject canvas, prefabGiftBox, prefabCoin;
    public GameObject prefabFXCoin, prefabFXCoins, prefabFXGiftBox;
    public GameObject prefabFlyingBall;
    public GameObject prefabCheckpoint;
    public GameObject[] prefabsPlatform;
    public Transform[] checkpoints;
    /// <summary>
    /// SmoothDamp velocity for the camera, carried between frames.
    /// </summary>
    Vector3 vel;
    public Transform canvasTransform;
    public GameObject prefabPopupComplete;
    /// <summary>
    /// Damping time for the camera follow at the end of Update.
    /// </summary>
    public float smoothTime;
    public Slider sliderProgress, sliderCoins;
    float orthoSizeVel;
    int presetIndex;
    public Transform transformSky;
    public Material matSky;
    public Gradient skyGradient;
    public float skyGradientMultiplier = 0.0001f;
    public float skyHeightMultiplier = 2f;
    public GameObject textStartGame;
    public Image imgFade;
    public Text textScore;
    /// <summary>
    /// Alpha of the black overlay. It starts at 1 so the scene fades in. Update lowers it and
    /// FadeOut raises it again.
    /// </summary>
    float fade = 1f;
    bool gameOver, fell;
    public bool goBack, retry;
    public GameObject backButton;
    public CoinsBar coinsBar;
    /// <summary>
    /// World height after which FixedUpdate moves everything down by this amount.
    /// </summary>
    public float repositionDistance;
    public AudioClip clipJump, clipCoin, clipGift;

    /// <summary>
    /// True while a forced ad started by the exit path is playing. The next scene loads only after
    /// the ad finishes.
    /// </summary>
    bool showingAd;

    private void Awake()
    {
        showingAd = false;
        instance = this;
        imgFade.color = new Color(0, 0, 0, fade);
    }

    public void AddCoin()
    {
        coinsBar.AddCoins(1, animal.position);
    }

    /// <summary>
    /// Ignored once Back was requested, so only the first exit choice is kept. Update does the fade
    /// and the scene load.
    /// </summary>
    public void Restart()
    {
        if (goBack)
            return;
        retry = true;
    }

    /// <summary>
    /// Mirrors Restart: ignored once a retry was requested.
    /// </summary>
    public void Back()
    {
        if (retry)
            return;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        goBack = true;
    }

    public bool started = false;

    /// <summary>
    /// Raises the overlay alpha by one per second and returns true once it is opaque. Starting from
    /// 0 this takes about one second.
    /// </summary>
    bool FadeOut()
    {
        fade += Time.deltaTime;
        imgFade.color = new Color(0, 0, 0, fade);
        if (fade >= 1f)
            return true;
        return false;
    }

    /// <summary>
    /// Downward acceleration applied to the animal's fall after a game over.
    /// </summary>
    float gravity = -8f;
    public int animalX = 3;
    public int gridWidth = 7;
    public int gridHeight = 5;
    public float platformWidth = 3, platformSpacing = 6;
    public float jumpSpeed = 2;
    /// <summary>
    /// Column of the row that GenerateRow builds next and always fills. It moves one column per
    /// row, just as the animal moves one column per jump.
    /// </summary>
    int pathX = 3;
    float jumpDelay;
    float gameOverTime = 1f;

    /// <summary>
    /// Centres column 3 at x = 0, whatever gridWidth is. With platformWidth 3, column 0 maps to -9
    /// and column 6 to 9.
    /// </summary>
    float GridX(int x)
    {
        return (x - 3) * platformWidth;
    }

    /// <summary>
    /// Vertical speed of the post-game-over fall. It is seeded from the last jump frame and then
    /// accelerated by gravity.
    /// </summary>
    float fallVelocity;

    public bool checkpointReached;
    public int jumperLevel;
    /// <summary>
    /// Row counts indexed by jumperLevel. The last entry stands for the full height of the progress
    /// bar.
    /// </summary>
    public int[] levelDistances;

    public int coinsCollected;

    /// <summary>
    /// Builds the row at gridIndex in the ring buffer, using the row below to decide which columns
    /// are reachable. A column gets a platform only if a diagonal neighbour below has one. The very
    /// first row instead allows columns 2 and 4 next to the start column. It then moves pathX one
    /// step and advances both row counters.
    /// </summary>
    void GenerateRow()
    {
        // Folds gridIndex, which can go negative after a world shift, into 0..gridHeight-1. For
        // example, -3 with height 5 becomes 2.
        int y = gridIndex;
        if (y < 0)
            y += gridHeight;
        y = y % gridHeight;

        int prevY = y - 1;
        if (prevY < 0)
            prevY += gridHeight;

        // For the first 50 rows the two edge columns stay empty. After that the whole width is
        // used.
        int sideCount = gridTotalIndex >= (50) ? 0 : 1;
        for (int x = sideCount; x < gridWidth - sideCount; x++)
        {
            // try clean previous floors
            if (gridTotalIndex >= gridHeight && gridPlatforms[y][x] != null)
            {
                // From the second lap of the ring on, this slot still holds the platform from
                // gridHeight rows below, now off screen.
                Destroy(gridPlatforms[y][x].gameObject);
            }

            gridPlatforms[y][x] = null;

            // Past the checkpoint row, the loop stops after clearing only the first column. The
            // other slots of this ring row are left as they were.
            if (checkpointIndex > 0)
            {
                if (gridTotalIndex > checkpointIndex)
                {
                    break;
                }
            }

            //Where am I going?
            //Can I?
            if ((x < gridWidth - 1 && gridPlatforms[prevY][x + 1] != null) || (x > 0 && gridPlatforms[prevY][x - 1] != null) || (x == 2 || x == 4) && gridTotalIndex == 1)
            {
                // try to spawn in this position
                bool spawningCheckpoint = (checkpointIndex > 0) && (gridTotalIndex == checkpointIndex);
                // The checkpoint row uses prefab 0. The path column uses prefab 0, except that one
                // time in four it picks randomly from 0 to Length-2. Other columns pick from 1 to
                // Length-1 (Random.Range's int maximum is exclusive).
                int index = spawningCheckpoint ? 0 : x == pathX ? (Random.Range(0, 4) == 0 ? Random.Range(0, prefabsPlatform.Length - 1) : 0) : Random.Range(1, prefabsPlatform.Length);
                // Caps the prefab index at the number of unlocked platform types, so a new player
                // sees only prefab 0.
                index = Mathf.Min(introducedPlatforms, index);
                // On the checkpoint row only the path column is built, and it carries the gift.
                if (!spawningCheckpoint || x == pathX)
                {
                    // The path column always gets a platform. Any other reachable column gets one
                    // three times in four.
                    if (x == pathX || Random.Range(0, 4) != 0)
                    {
                        gridPlatforms[y][x] = Instantiate(prefabsPlatform[index], new Vector3(GridX(x), gridIndex * platformSpacing, 0), Quaternion.identity).transform;
                        JumperPlatformV2 jumperPlatform = gridPlatforms[y][x].GetComponent<JumperPlatformV2>();

                        //add gift
                        if (spawningCheckpoint && x == pathX)
                        {
                            jumperPlatform.gift = Instantiate(prefabGiftBox, new Vector3(GridX(x), gridIndex * platformSpacing + 0.5f, 0.01f), Quaternion.identity);
                        }
                        //add coin
                        else if (index != 3)
                        {
                            float chance = 0.25f;
                            // The coin chance falls with the level, by up to 70%. With 5 level
                            // distances at level 2: 0.25 × (1 - 0.4 × 0.7) = 0.18.
                            chance *= 1f - (jumperLevel / (float)levelDistances.Length) * 0.7f;
                            if (Random.value < chance)
                                jumperPlatform.coin = Instantiate(prefabCoin, new Vector3(GridX(x), gridIndex * platformSpacing + 0.5f, 0.01f), Quaternion.identity);
                        }
                    }
                }
            }
        }

        // which direction to follow
        if (pathX > sideCount && pathX < gridWidth - 1 - sideCount)
        {
            // The path does a random walk inside the allowed columns and bounces back when it
            // reaches the edge.
            pathX += Random.Range(0, 2) == 0 ? 1 : -1;
        }
        else if (pathX == sideCount)
        {
            pathX++;
        }
        else
        {
            pathX--;
        }

        // gridIndex is reduced by gridHeight on each world shift. gridTotalIndex never is, which
        // makes it the run's distance; the score is gridTotalIndex - 7.
        gridIndex++;
        gridTotalIndex++;

        // Unlocks are written to saved data only. The field keeps its value until the next Start
        // reads it, so a new type first appears in the following run. They unlock at scores 20, 45
        // and 70.
        if (introducedPlatforms == 0)
        {
            //EXTREME PLATFORM
            if (gridTotalIndex - 7 == 20)
            {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        else if (introducedPlatforms == 1)
        {
            //COLLAPSING PLATFORM
            if (gridTotalIndex - 7 == 45)
            {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        else if (introducedPlatforms == 2)
        {
            //TRAMPOLINE
            if (gridTotalIndex - 7 == 70)
            {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
    }

    /// <summary>
    /// Loads the saved coins, level and unlocks, places the two distance markers and the gift icon,
    /// and allocates the grid. It then seeds the first rows.
    /// </summary>
    void Start()
    {
        MusicController.instance.PlayJumperSoundtrack();
        GoogleAnalytics.TrackPageview("Jumper");

        checkpoints = new Transform[2];
        // The markers sit at the camera's left edge at heights 50 and 100 and stay hidden. Update
        // relabels them as the world shifts.
        checkpoints[0] = Instantiate(prefabCheckpoint, new Vector3(-gameCamera.orthographicSize * gameCamera.aspect, 50f, 5f), Quaternion.identity).transform;
        checkpoints[1] = Instantiate(prefabCheckpoint, new Vector3(-gameCamera.orthographicSize * gameCamera.aspect, 100f, 5f), Quaternion.identity).transform;
        checkpoints[0].gameObject.SetActive(false);
        checkpoints[1].gameObject.SetActive(false);
        checkpoints[0].GetChild(0).GetComponent<TextMesh>().text = "500m";
        checkpoints[1].GetChild(0).GetComponent<TextMesh>().text = "1000m";
        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();

        jumperLevel = SavedData.GetInt("MinigameLevel", 0);
        introducedPlatforms = SavedData.GetInt("JumperPlatforms", 0);

        // Levels from World.toyCount - 2 upward have no checkpoint. checkpointIndex then stays 0,
        // and the gift and progress UI are hidden.
        if (jumperLevel < World.toyCount - 2)
        {
            checkpointIndex = levelDistances[jumperLevel];
            // Places the gift icon in proportion along the bar. For example, a checkpoint at 30 of
            // 120 rows on a 400-unit bar puts it at 100.
            rectGiftBox.anchoredPosition = new Vector2(0f, (checkpointIndex / (float)levelDistances[levelDistances.Length - 1]) * rectProgress.sizeDelta.y);
        }
        else
        {
            uiProgress.SetActive(false);
            rectGiftBox.gameObject.SetActive(false);
        }

        //Only generates the platforms once
        gridPlatforms = new Transform[gridHeight][];
        for (int i = 0; i < gridHeight; i++)
        {
            gridPlatforms[i] = new Transform[gridWidth];
        }

        // Begins at row 1 and moves pathX off column 3 to 2 or 4. This matches the rule that
        // allows columns 2 and 4 on the first row.
        gridTotalIndex++;
        gridIndex++;
        pathX += Random.Range(0, 2) == 0 ? 1 : -1;
        // Generates gridHeight - 4 rows before play starts. Each jump then adds one more row.
        for (int i = 0; i < gridHeight - 4; i++)
        {
            GenerateRow();
        }

        isGameOverComplete = false;
        gameOverTimer = 0f;
    }

    /// <summary>
    /// Stretches the sky quad over the camera view. It colours the sky by absolute height, so the
    /// gradient keeps going across world shifts.
    /// </summary>
    void LateUpdate()
    {
        float height = 2f * gameCamera.orthographicSize;
        float width = height * gameCamera.aspect;
        transformSky.localScale = new Vector3(width, height, 1f);

        // Example: camera y 5, chunkIndex 2, repositionDistance 100, view height 10, height
        // multiplier 2, gradient multiplier 0.0001. The top samples (5 + 200 - 10) × 0.0001 =
        // 0.0195, and the bottom line samples 0.0215.
        matSky.SetColor("_TopColor", skyGradient.Evaluate((gameCamera.transform.position.y + (chunkIndex * repositionDistance) - height / 2f * skyHeightMultiplier) * skyGradientMultiplier));
        matSky.SetColor("_BottomColor", skyGradient.Evaluate((gameCamera.transform.position.y + (chunkIndex * repositionDistance) + height / 2f * skyHeightMultiplier) * skyGradientMultiplier));
    }

    /// <summary>
    /// Once the camera passes repositionDistance, moves the camera, the animal, the jump endpoints,
    /// every platform, every registered effect and both markers down by that distance.
    /// </summary>
    void FixedUpdate()
    {
        if (gameCamera.transform.position.y >= repositionDistance)
        {
            jumperY -= repositionDistance;

            gameCamera.transform.position += Vector3.down * repositionDistance;
            animal.position += Vector3.down * repositionDistance;
            jumpStart += Vector3.down * repositionDistance;
            jumpEnd += Vector3.down * repositionDistance;

            for (int i = 0; i < gridHeight; i++)
            {
                for (int j = 0; j < gridWidth; j++)
                {
                    if (gridPlatforms[i][j] != null)
                    {
                        gridPlatforms[i][j].position += Vector3.down * repositionDistance;
                    }
                }
            }

            // Landing targets are computed as animalY × platformSpacing. Subtracting gridHeight
            // rows therefore matches the world shift only when repositionDistance equals
            // gridHeight × platformSpacing.
            animalY -= gridHeight;
            gridIndex -= gridHeight;

            // Objects that JumperEffectV2 registers and unregisters in OnEnable and OnDisable.
            var count = transformsToReposition.Count;
            for (int i = 0; i < count; ++i)
            {
                transformsToReposition[i].position += Vector3.down * repositionDistance;
            }

            checkpoints[0].position += Vector3.down * repositionDistance;
            checkpoints[1].position += Vector3.down * repositionDistance;

            // Counts shifts so LateUpdate and the marker labels can rebuild the absolute height.
            chunkIndex += 1;
        }
    }

    public List<Transform> transformsToReposition = new List<Transform>();
    public int chunkIndex;

    public bool giftCollected;

    public GameObject currentPlatform;

    /// <summary>
    /// Runs once per run. With fall false (a gift) fell stays unset, and ShowGameOverUI then picks
    /// the win popup. Otherwise the falling animation and sound start, and Update drops the animal.
    /// </summary>
    public void GameOver(bool fall = true)
    {
        if (gameOver)
            return;

        Destroy(backButton);

        gameOver = true;

        if (fall)
        {
            fell = true;
            skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
            SoundController.instance.PlaySound(Sounds.JumperFallDown, 1f, false, 0f, 0f);
        }
    }

    /// <summary>
    /// Saves the gift, hides its progress icon and ends the run as a win.
    /// </summary>
    public void TakeGift()
    {
        AddGift();

        rectGiftBox.gameObject.SetActive(false);

        SoundController.instance.PlaySound(Sounds.BoxOpen);

        Instantiate(prefabFXGiftBox, animal.transform.position, Quaternion.identity);

        GameOver(false);
    }

    /// <summary>
    /// Changes nothing when no GiftList is saved. In that case giftCollected stays false and the
    /// level does not advance.
    /// </summary>
    void AddGift()
    {
        var giftList = SavedData.GetJSON("GiftList", null);
        if (giftList != null)
        {
            var data = JsonUtility.FromJson<GiftList>(giftList);

            // The new gift's index comes from ToyGiftIndex. That counter and MinigameLevel are
            // both raised, so the next run uses the next level distance.
            GiftData giftData = new GiftData(0f, 0f, (byte)GiftboxType.ItemLevel, 0, (byte)SavedData.GetInt("ToyGiftIndex", 0));
            data.list.Add(giftData);

            string jsonStr2 = JsonUtility.ToJson(data);
            SavedData.SetJSON("GiftList", jsonStr2);
            SavedData.SetInt("ToyGiftIndex", SavedData.GetInt("ToyGiftIndex", 0) + 1);
            SavedData.SetInt("MinigameLevel", SavedData.GetInt("MinigameLevel", 0) + 1);

            giftCollected = true;
        }
    }

    public int animalY;

    public float jumpHeight;

    /// <summary>
    /// Ring buffer of gridHeight rows by gridWidth columns. A row's slot is its row number modulo
    /// gridHeight.
    /// </summary>
    public Transform[][] gridPlatforms;
    public int gridIndex, gridTotalIndex;
    float jumpTime;
    public bool jumping;
    Vector3 jumpStart, jumpEnd;
    bool falling;

    /// <summary>
    /// Row number of the checkpoint. 0 means this level has none.
    /// </summary>
    int checkpointIndex;

    public SkeletonAnimation skelAnim;

    /// <summary>
    /// Number of extra platform prefab types unlocked; it caps the prefab index.
    /// </summary>
    int introducedPlatforms;

    /// <summary>
    /// Handles the progress UI, the distance markers and the exit path, then the jump, landing,
    /// fall and queued input. Last come the touch input, the score and the camera.
    /// </summary>
    void Update()
    {
        // Moves the progress marker toward the distance as a fraction of the last level distance,
        // at up to 100 units per second. It is capped at the top of the bar.
        rectAnimal.anchoredPosition = new Vector2(0f, Mathf.MoveTowards(rectAnimal.anchoredPosition.y, Mathf.Min(rectProgress.sizeDelta.y, ((gridTotalIndex - 7) / (float)levelDistances[levelDistances.Length - 1]) * rectProgress.sizeDelta.y), Time.deltaTime * 100f));

        for (int i = 0; i < 2; i++)
        {
            // A marker that a shift pushed below 0 jumps up two chunks. With repositionDistance 50
            // and metric 10, at chunkIndex 2 it reads 1500m.
            if (checkpoints[i].position.y < 0)
            {
                checkpoints[i].position += Vector3.up * repositionDistance * 2f;
                checkpoints[i].GetChild(0).GetComponent<TextMesh>().text = Mathf.RoundToInt((chunkIndex + 1) * repositionDistance * metric) + "m";
            }
        }

        // After an exit request, gameplay stops. Once the fade is opaque a forced ad is tried, and
        // the scene loads when none starts or when the ad's state reaches 0 or 2.
        if (goBack || retry)
        {
            //continue fade
            if (showingAd)
            {
                if (AdServices.state == 2 || AdServices.state == 0)
                {
                    showingAd = false;
                    // A retry reloads the jumper scene, and Back returns to the main game scene.
                    SceneManager.LoadScene((int)(retry ? Scenes.Jumper : Scenes.Game));
                    return;
                }
            }

            var fadeOut = FadeOut();
            if (fadeOut && !showingAd)
            {
                showingAd = AdServices.ShowAd("forced");
                if (!showingAd)
                    SceneManager.LoadScene((int)(retry ? Scenes.Jumper : Scenes.Game));
            }
            return;
        }

        if (!started && Input.GetMouseButtonDown(0))
        {
            started = true;
            textStartGame.SetActive(false);
        }

        if (jumping)
        {
            // Jump progress runs from 0 to 1 at jumpSpeed per second, so at 2 a jump lasts half a
            // second.
            jumpTime += Time.deltaTime * jumpSpeed;

            Vector3 prevAnimalPos = animal.position;
            animal.position = World.Parabola(jumpStart, jumpEnd, jumpHeight, jumpTime);

            // The first frame that moves down switches to the landing squat, only once per jump.
            if (!falling && (animal.position - prevAnimalPos).y < 0)
            {
                skelAnim.AnimationState.SetAnimation(0, "Squat", false);
                falling = true;
            }

            if (jumpTime >= 1)
            {
                jumping = false;
                jumpTime = 0f;
                animal.position = jumpEnd;
                // Wraps animalY into the ring the same way GenerateRow wraps gridIndex, because a
                // shift can make it negative.
                int height = animalY;
                if (height < 0)
                    height += gridHeight;
                height %= gridHeight;
                if (gridPlatforms[height][animalX] == null)
                {
                    GameOver();
                    // Starts the fall at the speed of the last jump frame, measured against the
                    // snapped landing point.
                    fallVelocity = ((animal.position - prevAnimalPos).y / Time.deltaTime);
                }
                else
                {
                    JumperPlatformV2 jumperPlatform = gridPlatforms[height][animalX].GetComponent<JumperPlatformV2>();

                    //gift
                    if (jumperPlatform.gift != null)
                    {
                        // Gifts are checked before coins and before the fake check, so a gift
                        // still ends the run as a win.
                        Destroy(jumperPlatform.gift);
                        TakeGift();
                        SoundController.instance.PlaySound(Sounds.AnimalYaaYY);
                        SoundController.instance.PlaySound(clipGift);
                    }

                    //coin
                    if (jumperPlatform.coin != null)
                    {
                        Destroy(jumperPlatform.coin);
                        AddCoin();
                        coinsCollected++;
                        SoundController.instance.PlaySound(Sounds.CoinPickUp);
                    }

                    //Fake platform
                    if (jumperPlatform.isFake)
                    {
                        // A fake platform disappears under the animal, and GameOver treats this as
                        // a fall.
                        Destroy(jumperPlatform.gameObject);
                        GameOver();
                        return;
                    }

                    currentPlatform = jumperPlatform.gameObject;
                    // Marks the platform occupied, which is what starts a collapsing platform's
                    // timer.
                    jumperPlatform.hasAnimal = true;

                    skelAnim.AnimationState.SetAnimation(0, "Idle", true);
                    falling = false;
                }
            }
        }
        else
        {
            // animal fell down
            if (gameOver)
            {
                if (fell)
                {
                    // Falls freely until y = -25, then stays there while the timer runs.
                    if (animal.position.y > -25)
                    {
                        fallVelocity += gravity * Time.deltaTime;
                        animal.position += Vector3.up * fallVelocity * Time.deltaTime;
                    }
                }

                gameOverTimer += Time.deltaTime;
                // The popup appears gameOverTime seconds after the end, and isGameOverComplete
                // keeps it to one. The early return also stops input and the camera.
                if (gameOverTimer > gameOverTime && !isGameOverComplete)
                    ShowGameOverUI();
                return;
            }

            // One tap made in mid-jump is kept in queuedInput, with later taps replacing it. It
            // runs on the first frame after landing.
            if (queuedInput != 0)
            {
                if (queuedInput > 0)
                    GoRight();
                else
                    GoLeft();
                queuedInput = 0;
            }
        }

        bool goLeft = false;
        bool goRight = false;
        if (!goBack)
        {
            // Only touches are read here. The mouse click above only hides the start text.
            var length = Input.touches.Length;
            for (int i = 0; i < length; i++)
            {
                var worldPos = gameCamera.ScreenToWorldPoint(Input.touches[i].position);

                // https://answers.unity.com/questions/1160764/how-to-use-ui-raycast-with-touch-raycast.html
                //raycast and check for tag
                PointerEventData pointerEventData = new PointerEventData(uiEventSystem);
                pointerEventData.position = Input.touches[i].position;
                List<RaycastResult> results = new List<RaycastResult>();
                uiRaycaster.Raycast(pointerEventData, results);

                if (results.Count > 0)
                {
                    // A touch over a tagged button keeps that button highlighted while held, but
                    // jumps only on the frame the touch began.
                    if (results[0].gameObject.CompareTag("Right"))
                    {
                        goRight = true;
                        if (Input.touches[i].phase != TouchPhase.Began)
                            continue;
                        GoRight();
                        continue;
                    }
                    else if (results[0].gameObject.CompareTag("Left"))
                    {
                        goLeft = true;
                        if (Input.touches[i].phase != TouchPhase.Began)
                            continue;
                        GoLeft();
                        continue;
                    }
                }

                // Any other touch jumps toward the side of the animal's column it lands on.
                if (worldPos.x > GridX(animalX))
                {
                    if (Input.touches[i].phase == TouchPhase.Began)
                        GoRight();
                }
                else
                {
                    if (Input.touches[i].phase == TouchPhase.Began)
                        GoLeft();
                }
            }
        }
        // Enlarges each button while a touch is on it.
        btnLeft.transform.localScale = Vector3.one * (goLeft ? 1.25f : 1f);
        btnRight.transform.localScale = Vector3.one * (goRight ? 1.25f : 1f);

        textScore.text = (gridTotalIndex - 7).ToString();

        // Fades the overlay in at two units of alpha per second.
        if (fade > 0f)
            fade -= Time.deltaTime * 2f;

        imgFade.color = new Color(0, 0, 0, fade);

        // The camera target only ever rises, so the camera does not follow the animal down when it
        // falls. FixedUpdate lowers the target together with the world.
        float targetJumperY = animal.position.y + jumperCamOffset;
        if (targetJumperY > jumperY) jumperY = targetJumperY;
        Vector3 targetCamPos = animal.position;
        targetCamPos.x = 0;
        targetCamPos.z = -6f;
        targetCamPos.y = jumperY;
        gameCamera.transform.position = Vector3.SmoothDamp(gameCamera.transform.position, targetCamPos, ref vel, smoothTime);
    }

    /// <summary>
    /// Saves the score as the new best when it beats the stored one, then packs score, best and
    /// coins for the popup.
    /// </summary>
    RewardData CreateRewardData()
    {
        var result = new RewardData();

        int gameScore = gridTotalIndex - 7;
        int highscore = SavedData.GetInt("JumperHighscoreV2", 0);
        int coins = coinsCollected;

        if (gameScore > highscore)
        {
            SavedData.SetInt("JumperHighscoreV2", gameScore);
            highscore = gameScore;
        }

        result.score = gameScore;
        result.highscore = highscore;
        result.coinsCollected = coins;

        return result;
    }

    /// <summary>
    /// Called once from Update. A fall shows the lose popup and a gift shows the win popup.
    /// </summary>
    void ShowGameOverUI()
    {
        if (fell)
        {
            losePopUp.gameObject.SetActive(true);
            losePopUp.InitPopupData(CreateRewardData());
        }
        else
        {
            winPopUp.gameObject.SetActive(true);
            winPopUp.InitPopupData(CreateRewardData());
        }

        isGameOverComplete = true;
    }

    /// <summary>
    /// Pending direction: +1 right, -1 left, 0 none.
    /// </summary>
    int queuedInput;

    private float gameOverTimer;
    private bool isGameOverComplete;

    /// <summary>
    /// Jumps up one row and right one column, unless already in the last column. During a jump it
    /// only queues the move.
    /// </summary>
    void GoRight()
    {
        if (jumping)
        {
            queuedInput = 1;
            return;
        }

        if (animalX < gridWidth - 1)
        {
            animalY += 1;
            animalX += 1;

            jumping = true;
            jumpStart = animal.position;
            jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0f);

            skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
            // Each jump builds one new row ahead of the animal.
            GenerateRow();

            SoundController.instance.PlaySound(clipJump, false, 0);
        }
    }

    /// <summary>
    /// Same as GoRight but one column left, blocked at column 0.
    /// </summary>
    void GoLeft()
    {
        if (jumping)
        {
            queuedInput = -1;
            return;
        }

        if (animalX > 0)
        {
            animalY += 1;
            animalX -= 1;

            jumping = true;
            jumpStart = animal.position;
            jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0f);
            jumpDelay = 0.3f;

            skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
            GenerateRow();

            SoundController.instance.PlaySound(clipJump, false, 0);
        }
    }
}

/// <summary>
/// Registers the object with the controller's list while it is enabled, so world shifts move it. It
/// relies on JumperControllerV2.instance being set already.
/// </summary>
public class JumperEffectV2 : MonoBehaviour
{
    private void OnEnable()
    {
        JumperControllerV2.instance.transformsToReposition.Add(transform);
    }

    private void OnDisable()
    {
        JumperControllerV2.instance.transformsToReposition.Remove(transform);
    }
}
