/*
 * Pooled projectile that starts moving once ShootToTarget is called, heading each frame toward the
 * target's waist. On reaching the target's attackedableRadius it deals single or splash damage and
 * may tell the shooting AIUnit that the target died. It then returns itself to
 * ProjectTilePoolManager. SetPower fills both damage infos, so the power applies whichever
 * DamageType is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Projecttile : MonoBehaviour
{    
    public ProjectTilePoolManager myPoolManager;

    public Transform myTrf;
    public GameObject myObj;
    public Vector3 originScale;

    public SplashAttackInfo splashAttackInfo;
    public SingleAttackInfo singleAttackInfo;

    public DamageType myDamageType;

    /// <summary>
    /// Gates Update: ShootToTarget sets it, and DisableObject or a splash hit clears it.
    /// </summary>
    bool missileGoingOn = false;
    DestroyableUnit target;
    float Speed;

    bool isEnemyDie = false;

    public AIUnit myAiUnit;

    void Awake()
    {
        // Fills references left empty in the Inspector.
        if (myTrf == null)
        {
            myTrf = this.transform;
        }
        if (myObj == null)
        {
            myObj = this.gameObject;
        }
    }

    public void SetPower(float power) {
        splashAttackInfo.Power = power;
        singleAttackInfo.Power = power;
    }

    public void ActiveObject(Vector3 Position, Transform parent = null)
    {
        // A null parent leaves the projectile at the scene root.
        myTrf.parent = parent;
        myTrf.position = Position;
        myObj.SetActive(true);
    }

    public void DisableObject()
    {
        missileGoingOn = false;
        myPoolManager.PushObject(this);
        // Scale is reset on return so a resized shot starts from originScale next time.
        myTrf.localScale = originScale;
        myObj.SetActive(false);
    }

    void Update()
    {
        if (missileGoingOn)
        {
            // Speed is in units per second, and the target's position is re-read each frame so the
            // shot follows it.
            myTrf.position = Vector3.MoveTowards(myTrf.position, target.waistTrf.position, Speed * Time.deltaTime);
            if (Vector3.Distance(myTrf.position, target.waistTrf.position) <= target.attackedableRadius)
            {
                if (myDamageType == DamageType.Splash) {
                    isEnemyDie = SplashDamageAttack(target);
                } else if(myDamageType == DamageType.Single) {
                    isEnemyDie = SingleDamageAttack(target);
                }
                // Tells the shooter to resume moving when this hit killed the target.
                if (isEnemyDie && myAiUnit != null) {
                    myAiUnit.SetUnitStateMove();
                }
                DisableObject();
            }
        }
    }

    public void ShootToTarget(DestroyableUnit myTarget, float mySpeed)
    {
        // Clears any AIUnit left from an earlier use of this pooled object, so no stale shooter is
        // notified.
        myAiUnit = null;
        missileGoingOn = true;
        target = myTarget;
        Speed = mySpeed;
    }

    public void ShootToTarget(DestroyableUnit myTarget, float mySpeed, AIUnit aiUnit) {
        missileGoingOn = true;
        target = myTarget;
        Speed = mySpeed;
        myAiUnit = aiUnit;
    }

    public bool SingleDamageAttack(DestroyableUnit target) {
        ParticleObject tmp = singleAttackInfo.myParticlePool.PopObject();
        tmp.ActiveObject(target.waistTrf.position);
        Singleton<SoundManager>.GetInstance.yellowUnitBoomSound.Play();
        return target.BeAttacked(singleAttackInfo.Power);
    }

    public bool SplashDamageAttack(DestroyableUnit target) {
        missileGoingOn = false;
        // Neighbours always come from the enemy-side list with the target excluded, so the target
        // is hit once below and its result is returned.
        List<DestroyableUnit> tmpDestroyableUnitInfo = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(target, splashAttackInfo.Area);
        for(int i = 0; i < tmpDestroyableUnitInfo.Count; i++) {
            tmpDestroyableUnitInfo[i].BeAttacked(splashAttackInfo.Power);
        }
        ParticleObject tmp = splashAttackInfo.myParticlePool.PopObject();
        tmp.ActiveObject(target.waistTrf.position);
        return target.BeAttacked(splashAttackInfo.Power);
    }
}
