/*
 * Controls an area-attack unit whose attack is started through its Animator. DoGen resets the
 * DestroyableUnit, sets the mesh for the side and starts a coroutine that fires the DoAttack
 * trigger after half a second. AttackNearObjects damages every opposing unit inside the splash
 * area and plays a sound if any were hit; it does nothing while isStop is set. SetTreeDead plays
 * the death particle, returns the animator to idle and stops the pending trigger. SetLevel derives
 * Power and FullHP from the Green build status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AIGreenTree : AIObject
{
    public int sizeLevel;
    public Animator myAnim;
    public AiGreenTreeState myTreeState;
    private bool isPlayerUnit;

    private Coroutine myCor;

    public DestroyableUnit myDestroyableUnit;

    public SkinnedMeshRenderer myMeshRen;
    public Mesh playerBaseMesh;
    public Mesh enemyBaseMesh;
    public float boomParticleSize = 1.0f;
    public ParticlePoolManager myDeathParticle;

    public SplashAttackInfo greenTreeAttackInfo;
    /// <summary>
    /// Set by StopOn; while true, AttackNearObjects deals no damage.
    /// </summary>
    private bool isStop;

    public float powerGrowthRate;
    public float hpGrowthRate;

    public override bool GetIsPalyerUnit()
    {
        return this.isPlayerUnit;
    }

    #region ViewSetting
    public override void DoGen(bool isPlayers)
    {
        isPlayerUnit = isPlayers;
        if (myDestroyableUnit == null)
        {
            myDestroyableUnit = GetComponent<DestroyableUnit>();
        }
        myDestroyableUnit.Init();
        // myCor is kept so SetTreeDead can cancel the trigger if the tree dies within its first
        // 0.5 s.
        myCor = StartCoroutine(AttackAnimtionOn());

        if(isPlayers)
        {
            myMeshRen.sharedMesh = playerBaseMesh;
        }
        else
        {
            myMeshRen.sharedMesh = enemyBaseMesh;
        }
    }

    IEnumerator AttackAnimtionOn()
    {
        myTreeState = AiGreenTreeState.Attacking;
        // The coroutine ends right after the DoAttack trigger is set.
        yield return new WaitForSeconds(0.5f);
        myAnim.SetTrigger("DoAttack");
    }

    public void SetTreeDead()
    {
        ParticleObject tmp = myDeathParticle.PopObject();
        tmp.ActiveObject(transform.position, boomParticleSize);
        myTreeState = AiGreenTreeState.idle;
        myAnim.SetTrigger("DoIdle");
        StopCoroutine(myCor);
    }

    // 스탑2개 가대기
    public override void DoStun(float stunTime)
    {
    }
    #endregion ViewSetting

    public void AttackNearObjects()
    {
        List<DestroyableUnit> DamagedUnits;
        if(isStop)
        {
            return;
        }
        // Targets are the opposing side's units within Area around the tree, and each one takes
        // the full Power.
        if (GetIsPalyerUnit())
        {
            DamagedUnits = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(transform.position, greenTreeAttackInfo.Area);
        }
        else
        {
            DamagedUnits = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(transform.position, greenTreeAttackInfo.Area);
        }

        //리스트 Count의 중간결과를 담아두는 이유 : 아래의 객체 공격에서 파괴되는 유닛의 수를 제외시킨 것이 그리고 그것에 따른 리스트 Count 가 중간에 바꼈음으로 중간 결과를 저장
        int DestroyableUnitsCount = DamagedUnits.Count;

        for (int i = 0; i < DestroyableUnitsCount; i++)
        {
            DamagedUnits[i].BeAttacked(greenTreeAttackInfo.Power);
        }
        // The sound plays only when at least one unit was in range, based on the count taken
        // before damage.
        if(DestroyableUnitsCount>0)
        {
            Singleton<SoundManager>.GetInstance.greenTreeAttackSound.Play();
        }
    }

    // 공격력 체력 세팅
    public override void SetLevel(int targetLevel)
    {
        // Uses the same linear formula as the other units, but with the Green build status. For
        // example, level1Power 12 with growth 0.25 at level 4 gives 12 × 2 = 24, multiplied by the
        // Green gem percentage for player trees. The tutorial uses level-1 values.
        AiUnitStatus myBuildStatus = Singleton<GameControllUIPanel>.GetInstance.GetBuildStatus(ColorEnum.Green);
        this.greenTreeAttackInfo.level1Power = myBuildStatus.Level1Power * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        this.powerGrowthRate = myBuildStatus.PowerGrowthRate;

        this.myDestroyableUnit.level1HP = myBuildStatus.Level1Hp * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        this.hpGrowthRate = myBuildStatus.HpGrowthRate;

        if(Singleton<GameManager>.GetInstance.isTutorialScene)
        {
            this.greenTreeAttackInfo.Power = greenTreeAttackInfo.level1Power;
            this.myDestroyableUnit.FullHP = this.myDestroyableUnit.level1HP;
        }
        else
        {
            if (isPlayerUnit)
            {
                this.greenTreeAttackInfo.Power = greenTreeAttackInfo.level1Power * Singleton<ValueManager>.GetInstance.GetGemPercantage(ColorEnum.Green) * (1.0f + targetLevel * powerGrowthRate);
            }
            else
            {
                this.greenTreeAttackInfo.Power = greenTreeAttackInfo.level1Power * (1.0f + targetLevel * powerGrowthRate);
            }

            if (isPlayerUnit)
            {
                this.myDestroyableUnit.FullHP = myDestroyableUnit.level1HP * Singleton<ValueManager>.GetInstance.GetGemPercantage(ColorEnum.Green) * (1.0f + targetLevel * hpGrowthRate);
            }
            else
            {
                this.myDestroyableUnit.FullHP = myDestroyableUnit.level1HP * (1.0f + targetLevel * hpGrowthRate);
            }
        }
    }

    // 유닛상태를 Idle로 변경
    public override void SetUnitStateIdle()
    {
    }

    public override void StopOn()
    {
        isStop = true;
    }

    public override void StopOff()
    {
        isStop = false;
    }
}
