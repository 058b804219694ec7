using UnityEngine;

/// <summary>
/// A cannon shell thrown in an arc: it rises maxHeight above its start under gravity and comes down
/// on the end point.
/// </summary>
public class RedBullet : MonoBehaviour
{
    Transform bullet;
    Vector3 startPos;
    Vector3 velocity;
    float gravity;
    float flightTime;
    float elapsed;
    bool flying;

    /// <summary>
    /// With gravity 8 and maxHeight 5 the shell climbs for sqrt(2*5/8), about 1.1 s, then falls to
    /// the end point; the flight time includes any drop from the start height to the end height.
    /// </summary>
    public void Shoot(Transform bullet, Vector3 startPos, Vector3 endPos, float gravity, float maxHeight)
    {
        this.bullet = bullet;
        this.startPos = startPos;
        this.gravity = gravity;
        float upSpeed = Mathf.Sqrt(2f * gravity * maxHeight);
        float fallHeight = maxHeight + startPos.y - endPos.y;
        flightTime = upSpeed / gravity + Mathf.Sqrt(2f * Mathf.Max(fallHeight, 0f) / gravity);
        velocity = new Vector3((endPos.x - startPos.x) / flightTime, upSpeed, (endPos.z - startPos.z) / flightTime);
        elapsed = 0f;
        flying = true;
        bullet.position = startPos;
    }

    void Update()
    {
        if (!flying)
        {
            return;
        }
        elapsed = Mathf.Min(elapsed + Time.deltaTime, flightTime);
        bullet.position = startPos + velocity * elapsed + Vector3.down * (0.5f * gravity * elapsed * elapsed);
        if (elapsed >= flightTime)
        {
            flying = false;
        }
    }
}
