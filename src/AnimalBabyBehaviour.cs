/*
 * Drives one baby animal through egg, newborn and adult stages, persisting its progress in
 * SavedData under keys suffixed with the animal's id. Start restores the counters, state and
 * status, then Init activates the skeleton for the current life type. Advancing a stage means
 * setting animalData.lifeType and calling Init again. In the egg stage a Timer gates hatching,
 * after which taps crack the shell until tapToHatchCount is reached. In the newborn stage Update
 * cycles eating, sleeping and hunger until enough feeds allow growth, and reaching adult spawns an
 * AnimalBehaviour and destroys this object.
 */
using System;
using UnityEngine;
using Spine.Unity;
using CalneNor;

public class AnimalBabyBehaviour : MonoBehaviour
{
    /// <summary>
    /// Persisted under "babyStatus"+id; ChangeStatus sets it, saves it and plays the matching
    /// animation.
    /// </summary>
    public AnimalBabyStatus status;
    /// <summary>
    /// Phase within the current life type; CanGrow is what lets taps crack the egg or turn a
    /// newborn into an adult.
    /// </summary>
    private AnimalBabyState state;
    /// <summary>
    /// Sub-phase of the newborn feeding cycle, advanced by Update when eatStateTimer runs out; None
    /// stops the countdown.
    /// </summary>
    private AnimalBabyEatState eatState;
    public AnimalData animalData;
    private AnimalLifeTypes type;
    public AudioSource source;

    /// <summary>
    /// Seconds left in the current eatState: 6 for eating, 2 for the eating end, and a random value
    /// in [minSleepTime, maxSleepTime] for sleep.
    /// </summary>
    private float eatStateTimer;
    public Timer timer;

    float hatchTimer;
    private float eggHintTimer;

    [Header("Egg")]
    public int tapToHatchCount;
    private int tapToHatchCounter;
    /// <summary>
    /// Seconds before another tap can count; set to 0.5 by OnTouch and decremented in Update.
    /// </summary>
    private float tapToHatchCooldown;
    /// <summary>
    /// Feeds needed before the end of a sleep lets the newborn grow instead of turning hungry
    /// again.
    /// </summary>
    public int feedToGrowCount;
    private int feedToGrowCounter;

    public SkeletonAnimation eggSpine;
    public AnimationReferenceAsset eggIdle;
    public AnimationReferenceAsset eggHatch;
    private SpineAni eggIdleAni;
    private SpineAni eggHatchAni;

    [Header("Newborn")]
    public SkeletonAnimation newbornSpine;
    public AnimationReferenceAsset newbornAwake;
    public AnimationReferenceAsset newbornEat;
    public AnimationReferenceAsset newbornSleep;
    public AnimationReferenceAsset newbornEatEnd;
    public AnimationReferenceAsset newbornSleepEnd;
    private SpineAni newbornAwakeAni;
    private SpineAni newbornEatAni;
    private SpineAni newbornSleepAni;
    private SpineAni newbornEatEndAni;
    private SpineAni newbornSleepEndAni;

    /// <summary>
    /// The skeleton that Init makes visible for the current life type; skin and pose changes are
    /// applied to it.
    /// </summary>
    private SkeletonAnimation currentSpineObj;

    private SpineAnimationsController eggAnimator;
    private SpineAnimationsController newbornAnimator;

    public float minEatTime;
    public float maxEatTime;
    public float minSleepTime;
    public float maxSleepTime;

    /// <summary>
    /// Undoes the registration done in Awake, including when the adult path of Init destroys this
    /// object.
    /// </summary>
    private void OnDestroy()
    {
        World.instance.babyAnimals.Remove(this);
    }

    /// <summary>
    /// Overwritten in Init with the animal type's name, so each type is drawn with the skin of that
    /// name.
    /// </summary>
    [SpineSkin("", "skeletonDataAsset", true, false)]
    private string skinName = "default";

    void Awake()
    {
        World.instance.babyAnimals.Add(this);
        // Starts invisible; Update grows the scale from 0 to 1 at 4 units per second, so the baby
        // pops in over a quarter second.
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Order matters: the animators and their animation refs must exist, and the saved counters,
    /// state and status must be loaded, before Init plays animations and reads tapToHatchCounter.
    /// </summary>
    void Start ()
    {
        World.instance.newborns.Add(this);

        status = AnimalBabyStatus.Idle;

        eggAnimator = new SpineAnimationsController(eggSpine);
        eggSpine.Initialize(false);
        InitEggAnimations();

        newbornAnimator = new SpineAnimationsController(newbornSpine);
        newbornSpine.Initialize(false);
        InitNewbornAnimations();

        Vector3 pos = transform.position;
        // Snaps the height to the world's ground value for this depth.
        pos.y = World.instance.GetYFromZ(pos.z);
        transform.position = pos;
        
         // A baby spawned without data falls back to a cat egg whose id is read from "catNumber".
         if (animalData == null)
        {
            AnimalData newAnimalData = new AnimalData();
            newAnimalData.Init(AnimalTypes.cat, AnimalLifeTypes.Egg);
            newAnimalData.id = SavedData.GetInt("catNumber", 0);
            SetAnimalData(newAnimalData);
        }

        tapToHatchCounter = SavedData.GetInt("tapToHatchCounter" + animalData.id, 0);
        feedToGrowCounter = SavedData.GetInt("feedToGrowCounter" + animalData.id, 0);

        // A baby with no saved state starts as AwakeStarving and Idle.
        int state_default = (int)AnimalBabyState.AwakeStarving;
        state = (AnimalBabyState)SavedData.GetInt("babyState"+animalData.id, state_default);

        int status_default = (int)AnimalBabyStatus.Idle;
        status = (AnimalBabyStatus)SavedData.GetInt("babyStatus" + animalData.id, status_default);
        Init(animalData);
    }

    public void PlaySound(Sounds sound)
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to
        // clips.Length - 1.
        AudioClip[] clips = SoundController.instance.sounds[(int)sound].clips;
        source.PlayOneShot(clips[UnityEngine.Random.Range(0,clips.Length)]);
    }

    private void InitEggAnimations()
    {
        eggIdleAni = eggAnimator.AddRef(eggIdle);
        eggHatchAni = eggAnimator.AddRef(eggHatch);
    }

    private void InitNewbornAnimations()
    {
        newbornAwakeAni = eggAnimator.AddRef(newbornAwake);
        newbornEatAni = eggAnimator.AddRef(newbornEat);
        newbornSleepAni = eggAnimator.AddRef(newbornSleep);
        newbornEatEndAni = eggAnimator.AddRef(newbornEatEnd);
        newbornSleepEndAni = eggAnimator.AddRef(newbornSleepEnd);
    }

    public void SetAnimalData(AnimalData _animalData)
    {
        animalData = _animalData;
    }

    /// <summary>
    /// Shared by Start and every stage change: both skeletons are hidden, then the branch for the
    /// new life type picks which one to show.
    /// </summary>
    public void Init(AnimalData _animalData)
    {
        type = _animalData.lifeType;
        eggSpine.gameObject.SetActive(false);
        newbornSpine.gameObject.SetActive(false);

        //create fx only on first init (when new baby is in the world - No one has seen it yet)
        if (SavedData.GetInt(animalData.type.ToString(), (int)AnimalLifeTypes.Nested) == (int)AnimalLifeTypes.Nested)
        {
            Instantiate(prefabFXEgg, transform.position, Quaternion.identity);
        }

        //save animal state
        SavedData.SetInt(animalData.type.ToString(), (int)type);
        // The position is stored under the type name, next to the life type saved just above.
        World.instance.SavePosition(animalData.type.ToString(), transform.position);

        if(tapHint != null)
        {
            tapHint.Disable();
        }

        switch (type)
        {
            case AnimalLifeTypes.Egg:
                currentSpineObj = eggSpine;
                eggAnimator.PlayAni(eggIdleAni, true);
                string texture = "";
                // The crack attachment follows the saved tap count, e.g. a counter of 2 shows
                // "crack2"; a counter of 0 keeps the egg uncracked.
                if (tapToHatchCounter > 0 && tapToHatchCounter <= tapToHatchCount)
                {
                    texture = "crack" + tapToHatchCounter;
                    currentSpineObj.Skeleton.SetAttachment("crack", texture);
                }
                break;

            case AnimalLifeTypes.Newborn:
                // ChangeType at the end of Init saves "babyType", so the saved type differs from
                // Newborn only the first time Init reaches this branch after hatching; that path
                // shows affection, while a reload resumes the saved status and state.
                if(SavedData.GetString("babyType"+animalData.id, AnimalLifeTypes.Egg.ToString()) != AnimalLifeTypes.Newborn.ToString())
                {
                    ChangeState(AnimalBabyState.ShowAffection);
                    mindBubble.Show((int)MindBubbleType.GotAffection, 1.5f, false);
                    PlayStarEffect();
                    ChangeStatus(AnimalBabyStatus.Idle);
                }
                else
                {
                    // Passing the already-loaded status makes ChangeStatus treat it as a replay,
                    // so an interrupted feed is not counted twice.
                    ChangeStatus(status);
                    ChangeState(state);
                }
               
                World.instance.newbornsHatched.Add(this);
                tapHint.Disable();
                currentSpineObj = newbornSpine;
                break;

            case AnimalLifeTypes.Adult:
                // When no adult exists yet, two item-level gifts are created, with ToyGiftIndex
                // set to 1 and then 2 before each CreateGift call.
                if (World.instance.animals.Count == 0)
                {
                    SavedData.SetInt("ToyGiftIndex", 1);
                    World.instance.CreateGift(GiftboxType.ItemLevel, true, transform.position);
                    SavedData.SetInt("ToyGiftIndex", 2);
                    World.instance.CreateGift(GiftboxType.ItemLevel, true, transform.position);
                }

                CalneNor.GoogleAnalytics.TrackEvent("Pet Collected", animalData.id.ToString(),null,int.MinValue);
                SavedData.SetInt("GamesUnlocked", 1);
                World.instance.uiGames.SetActive(true);
                // The adult is spawned at this position under gameParent and is initialised with
                // the same AnimalData, now marked Adult.
                AnimalBehaviour animal = Instantiate(World.instance.prefabAnimal, transform.position, Quaternion.identity, World.instance.gameParent).GetComponent<AnimalBehaviour>();
                animalData.lifeType = AnimalLifeTypes.Adult;
                animal.Init(animalData);
                animal.InitStart();
                SoundController.instance.PlaySound(Sounds.AnimalBirthday);
                World.AddNewAnimal(animal.GetComponent<AnimalBehaviour>());

                // The baby leaves the newborn lists before its object is destroyed.
                World.instance.newborns.Remove(this);
                World.instance.newbornsHatched.Remove(this);
                World.instance.ActivateMilkBottleUI();

                Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);

                Destroy(gameObject);
                break;
        }
        currentSpineObj.gameObject.SetActive(true);
        // The skin is set after the switch so it applies to whichever skeleton the branch
        // selected.
        skinName = animalData.type.ToString();
        currentSpineObj.Skeleton.SetSkin(skinName);
        currentSpineObj.Skeleton.SetSlotsToSetupPose();
        currentSpineObj.AnimationState.Apply(currentSpineObj.Skeleton);

        ChangeType(type);
    }

    /// <summary>
    /// Saves the new status first, then starts the animation and effects that belong to it.
    /// </summary>
    public void ChangeStatus(AnimalBabyStatus _status)
    {
        // A reload replays the saved status, which must not count its feed again.
        bool replay = status == _status;
        status = _status;
        SavedData.SetInt("babyStatus" + animalData.id, (int)status);
        switch (status)
        {
            case AnimalBabyStatus.Idle:
                switch (type)
                {
                    case AnimalLifeTypes.Egg:
                        eggAnimator.PlayAni(eggIdleAni, true);
                        break;

                    case AnimalLifeTypes.Newborn:
                        newbornAnimator.PlayAni(newbornAwakeAni, true);
                        
                        break;
                }
                break;

            case AnimalBabyStatus.Eat:
                mindBubble.Show((int)MindBubbleType.Eating);
                SoundController.instance.PlaySound(Sounds.BabyEating);
                if (!replay)
                    feedToGrowCounter++;
                SavedData.SetInt("feedToGrowCounter"+animalData.id, feedToGrowCounter);
                newbornAnimator.PlayAni(newbornEatAni, true);
                eatState = AnimalBabyEatState.Eating;
                // Eating runs for 6 seconds before Update moves on to the eating-end animation.
                eatStateTimer = 6;
                break;

            case AnimalBabyStatus.Sleep:
                newbornAnimator.PlayAni(newbornSleepAni, true);
                // The wake-up animation is queued after a random delay, and eatStateTimer gets its
                // own random sleep length in the same range.
                newbornAnimator.AddToPlaySequence(newbornSleepEndAni , false, UnityEngine.Random.Range(minSleepTime, maxSleepTime));
                eatState = AnimalBabyEatState.Sleep;
                eatStateTimer = UnityEngine.Random.Range(minSleepTime, maxSleepTime);
                break;

            case AnimalBabyStatus.Hungry:
                mindBubble.Show((int)MindBubbleType.Hungry);
                newbornAnimator.PlayAni(newbornAwakeAni, true);
                World.instance.ActivateMilkBottleUI();
                
                break;
        }
    }

    /// <summary>
    /// For an egg, either starts the hatch timer or resumes the saved one; for a newborn, hides the
    /// timer.
    /// </summary>
    private void ChangeType(AnimalLifeTypes _type)
    {
        SavedData.SetString("babyType"+animalData.id, type.ToString());
        switch (_type)
        {
            case AnimalLifeTypes.Egg:
                // The EggHatching flag is 0 until the timer has been started for this id; the
                // first start runs for World.instance.timersEggHatch[id] seconds and stores the
                // target time as a string.
                if (SavedData.GetInt("EggHatching"+animalData.id, 0) == 0)
                {
                    timer.SetTime(TimeSpan.FromSeconds(World.instance.timersEggHatch[animalData.id]), false, "EggStart"+animalData.id);
                    SavedData.SetString("Egg"+animalData.id, timer.targetTime.ToString());
                    SavedData.SetInt("EggHatching"+animalData.id, 1);
                }
                else
                {
                    // On resume, the stored target time is parsed and the saved skip minutes are
                    // reapplied before the timer restarts.
                    string time = SavedData.GetString("Egg"+animalData.id, null);
                    int skipMinutes = SavedData.GetInt("EggSkipMinutes"+animalData.id, 0);
                    DateTime date = DateTime.Parse(time);
                    timer.Show();
                    timer.SetSkipMinutes(skipMinutes);
                    timer.SetTime(date, true, "EggStart"+animalData.id);
                }
                break;

            case AnimalLifeTypes.Newborn:
                timer.Hide();
                World.instance.ActivateMilkBottleUI();
                break;
        }
    }

    /// <summary>
    /// Saves the state; the only visible effect is the GrowUp bubble when a newborn reaches
    /// CanGrow.
    /// </summary>
    private void ChangeState(AnimalBabyState _state)
    {
        state = _state;
        SavedData.SetInt("babyState"+animalData.id, (int)state);
        switch (type)
        {
            case AnimalLifeTypes.Newborn:
                switch (state)
                {
                    case AnimalBabyState.CanGrow:
                        mindBubble.Show((int)MindBubbleType.GrowUp);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// An egg tapped before its timer ends opens the speed-up popup. Once it is in CanGrow, every
    /// tap plays the crack effects, but a tap counts only after the cooldown has elapsed.
    /// </summary>
    public void OnTouch(DorvaraTouch _touch)
    {
        switch (type)
        {
            case AnimalLifeTypes.Egg:
                if (!timer.IsDone())
                {
                    if (state != AnimalBabyState.CanGrow)
                    {
                        World.instance.OpenWatchAdToSpeedUpPopUp(this);
                    }
                }
                if (state == AnimalBabyState.CanGrow)
                {
                    SoundController.instance.PlaySound(Sounds.EggCrack);
                    Instantiate(prefabFXEgg, transform.position, Quaternion.identity);
                    // For example, two taps 0.2 s apart: the first counts and sets a 0.5 s
                    // cooldown, and the second only plays the sound and effect.
                    if (tapToHatchCooldown <= 0)
                    {
                        tapToHatchCooldown = 0.5f;
                        tapToHatchCounter++;
                        SavedData.SetInt("tapToHatchCounter"+animalData.id, tapToHatchCounter);
                        tapHint.ResetWaitTimer();
                    }
                }
                break;

            case AnimalLifeTypes.Newborn:
                // A newborn in CanGrow becomes an adult when tapped; the first time this happens,
                // the FirstGiftCoins flag also grants a one-time coin gift.
                if (state == AnimalBabyState.CanGrow)
                {
                    animalData.lifeType = AnimalLifeTypes.Adult;
                    Init(animalData);

                    if (SavedData.GetInt("FirstGiftCoins", 0) == 0)
                    {
                        World.instance.CreateGift(GiftboxType.Coins, true, transform.position);
                        SavedData.SetInt("FirstGiftCoins", 1);
                    }
                }
                break;
        }
    }

    public float affectionTime = 3;

    private void PlayStarEffect()
    {
        FXStarExplosion.Play();
    }

    public ParticleSystem FXStarExplosion;
    public GameObject prefabFXEgg;

    float affectionTimer;
    /// <summary>
    /// Setting eatState to None stops the feeding countdown, so the newborn waits in CanGrow for a
    /// tap.
    /// </summary>
    private void NewbornCanGrow()
    {
        ChangeState(AnimalBabyState.CanGrow);
        ChangeStatus(AnimalBabyStatus.Idle);

        eatState = AnimalBabyEatState.None;
    }

    public MindBubble mindBubble;
    public Hint tapHint;
    private float scale;

    void Update ()
    {
        // Continues the pop-in begun in Awake, clamping at 1 so the scale never overshoots.
        if (scale < 1)
        {
            scale += Time.deltaTime * 4;
            if (scale >= 1)
            {
                scale = 1;
            }
            transform.localScale = Vector3.one * scale;
        }
        if (tapToHatchCooldown > 0)
        {
            tapToHatchCooldown -= Time.deltaTime;
        }
        switch (type)
        {
            case AnimalLifeTypes.Egg:
                // Runs when the hatch timer finishes while its object is active. The egg then
                // becomes tappable and the tap hint is shown.
                if (timer.IsDone() && timer.gameObject.activeSelf)
                {
                    timer.Hide();
                    ChangeState(AnimalBabyState.CanGrow);
                    eggAnimator.PlayAni(eggHatchAni, true);
                   
                    tapHint.Init(HintType.HintTap, 0, 0);
                    tapHint.Enable();

                    ChangeState(AnimalBabyState.CanGrow);
                }

                if (mindBubble.IsShowing())
                {
                    // Keeps the bubble above the egg by placing it at the mesh's current height.
                    float boundsY = eggSpine.GetComponent<MeshRenderer>().bounds.size.y;
                    mindBubble.transform.localPosition = new Vector3(0, boundsY, -3);
                }

                switch (state)
                {
                    case AnimalBabyState.CanGrow:
                        if (eggHintTimer < 5)
                        {
                            eggHintTimer += Time.deltaTime;
                        }
                        string texture = "";
                        if (tapToHatchCounter > 0 && tapToHatchCounter <= tapToHatchCount)
                        {
                            texture = "crack" + tapToHatchCounter;
                            currentSpineObj.Skeleton.SetAttachment("crack", texture);
                        }
                        // Once the counted taps reach tapToHatchCount, the egg becomes a newborn
                        // through Init, and a leftover GrowUp bubble is hidden.
                        if (tapToHatchCounter >= tapToHatchCount)
                        {
                            SoundController.instance.PlaySound(Sounds.EggHatch);
                            animalData.lifeType = AnimalLifeTypes.Newborn;
                            Init(animalData);

                            if(mindBubble.IsShowing() && mindBubble.bubleType == MindBubbleType.GrowUp)
                            {
                                mindBubble.Hide();
                            }
                        }
                        break;
                }
                break;

            case AnimalLifeTypes.Newborn:
                switch (state)
                {
                    case AnimalBabyState.CanInteract:

                        if (mindBubble.IsShowing())
                        {
                            // Keeps the bubble above the newborn at the mesh's current height.
                            float boundsY = newbornSpine.GetComponent<MeshRenderer>().bounds.size.y;
                            mindBubble.transform.localPosition = new Vector3(0, boundsY, -3);
                        }

                        if (eatState != AnimalBabyEatState.None)
                        {
                            eatStateTimer -= Time.deltaTime;
                        }
                        // The cycle runs Eating (6 s), then EatingEnd (2 s), then Sleep. In
                        // tutorial mode the newborn can grow right after eating. Otherwise, when
                        // sleep ends it grows if feedToGrowCounter >= feedToGrowCount; with a
                        // count of 3, that happens after the third feed's sleep.
                        if (eatStateTimer <= 0)
                        {
                            switch (eatState)
                            {
                                case AnimalBabyEatState.Eating:
                                    newbornAnimator.PlayAni(newbornEatEndAni, false);
                                    eatState = AnimalBabyEatState.EatingEnd;
                                    eatStateTimer = 2;
                                    break;

                                case AnimalBabyEatState.EatingEnd:
                                    if (World.tutorialMode)
                                    {
                                        NewbornCanGrow();
                                    }
                                    else
                                    {
                                        ChangeStatus(AnimalBabyStatus.Sleep);
                                    }
                                    break;

                                case AnimalBabyEatState.Sleep:
                                    if (feedToGrowCounter >= feedToGrowCount)
                                    {
                                        NewbornCanGrow();
                                    }
                                    else
                                    {
                                        // The countdown stops until the next feed calls
                                        // ChangeStatus(Eat), which sets Eating again.
                                        eatState = AnimalBabyEatState.None;
                                        ChangeStatus(AnimalBabyStatus.Hungry);
                                    }
                                    break;
                            }
                        }
                        break;

                    case AnimalBabyState.ShowAffection:
                        // After affectionTime seconds (3 by default), the newborn becomes
                        // interactive and asks for milk.
                        affectionTimer += Time.deltaTime;
                        if (affectionTimer > affectionTime)
                        {
                            ChangeState(AnimalBabyState.CanInteract);
                            ChangeStatus(AnimalBabyStatus.Hungry);
                            World.instance.ActivateMilkBottleUI();
                        }
                        break;
                }
                break;
        }
    }
}
