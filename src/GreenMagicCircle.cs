/*
 * A green magic circle that, once spawned from a pool, waits one second and then hits every
 * opposing unit in its area with direct magic damage plus poison. It plays its effect and sound
 * and returns to the pool two seconds later. DoGen trades the particle object with the pool's
 * GhostObject and starts AttackStart. SetLevel sets greenSkillInfo.Power, which SplashPoisonAttack
 * splits between the hit and the poison.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//초록 마법
public class  GreenMagicCircle : AIObject
{
    public int sizeLevel;
    public UnitInfo myUnitInfo;
    public GameObject myCircleParticle;
    bool isPlayerUnit = false;
    
    public SplashAttackInfo greenSkillInfo;
    public float powerGrowthRate = 0.1f;

    public float FullTime = 0.5f;
    public float DelayTime = 1;
    public float AttackGap = 0.05f;

    public override void DoGen(bool isPlayers)
    {
        // The circle's particle and the pool's GhostObject trade places; the old particle is
        // parked, inactive, under the pool manager.
        var tmpObj = myCircleParticle;
        myCircleParticle = myUnitInfo.myPoolManager.GhostObject;
        myCircleParticle.transform.parent = transform;
        tmpObj.transform.parent = myUnitInfo.myPoolManager.transform;
        myUnitInfo.myPoolManager.GhostObject = tmpObj;
        myUnitInfo.myPoolManager.GhostObject.SetActive(false);
        

        isPlayerUnit = isPlayers;
        StartCoroutine(AttackStart());
    }

    IEnumerator AttackStart()
    {
        yield return new WaitForSeconds(1f);
        
        SplashPoisonAttack();
        yield return new WaitForSeconds(2);
        DisableThis();
    }
    
    public void SplashPoisonAttack()
    {
        List<DestroyableUnit> willAttackeds;

        if (GetIsPalyerUnit())
        {
            willAttackeds = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(transform.position, greenSkillInfo.Area);
        }
        else
        {
            willAttackeds = FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(transform.position, greenSkillInfo.Area);
        }
        
        for (int i = 0; i < willAttackeds.Count; i++)
        {
            // Power is split in half: half lands as an immediate magic hit, and half comes as
            // poison in 4 ticks 0.5 s apart, each Power / 8. Example: Power 40 gives 20 at once
            // and 4 ticks of 5. The poison is added before the direct hit.
            willAttackeds[i].AddPoison(greenSkillInfo.Power/4/2, 0.5f ,4);
            willAttackeds[i].BeMagicAttacked(greenSkillInfo.Power/ 2);
        }

        // The effect and sound play once at the circle's center, even when nothing was hit.
        var tmpParticle = greenSkillInfo.myParticlePool.PopObject();    
            
        tmpParticle.ActiveObject(transform.position, null, true);
        
        SoundManager.GetInstance.greenMagicSound.Play();
    }
    
    void DisableThis()
    {
        myUnitInfo.DisableObject();
    }
    
    
    public override bool GetIsPalyerUnit()
    {
        return isPlayerUnit;
    }

    public override void DoStun(float stunTime)
    {
        
    }

    public override void SetLevel(int targetLevel)
    {
        var tmpMagicStat = GameControllUIPanel.GetInstance.GetMagicStatus(ColorEnum.Green);
        greenSkillInfo.level1Power = tmpMagicStat.Level1Power * GameControllUIPanel.GetInstance.myPowerInformations
            .SizeMultiplePowers[sizeLevel].multiplePower;
        powerGrowthRate = tmpMagicStat.PowerGrowthRate;

        if (GameManager.GetInstance.isTutorialScene)
        {
            greenSkillInfo.Power = greenSkillInfo.level1Power;
        }
        else
        {
            // Level-1 green power times the size multiplier, then times 1 + level × growth outside
            // the tutorial.
            greenSkillInfo.Power = greenSkillInfo.level1Power  * (1+targetLevel*powerGrowthRate);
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
