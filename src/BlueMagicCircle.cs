/*
 * A blue magic circle that, once spawned from a pool, waits, stuns each opposing unit inside its
 * area one after another, then returns itself to the pool. DoGen swaps the circle's particle
 * object with the pool manager's shared GhostObject, records the side, and starts the AttackStart
 * coroutine. SetLevel computes BlueSkillInfo.Power, which StunToDestroyableUnit passes to SetStun
 * as the stun time. The stun, idle and stop overrides have empty bodies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//블루 마법진
public class BlueMagicCircle : AIObject
{
    public int sizeLevel;
    /// <summary>
    /// Upper limit in seconds for the whole stun sequence; AttackStart shortens the gap between
    /// stuns so the sequence fits in it.
    /// </summary>
    public float FullTime = 0.5f;
    public float DelayTime = 1;
    public float AttackGap = 0.05f;
    public float powerGrowthRate = 0.1f;
    public UnitInfo myUnitInfo;
    public GameObject myCircleParticle;
    public bool isPlayerUnit;
    public SplashAttackInfo BlueSkillInfo;
    
    
    public override void DoGen(bool isPlayers)
    {
        // The circle's own particle object and the pool's GhostObject trade places: the ghost
        // becomes this circle's child, and the old particle is parked, inactive, under the pool
        // manager as the next ghost.
        var tmpObj = myCircleParticle;
        myCircleParticle = myUnitInfo.myPoolManager.GhostObject;
        myCircleParticle.transform.parent = transform;
        tmpObj.transform.parent = myUnitInfo.myPoolManager.transform;
        myUnitInfo.myPoolManager.GhostObject = tmpObj;
        myUnitInfo.myPoolManager.GhostObject.SetActive(false);
        
        
        isPlayerUnit = isPlayers;
        StartCoroutine(AttackStart());
    }

    void DisableThis()
    {
        myUnitInfo.DisableObject();
    }
    
    
    public override bool GetIsPalyerUnit()
    {
        return isPlayerUnit;
    }

    IEnumerator AttackStart()
    {
        yield return new WaitForSeconds(DelayTime);
        
        List<DestroyableUnit> willAttackeds;

        // Targets are collected once, after the delay, and a player circle looks in the enemy
        // list; units that enter the area later are not stunned.
        if (isPlayerUnit)
        {
            willAttackeds = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(transform.position, BlueSkillInfo.Area);
        }
        else
        {
            willAttackeds = FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(transform.position, BlueSkillInfo.Area);
        }

        float realAttackGap;

        // Example: 20 targets at 0.05 s would take 1 s, more than FullTime 0.5, so the gap becomes
        // 0.5 / 20 = 0.025 s. With 5 targets, 0.25 s fits and the gap stays 0.05. Zero targets
        // take the else branch, so there is no division by zero.
        if (AttackGap * willAttackeds.Count > FullTime)
        {
            realAttackGap = FullTime / willAttackeds.Count;
        }
        else
        {
            realAttackGap = AttackGap;
        }
        
        for (int i = 0; i < willAttackeds.Count; i++)
        {
            StunToDestroyableUnit(willAttackeds[i]);
            yield return new WaitForSeconds(realAttackGap);
        }

        // After the last stun, the circle waits half the delay before it goes back to the pool.
        yield return new WaitForSeconds(DelayTime / 2);
        
        DisableThis();
    }


    public void StunToDestroyableUnit(DestroyableUnit targetUnit)
    {
        // Stuns are applied only while the game state is Gaming; otherwise the target is skipped,
        // but the coroutine still waits the gap.
        if (GameManager.GetInstance.gameState == GameState.Gaming)
        {
            var targetposition = targetUnit.myTrf.position;
            // The stun particle is placed at ground height under the target.
            targetposition.y = 0;

            var tmpParticle = BlueSkillInfo.myParticlePool.PopObject();    
            
            tmpParticle.ActiveObject(targetposition, null, true);
            
            // SetStun forwards this value only to units whose AI is exactly AIUnit.
            targetUnit.SetStun(BlueSkillInfo.Power);
            
            SoundManager.GetInstance.blueMagicStunSound.Play();
        }

    }

    public override void DoStun(float stunTime)
    {
        
    }

    /// <summary>
    /// Power is the level-1 blue power times the multiplier for sizeLevel, then times 1 + growth ×
    /// level outside the tutorial. Example: 10 × 1.5 = 15, and at level 2 with growth 0.1 that
    /// gives 15 × 1.2 = 18.
    /// </summary>
    public override void SetLevel(int targetLevel)
    {
        var tmpMagicStat = GameControllUIPanel.GetInstance.GetMagicStatus(ColorEnum.Blue);
        BlueSkillInfo.level1Power = tmpMagicStat.Level1Power * GameControllUIPanel.GetInstance.myPowerInformations
            .SizeMultiplePowers[sizeLevel].multiplePower;
        powerGrowthRate = tmpMagicStat.PowerGrowthRate;

        if (GameManager.GetInstance.isTutorialScene)
        {
            BlueSkillInfo.Power = BlueSkillInfo.level1Power;
        }
        else
        {
            BlueSkillInfo.Power = BlueSkillInfo.level1Power  * (1+powerGrowthRate*targetLevel);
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
