/*
 * Drives simple per-frame animations, each through a small state machine. A Delay state adds
 * Time.deltaTime until it reaches a threshold and then switches to a lerp state. The lerp state
 * advances a timer by deltaTime times a speed and folds it into 0..1 with Mathf.PingPong. On
 * Start, AnimatedImage starts each listed object's LerpScale and LerpColor with independent random
 * delays. LerpColor tints an Image and/or SpriteRenderer, LerpPosition swings an object toward
 * random points inside a bounds rect, and LerpScale pulses localScale. A lerp counts completed
 * round trips and stops after lerpCount of them, where a lerpCount of 0 keeps it running.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedImage : MonoBehaviour
{
    public RectTransform[] objList;
    /// <summary>
    /// Start draws each delay from minDelay to maxDelay, so every object starts within the first
    /// second.
    /// </summary>
    float maxDelay = 1f;
    public RectTransform bounds;
    float minDelay = 0;
    // Use this for initialization
    void Start()
    {
        // Every item in objList must carry both a LerpScale and a LerpColor, because
        // GetComponent's result is used without a check.
        foreach (RectTransform item in objList)
        {
            // Scale and colour each get their own random draw, so an object's pulse and tint start
            // at different times. This overload zeroes the scale until its delay ends.
            item.GetComponent<LerpScale>().StartLerp(Random.Range(minDelay, maxDelay));
            item.GetComponent<LerpColor>().StartLerp(Random.Range(minDelay, maxDelay));
        }
    }
}

/// <summary>
/// Fades the assigned renderers from startColor to endColor and back, once per round trip.
/// </summary>
public class LerpColor : MonoBehaviour
{
    [HeaderAttribute("Assign Image Or SpriteRenderer, depending on object type.")]
    public Image image;
    public SpriteRenderer sprite;

    public Color startColor = Color.white;
    public Color endColor = Color.red;

    /// <summary>
    /// Number of round trips before EndLerp restores startColor; 0 means the fade never ends.
    /// </summary>
    public int lerpCount = 1;
    /// <summary>
    /// Timer units per second; one round trip covers 2 units, so a speed of 5 gives a 0.4 s cycle.
    /// </summary>
    public float lerpSpeed = 5f;
    /// <summary>
    /// Restart value for the timer; Mathf.PingPong maps -0.01 to 0.01, so a restart shows almost
    /// exactly startColor.
    /// </summary>
    private float defaultTimer = -0.01f;
    private float lerpTimer;
    private float lerpDuration = 1f;
    private int lerpCounter = 0;
    private int lerpMultiplier = 1;
    private const int pingPong = 2;

    private Color lerpedColor = Color.white;

    private LerpState lerpState;

    private float delayTime;
    private float delayTimer;

    /// <summary>
    /// Sets state, speed and count but leaves lerpTimer and lerpCounter as they are, so a fade
    /// already running continues from its current point.
    /// </summary>
    public void StartCustomLerp(LerpState _lerpState = LerpState.Lerp, float _lerpSpeed = 5f, int _lerpCount = 2)
    {
        lerpState = _lerpState;
        lerpSpeed = _lerpSpeed;
        lerpCount = _lerpCount;
    }

    public void StartLerp()
    {
        lerpTimer = defaultTimer;
        lerpState = LerpState.Lerp;
    }
    /// <summary>
    /// Enters Delay; once _delay seconds have passed, Update calls the parameterless StartLerp,
    /// which resets the timer again.
    /// </summary>
    public void StartLerp(float _delay)
    {
        delayTime = _delay;
        delayTimer = 0;
        lerpTimer = defaultTimer;
        lerpState = LerpState.Delay;
    }

    /// <summary>
    /// Snaps back to startColor and zeroes the counter, so the next start counts its round trips
    /// from zero.
    /// </summary>
    public void EndLerp()
    {
        lerpState = LerpState.Neutral;
        lerpedColor = startColor;
        ApplyColor(startColor);
        lerpCounter = 0;
        lerpTimer = defaultTimer;
    }

    /// <summary>
    /// Writes to whichever of image and sprite is assigned: both if both are set, neither if
    /// neither is.
    /// </summary>
    void ApplyColor(Color _color)
    {
        if (image != null)
        {
            image.color = _color;
        }
        if (sprite != null)
        {
            sprite.color = _color;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (lerpState)
        {
            case LerpState.Neutral:
                break;
            case LerpState.Lerp:
                lerpTimer += Time.deltaTime * (lerpSpeed);

                // Passing 2 means PingPong has gone 0→1→0 once. At that point the timer wraps and
                // one round trip is counted.
                if (lerpTimer > lerpDuration * 2)
                {
                    lerpTimer = defaultTimer;
                    lerpCounter++;
                }

                // The check runs after the increment, so a lerpCount of 1 ends right after the
                // first full round trip.
                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    EndLerp();
                    break;
                }

                // For example, a timer of 1.3 folds to 0.7, which is 70% of the way from
                // startColor to endColor.
                float value = Mathf.PingPong(lerpTimer, 1);

                lerpedColor = Color.Lerp(startColor, endColor, value);

                ApplyColor(lerpedColor);
                break;
            case LerpState.Delay:
                // The delay counts plain seconds and is not scaled by lerpSpeed.
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {
                    StartLerp();
                }
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Swings obj between its position at Start and a random point inside bounds, picking a new point
/// after each round trip.
/// </summary>
public class LerpPosition : MonoBehaviour
{
    private Vector3 startPos;
    public Vector3 endPos;
    public RectTransform bounds;
    public RectTransform obj;

    public int lerpCount = 1;
    public float lerpSpeed = 5f;
    private float defaultTimer = -0.01f;
    private float lerpTimer;
    private float lerpDuration = 1f;
    private int lerpCounter = 0;
    private const int pingPong = 2;

    /// <summary>
    /// Public, so a starting state can also be set in the inspector.
    /// </summary>
    public LerpPositionState lerpState;
    private LerpPositionState nextLerpState;

    private float delayTime;
    private float delayTimer;
    // Use this for initialization
    void Start()
    {
        startPos = obj.localPosition;
    }

    /// <summary>
    /// After _delay seconds, StartDelayedLerp dispatches on _nextLerpState. Only Random starts
    /// motion; for any other value the component stays in Delay.
    /// </summary>
    public void StartWithDelay(float _delay, LerpPositionState _nextLerpState)
    {
        delayTime = _delay;
        delayTimer = 0;
        lerpState = LerpPositionState.Delay;
        nextLerpState = _nextLerpState;
    }

    public void StartRandomLerp()
    {
        // Picks a point within half of bounds' sizeDelta on each side of zero; a sizeDelta of
        // (400,200) gives x in [-200,200] and y in [-100,100], with z always 0.
        endPos = new Vector3(Random.Range(-bounds.sizeDelta.x / 2, bounds.sizeDelta.x / 2), Random.Range(-bounds.sizeDelta.y / 2, bounds.sizeDelta.y / 2), 0);
        // lerpTimer and lerpCounter are not reset here.
        lerpState = LerpPositionState.Random;
    }

    void StartDelayedLerp()
    {
        switch (nextLerpState)
        {
            case LerpPositionState.Random:
                StartRandomLerp();
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (lerpState)
        {
            case LerpPositionState.Random:
                lerpTimer += Time.deltaTime * (lerpSpeed);

                // A new target is picked at the wrap, when PingPong is near 0 and obj sits near
                // startPos, so the target change doesn't show as a jump.
                if (lerpTimer > lerpDuration * 2)
                {
                    lerpTimer = defaultTimer;
                    lerpCounter++;
                    endPos = new Vector3(Random.Range(-bounds.sizeDelta.x / 2, bounds.sizeDelta.x / 2), Random.Range(-bounds.sizeDelta.y / 2, bounds.sizeDelta.y / 2), 0);
                }

                // Once the count is reached, obj stays where the last frame left it; lerpCounter
                // is not reset in this class.
                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    break;
                }

                float value = Mathf.PingPong(lerpTimer, 1);
                // Moves localPosition, so startPos and endPos are both read in the parent's space.
                obj.localPosition = Vector3.Lerp(startPos, endPos, value);
                break;
            case LerpPositionState.Delay:
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {
                    StartDelayedLerp();
                }
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Pulses the transform from its initial scale up by scaleIncrease and back down.
/// </summary>
public class LerpScale : MonoBehaviour
{
    private Vector3 startScale = new Vector3(1, 1, 1);
    private Vector3 endScale;
    public float scaleIncrease = 0.05f;
    public int lerpCount = 1;
    public float pulsateSpeed = 5f;
    private float defaultTimer = -0.01f;
    private float lerpTimer;
    private float lerpDuration = 1f;
    private int lerpCounter = 0;
    private const int pingPong = 2;

    public LerpState lerpState;

    private float delayTime;
    private float delayTimer;
    // Use this for initialization
    void Awake()
    {
        // Captured in Awake, so the base scale is taken before StartLerp(float) can set the scale
        // to zero.
        startScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        // For example, an initial scale of (1,1,1) with an increase of 0.05 gives a peak of
        // (1.05,1.05,1.05).
        endScale = new Vector3(startScale.x + scaleIncrease, startScale.y + scaleIncrease, startScale.z + scaleIncrease);
    }

    void Start()
    {
    }

    public void StartCustomLerp(LerpState _lerpState = LerpState.Lerp, float _pulsateSpeed = 5f, int _pulsateCount = 2, float _scaleIncrease = 0.05f)
    {
        lerpState = _lerpState;
        pulsateSpeed = _pulsateSpeed;
        lerpCount = _pulsateCount;
        scaleIncrease = _scaleIncrease;

        // Recomputed because scaleIncrease may have changed.
        endScale = new Vector3(startScale.x + scaleIncrease, startScale.y + scaleIncrease, startScale.z + scaleIncrease);
    }

    public void StartLerp()
    {
        lerpTimer = defaultTimer;
        lerpState = LerpState.Lerp;
    }
    public void StartRandomScaleLerp()
    {
        lerpTimer = defaultTimer;
        lerpState = LerpState.RandomScale;
    }

    /// <summary>
    /// A zero scale hides the object during the delay. Update then moves it into RandomScale, whose
    /// first frame brings it back near startScale.
    /// </summary>
    public void StartLerp(float _delay)
    {
        transform.localScale = Vector3.zero;
        delayTime = _delay;
        delayTimer = 0;
        lerpTimer = defaultTimer;
        lerpState = LerpState.Delay;
    }

    /// <summary>
    /// Leaves the scale as the last frame set it. That frame's timer was near 2, so the scale is
    /// close to startScale.
    /// </summary>
    public void EndLerp()
    {
        lerpState = LerpState.Neutral;
        lerpCounter = 0;
        lerpTimer = defaultTimer;
    }

    // Update is called once per frame
    void Update()
    {
        switch (lerpState)
        {
            case LerpState.Neutral:
                break;
            case LerpState.Delay:
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {
                    // A delayed start always leads into RandomScale, never into Lerp.
                    StartRandomScaleLerp();
                }
                break;
            case LerpState.Lerp:
                lerpTimer += Time.deltaTime * (pulsateSpeed);

                if (lerpTimer > lerpDuration * 2)
                {
                    lerpTimer = defaultTimer;
                    lerpCounter++;
                }

                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    EndLerp();
                    break;
                }

                float value = Mathf.PingPong(lerpTimer, 1);

                transform.localScale = Vector3.Lerp(startScale, endScale, value);

                break;
            case LerpState.RandomScale:
                lerpTimer += Time.deltaTime * (pulsateSpeed);

                if (lerpTimer > lerpDuration * 2)
                {
                    lerpTimer = defaultTimer;
                    // A random factor of 0.8 to 1.2 varies each pulse's size.
                    endScale = new Vector3(startScale.x + scaleIncrease, startScale.y + scaleIncrease, startScale.z + scaleIncrease) * Random.Range(0.8f, 1.2f);
                    lerpCounter++;
                }

                // The check runs after the increment, so each RandomScale run ends after lerpCount
                // pulses; with 0 it pulses indefinitely.
                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    EndLerp();
                    break;
                }

                float value2 = Mathf.PingPong(lerpTimer, 1);

                transform.localScale = Vector3.Lerp(startScale, endScale, value2);
                break;
            default:
                break;
        }
    }
}
