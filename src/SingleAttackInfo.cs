/// <summary>
/// Damage to the target alone, with the pool's particle at the hit.
/// </summary>
[System.Serializable]
public class SingleAttackInfo
{
    public float Power;
    public ParticlePoolManager myParticlePool;
}
