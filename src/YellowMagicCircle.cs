/*
 * A yellow magic circle that, on spawn, buffs each unit on its own side inside its area for
 * BuffTime seconds. It plays a sound if any unit was found and returns to the pool two seconds
 * later. DoGen trades its particle with the pool's GhostObject and starts CheckNearbyUpdate. The
 * buffed units receive the circle itself along with BuffTime; SetLevel sets myBuffInfo.Power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//노란 마법진
public class  YellowMagicCircle : AIObject
{
    public int sizeLevel;
    public float BuffTime = 5;
    public Transform myTrf;
    public UnitInfo myUnitInfo;
    public GameObject myParticle;
    bool isPlayerUnit = false;
    public float powerGrowthRate = 0.2f;
    
    public SplashAttackInfo myBuffInfo;
    
    public List<DestroyableUnit> tmpDestroyableUnits;

    public override void DoGen(bool isPlayers)
    {
        var tmpObj = myParticle;
        myParticle = myUnitInfo.myPoolManager.GhostObject;
        myParticle.transform.parent = transform;
        tmpObj.transform.parent = myUnitInfo.myPoolManager.transform;
        myUnitInfo.myPoolManager.GhostObject = tmpObj;
        myUnitInfo.myPoolManager.GhostObject.SetActive(false);
        
        
        isPlayerUnit = isPlayers;
        StartCoroutine(CheckNearbyUpdate());
    }

    public override void DoStun(float stunTime)
    {
        
    }

    public override bool GetIsPalyerUnit()
    {
        return isPlayerUnit;
    }

    IEnumerator CheckNearbyUpdate()
    {
        tmpDestroyableUnits = null;
        if (isPlayerUnit)
        {
            // Unlike the attacking circles, a player circle scans the player list, so the buff
            // goes to allies.
            tmpDestroyableUnits = FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(transform.position, myBuffInfo.Area);
        }
        else
        {
            tmpDestroyableUnits = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(transform.position, myBuffInfo.Area);
        }

        int cnt = tmpDestroyableUnits.Count;
        for (int i = 0; i < cnt; i++)
        {
            // AddBuff reaches only units whose AI is exactly AIUnit, but every unit found counts
            // toward playing the sound.
            tmpDestroyableUnits[i].AddBuff(this, BuffTime);
        }

        if (cnt > 0)
        {
            SoundManager.GetInstance.YellowMagicStunSound.Play();    
        }
        

        // The circle stays two seconds, whatever BuffTime is, before going back to the pool.
        yield return new WaitForSeconds(2);
        
        
        myUnitInfo.DisableObject();
    }
    
    public override void SetLevel(int targetLevel)
    {
        var tmpMagicStat = GameControllUIPanel.GetInstance.GetMagicStatus(ColorEnum.Yellow);
        myBuffInfo.level1Power = tmpMagicStat.Level1Power * GameControllUIPanel.GetInstance.myPowerInformations
            .SizeMultiplePowers[sizeLevel].multiplePower;
        powerGrowthRate = tmpMagicStat.PowerGrowthRate;

        if (GameManager.GetInstance.isTutorialScene)
        {
            myBuffInfo.Power = myBuffInfo.level1Power;
        }
        else
        {
            // Example: level-1 power 10, size multiplier 1, level 3 and growth 0.2 give 10 × 1.6 =
            // 16.
            myBuffInfo.Power = myBuffInfo.level1Power * (1+targetLevel*powerGrowthRate);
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
