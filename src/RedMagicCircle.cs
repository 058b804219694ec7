/*
 * A red magic circle that drops pooled fireballs on random points inside its area and deals splash
 * damage as each one lands, then returns to the pool. DoGen records the side and starts
 * AttackStart. That coroutine schedules DisableThis and launches attackCount fireballs AttackGap
 * seconds apart. Each fireball flies to its point in AttackDur seconds; on arrival it goes back to
 * its pool and SplashDamageAttack hits the opposing units in range. SetLevel sets the damage from
 * the red magic stats and the gem bonus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

//빨간 마법진
public class  RedMagicCircle : AIObject
{
    public int sizeLevel;
    public UnitInfo myUnitInfo;
    public GameObject myParticle;
    bool isPlayerUnit = false;
    public SplashAttackInfo FireBallDamageInfos;
    
    public int attackCount = 2;
    public float AttackGap = 0.3f;
    public float AttackDur = 0.3f;
    public float powerGrowthRate = 0.2f;

    public FireBallPoolManager myFireBallPoolManager;

    int index;
    
    public override void DoGen(bool isPlayers)
    {
        isPlayerUnit = isPlayers;
        
        // Only player circles trade their particle for the pool's GhostObject; enemy circles keep
        // their own particle and just activate it.
        if (isPlayers)
        {
            var tmpObj = myParticle;
            myParticle = myUnitInfo.myPoolManager.GhostObject;
            myParticle.transform.parent = transform;
            tmpObj.transform.parent = myUnitInfo.myPoolManager.transform;
            myUnitInfo.myPoolManager.GhostObject = tmpObj;
            myUnitInfo.myPoolManager.GhostObject.SetActive(false);   
        }
        else
        {
            myParticle.gameObject.SetActive(true);
        }
        
        StartCoroutine(AttackStart());
    }

    public override bool GetIsPalyerUnit()
    {
        return isPlayerUnit;
    }

    IEnumerator AttackStart()
    {
        // With the defaults, 0.3 × 2 + 0.3 = 0.9 s. The last fireball is launched at 0.3 s and
        // lands at 0.6 s, before the circle is disabled.
        Invoke("DisableThis", AttackGap * attackCount +AttackDur);

        index = 0;
        while (index < attackCount)
        {
            RandomMeteorParticleGen();
            yield return new WaitForSeconds(AttackGap);
            index++;
        }
    }

    void RandomMeteorParticleGen()
    {
        FireBall tmpFireBall = myFireBallPoolManager.PopObject();
        tmpFireBall.gameObject.SetActive(true);
        
        // insideUnitCircle has radius 1, so landing points lie within Area / 2 of the center on
        // the ground plane.
        var tmpVec = Random.insideUnitCircle*FireBallDamageInfos.Area/2;
        var targetPosition = transform.position + new Vector3(tmpVec.x, 0, tmpVec.y);
        

        // Each fireball starts (48, 48, 48) away from its landing point and faces it.
        tmpFireBall.transform.position = targetPosition + new Vector3(48,48,48);
        tmpFireBall.transform.LookAt(targetPosition);
        tmpFireBall.transform.eulerAngles += new Vector3(-90,0,0);
        tmpFireBall.transform.DOMove(targetPosition, AttackDur).SetEase(Ease.Linear).OnComplete(() =>
        {
            tmpFireBall.DisableObject();
            
            // Damage is centered on the circle's position, not on the landing point; only the
            // explosion effect appears at targetPosition.
            SplashDamageAttack(transform.position,targetPosition);
        });
    }

    void DisableThis()
    {
        myUnitInfo.DisableObject();
    }
    


    void SplashDamageAttack(Vector3 BoomPosition, Vector3 ParticlePosition)
    {
        SoundManager.GetInstance.redmagicExplosionSound.Play();
        List<DestroyableUnit> willAttackeds;

        if (isPlayerUnit)
        {
            willAttackeds = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(BoomPosition, FireBallDamageInfos.Area);
        }
        else
        {
            willAttackeds = FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(BoomPosition, FireBallDamageInfos.Area);
        }
        
        for (int i = 0; i < willAttackeds.Count; i++)
        {
            // Each unit in range takes full Power, and each fireball plays the explosion sound
            // once.
            willAttackeds[i].BeMagicAttacked(FireBallDamageInfos.Power);
        }

        var tmpParticle = FireBallDamageInfos.myParticlePool.PopObject();    
            
        tmpParticle.ActiveObject(ParticlePosition, null, true);
        
        
    }

    public override void DoStun(float stunTime)
    {
        
    }

    public override void SetLevel(int targetLevel)
    {
        var tmpMagicStat = GameControllUIPanel.GetInstance.GetMagicStatus(ColorEnum.Red);
        // The red circle applies no size multiplier; outside the tutorial, the gem percentage from
        // ValueManager scales it instead. Example: 20 × (1 + 2 × 0.2) × 1.1 = 30.8.
        FireBallDamageInfos.level1Power = tmpMagicStat.Level1Power;
        powerGrowthRate = tmpMagicStat.PowerGrowthRate;
        
        if (GameManager.GetInstance.isTutorialScene)
        {
            FireBallDamageInfos.Power = FireBallDamageInfos.level1Power;
        }
        else
        {
            FireBallDamageInfos.Power = FireBallDamageInfos.level1Power  * (1+targetLevel*powerGrowthRate)
                                        * ValueManager.GetInstance.GetGemPercantage(ColorEnum.Red);            
        }
    }

    public override void SetUnitStateIdle()
    {
        
    }

    public override void StopOn()
    {
    }

    public override void StopOff()
    {
    }
}
