/// <summary>
/// Area damage: everything within Area of the hit point takes Power, and the pool's particle plays
/// there.
/// </summary>
[System.Serializable]
public class SplashAttackInfo
{
    public float Area;
    public float Power;
    public float level1Power;
    public ParticlePoolManager myParticlePool;
}
