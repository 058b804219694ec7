using UnityEngine;

public class ParticleObject : MonoBehaviour
{
    public ParticlePoolManager myPoolManager;

    public ParticleSystem myParticle;
    public Transform myTrf;
    public GameObject myObj;

    private bool isParticlePlaying;
    private bool isPlay;

    public float PlayingTime = 1f;

    void Awake()
    {
        if(myTrf == null)
        {
            myTrf = transform;
        }
        if(myObj == null)
        {
            myObj = gameObject;
        }
    }

    /// <summary>
    /// Auto-returns to the pool, scale reset to one, once the particle stops, but only when
    /// activated with isParticlePlaying true.
    /// </summary>
    private void Update()
    {
        if (isParticlePlaying)
        {
            if (!myParticle.isPlaying)
            {
                DisableObject(1f);
            }
        }
    }

    /// <summary>
    /// When autoReturn is false, Update never recycles the object, so the caller must call
    /// DisableObject itself.
    /// </summary>
    public void ActiveObject(Vector3 Position, Transform parent = null, bool autoReturn = true)
    {
        isParticlePlaying = autoReturn;

        if (parent != null)
        {
            myTrf.parent = parent;
        }
        myTrf.position = Position;
        myObj.SetActive(true);
        myParticle.Play();
        isPlay = true;
    }

    /// <summary>
    /// Scales the object by size. The matching DisableObject(float) resets the scale to one before
    /// pooling.
    /// </summary>
    public void ActiveObject(Vector3 Position, float size)
    {
        isParticlePlaying = true;

        myTrf.position = Position;
        myTrf.localScale = Vector3.one * size;
        myObj.SetActive(true);
        myParticle.Play();
        isPlay = true;
    }

    /// <summary>
    /// Reparents under the pool first so that destroying the temporary parent does not destroy the
    /// pooled object. myPoolManager must be set.
    /// </summary>
    public void DisableObject()
    {
        myTrf.SetParent(myPoolManager.transform);
        isParticlePlaying = false;
        myObj.SetActive(false);
        myPoolManager.PushObject(this);
    }

    public void DisableObject(float size)
    {
        myTrf.SetParent(myPoolManager.transform);
        myTrf.localScale = Vector3.one;
        isParticlePlaying = false;
        myObj.SetActive(false);
        myPoolManager.PushObject(this);
    }
}
