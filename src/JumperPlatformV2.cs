/*
 * Platform state. Update runs a collapse once the animal is on a collapsing platform: it breaks
 * the parts in turn and ends the run if the animal is still standing there.
 */
using UnityEngine;

public class JumperPlatformV2 : MonoBehaviour
{
    public bool isTrampoline;
    public bool isBroken;
    public bool isFake;

    public bool isCollapsing;
    public float collapseTime;

    public float breakTorque = 10;
    public float breakImpulse = 1;
    public Rigidbody2D[] brokenParts;

    public SpriteRenderer spriteRend;

    float collapseTimeStart;
    bool broken;
    bool[] isPartBroken;

    /// <summary>
    /// Pickups placed on the platform, which the controller destroys on landing.
    /// </summary>
    public GameObject gift, coin;
    public bool hasAnimal;

    void Start()
    {
        isPartBroken = new bool[brokenParts.Length];
        collapseTimeStart = collapseTime;
    }

    void Update()
    {
        if (isCollapsing && hasAnimal && !broken)
        {
            collapseTime -= Time.deltaTime;
            for (int i = 0; i < brokenParts.Length; i++)
            {
                // Part i breaks when the time left drops below (n-1-i)/n of the start. With 4
                // parts and 2 s, the parts go at 1.5, 1.0 and 0.5, and the last below 0.
                if (!isPartBroken[i] && collapseTime < (brokenParts.Length - 1 - i) * collapseTimeStart / brokenParts.Length)
                {
                    BreakPart(i);
                }
            }

            if (collapseTime <= 0)
            {
                // Only the platform that is current and not being jumped from ends the run.
                if (JumperControllerV2.instance.currentPlatform.GetInstanceID() == this.gameObject.GetInstanceID() && !JumperControllerV2.instance.jumping)
                {
                    JumperControllerV2.instance.GameOver(true);
                }
                Break();
            }
        }
    }

    public void BreakPart(int index)
    {
        isPartBroken[index] = true;
        // Hands the part to physics, pushing it down and spinning alternate parts in opposite
        // directions.
        brokenParts[index].isKinematic = false;
        brokenParts[index].AddForce(Vector2.down * breakImpulse, ForceMode2D.Impulse);
        brokenParts[index].AddTorque(breakTorque * (index % 2 == 0 ? -1 : 1), ForceMode2D.Impulse);
    }

    public void Break()
    {
        broken = true;
    }
}
