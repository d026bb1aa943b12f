using UnityEngine;

/// <summary>
/// A ball that rolls away from a tap along x and slows down. Pets run after it while
/// interestTimer lasts.
/// </summary>
public class ToyBall : MonoBehaviour
{
    public float interestTimer;
    public float interestTime = 10;
    public float rollSpeed = 4;
    public float friction = 2;
    float speed;

    void Start()
    {
        // A bought ball is spawned, so it registers itself.
        World.instance.ball = this;
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        speed = _touch.pos.x < transform.position.x ? rollSpeed : -rollSpeed;
        interestTimer = interestTime;
    }

    void Update()
    {
        if (interestTimer > 0)
        {
            interestTimer -= Time.deltaTime;
        }
        if (speed == 0)
        {
            return;
        }
        World w = World.instance;
        Vector3 pos = transform.position;
        pos.x += speed * Time.deltaTime;
        // Bounces off the walls, 1 unit inside the room's edges.
        if (pos.x < -w.roomWidthLeft + 1 || pos.x > w.roomWidthRight - 1)
        {
            pos.x = Mathf.Clamp(pos.x, -w.roomWidthLeft + 1, w.roomWidthRight - 1);
            speed = -speed;
        }
        transform.position = pos;
        speed = Mathf.MoveTowards(speed, 0, friction * Time.deltaTime);
    }
}
