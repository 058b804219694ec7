using UnityEngine;

public class Cannon : MonoBehaviour
{
    public GameObject go_bullet;  // 포탄 객체
    public Transform startTr;
    public Transform endTr;


    /// <summary>
    /// Spawns a copy of go_bullet at startTr and shoots the copy from the start to the end position.
    /// </summary>
    public void Shooting()
    {
        GameObject shell = Instantiate(go_bullet, startTr.position, Quaternion.identity);
        RedBullet bullet = shell.GetComponent<RedBullet>();
        bullet.Shoot(bullet.transform, startTr.position, endTr.position, 8f, 5f);
    }

}
