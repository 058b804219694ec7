/*
 * Holds a unit's current Power and carries out its attacks: single-target melee, splash around the
 * target, a poison burst around itself, and ranged projectiles. Every attack except
 * SplashPoisonAttack acts only while the owning AIUnit is in the Attack state. AIUnit sets Power
 * from level1Power and multiplies or divides it for buffs. HeadMissile keeps a projectile held at
 * the launcher from RangeAttackHeadProvide until RangeDamageHeadAttack fires it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attacker : MonoBehaviour {
    public AIUnit myAiUnit;

    public SplashAttackInfo splashAttackInfo;
    public RangeAttackInfo rangeAttackInfo;
    public int hitCount;
    public float level1Power = 50f;
    /// <summary>
    /// This is the value every attack uses at the moment it lands, including buff factors that are
    /// active then.
    /// </summary>
    public float Power = 10f;

    private Projecttile HeadMissile;

    /// <summary>
    /// Discards any held missile, so a re-enabled unit does not start with an old projectile.
    /// </summary>
    private void OnEnable() {
        HeadMissileErase();
    }

    public void HeadMissileErase() {
        if (HeadMissile != null) {
            HeadMissile.DisableObject();
            HeadMissile = null;
        }
    }

    public float GetPower() {
        return Power;
    }
    public void SetPower(float p) {
        Power = p;
    }

    void Awake() {
        myAiUnit = GetComponent<AIUnit>();
    }

    public void NormalAttack() {
        if(myAiUnit.nowState == AIUnitState.Attack) {
            // Only melee hits increase this count.
            hitCount++;
            myAiUnit.LookTarget();
            if (myAiUnit.target.BeAttacked(Power)) {
                //타겟이 파괴되었으니 멈출것.
                myAiUnit.SetUnitStateMove();
            }
            Singleton<SoundManager>.GetInstance.bluenitHitSound.Play();
        }        
    }
    public void SplashDamageAttack() {
        if (myAiUnit.nowState == AIUnitState.Attack) {
            myAiUnit.LookTarget();

            List<DestroyableUnit> targetUnits;
            if (myAiUnit.GetIsPalyerUnit()) {
                // Units of the opposing side within Area of the current target are each hit for
                // the full Power.
                targetUnits = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(myAiUnit.target, splashAttackInfo.Area);
            } else {
                targetUnits = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(myAiUnit.target, splashAttackInfo.Area);
            }
            for (int i = 0; i < targetUnits.Count; i++) {
                targetUnits[i].BeAttacked(Power);
            }

            ParticleObject tmp = splashAttackInfo.myParticlePool.PopObject();
            tmp.ActiveObject(myAiUnit.target.waistTrf.position, null, true);

            if (myAiUnit.target.BeAttacked(Power)) {
                //타겟이 파괴되었으니 멈출것.
                if(myAiUnit.nowState != AIUnitState.Death) {
                    myAiUnit.SetUnitStateMove();
                }
                
            }
            Singleton<SoundManager>.GetInstance.redUnitHitSound.Play();
        }
    }

    public void SplashPoisonAttack() {
        myAiUnit.LookTarget();

        List<DestroyableUnit> targetUnits;
        if (myAiUnit.GetIsPalyerUnit()) {
            // This burst is centred on the unit itself rather than on its target. The Nexus is
            // added only when it is the current target.
            targetUnits = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(transform.position, splashAttackInfo.Area);
            if (myAiUnit.target == Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus) {
                targetUnits.Add(Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus);
            }
        } else {
            targetUnits = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(transform.position, splashAttackInfo.Area);
            if (myAiUnit.target == Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus) {
                targetUnits.Add(Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus);
            }
        }
        
        for (int i = 0; i < targetUnits.Count; i++) {
            // Each unit takes Power / 2 at once plus four poison ticks of Power / 8, half a second
            // apart. For example, Power 80 deals 40 now and 4 × 10 over two seconds.
            targetUnits[i].AddPoison(Power/8f, .5f, 4);
            targetUnits[i].BeAttacked(Power/2f);
        }

        ParticleObject tmp = splashAttackInfo.myParticlePool.PopObject();
        tmp.ActiveObject(myAiUnit.myDestroyalbeUnit.waistTrf.position, null, true);
        Singleton<SoundManager>.GetInstance.greenUnitBoomSound.Play();
    }

    public void RangeAttackHeadProvide() {
        if (myAiUnit.nowState == AIUnitState.Attack) {
            // Any missile still held is returned before a new one is taken from the pool.
            HeadMissileErase();
            myAiUnit.LookTarget();
            HeadMissile = rangeAttackInfo.myProjectTilePoolManager.PopObject();
            HeadMissile.SetPower(Power);
            HeadMissile.ActiveObject(rangeAttackInfo.missileStartTrf.position, rangeAttackInfo.missileStartTrf2);
            HeadMissile.myTrf.eulerAngles = rangeAttackInfo.missileStartTrf.eulerAngles;
        }        
    }

    public void RangeDamageHeadAttack() {
        if (myAiUnit.nowState == AIUnitState.Attack) {
            // The missile is detached from the launcher before flight, and the reference is
            // cleared so HeadMissileErase no longer disables it.
            HeadMissile.myTrf.parent = null;
            HeadMissile.ShootToTarget(myAiUnit.target, rangeAttackInfo.Speed, myAiUnit);
            HeadMissile = null;
            Singleton<SoundManager>.GetInstance.yellowUnitHitSound.Play();
        }
    }

    public void RangeDamageAttack() {
        if(myAiUnit.nowState == AIUnitState.Attack) {
            myAiUnit.LookTarget();
            Projecttile tmp = rangeAttackInfo.myProjectTilePoolManager.PopObject();
            tmp.SetPower(Power);
            // Unlike the head missile, this one is placed at a fixed offset from the start point,
            // flipped 180 degrees on X and fired at once.
            tmp.ActiveObject(rangeAttackInfo.missileStartTrf.position + new Vector3(0, 0.7f, 1.25f), null);
            tmp.myTrf.eulerAngles = rangeAttackInfo.missileStartTrf2.eulerAngles + new Vector3(180, 0, 0);
            tmp.ShootToTarget(myAiUnit.target, rangeAttackInfo.Speed, myAiUnit);
            Singleton<SoundManager>.GetInstance.yellowUnitHitSound.Play();
        }
    }
}
