/*
 * A singleton holding the shared particle pools for magic and buff effects and the pool of
 * floating damage numbers.
 */
using UnityEngine;


public class CommonParticleManager : Singleton<CommonParticleManager>
{
    public ParticlePoolManager YellowBoomEffect;
    public ParticlePoolManager BlueStunEffect;
    public ParticlePoolManager PoisonEffect;
    public ParticlePoolManager[] BuffEffects;
    public ParticlePoolManager NexusBoomEffect;

    public DamageFontPoolManager damageFontPoolManager;

}
