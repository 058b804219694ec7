using UnityEngine;

public class Cannon : MonoBehaviour
{
    public GameObject go_bullet;  // 포탄 객체
    public Transform startTr;
    public Transform endTr;


    /// <summary>
    /// Spawns a copy of go_bullet at startTr, then calls Shoot with the start and end positions.
    /// </summary>
    public void Shooting()
    {
        Instantiate(go_bullet, startTr.position, Quaternion.identity);
        RedBullet bullet = go_bullet.GetComponent<RedBullet>();
        bullet.Shoot(bullet.transform, startTr.position, endTr.position, 8f, 5f);
    }

}
