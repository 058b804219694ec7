/*
 * A pooled fireball that deactivates itself and returns to its FireBallPoolManager.
 */
using UnityEngine;
using UnityEngine.Events;

public class FireBall : MonoBehaviour
{
    public FireBallPoolManager myFireBallPoolManager;
    

    public void DisableObject()
    {
        gameObject.SetActive(false);
        myFireBallPoolManager.PushObject(this);
    }
}
