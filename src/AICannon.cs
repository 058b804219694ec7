/*
 * Runs a stationary turret through the Search, Attack and Death states, driven by Update. DoGen
 * resets the DestroyableUnit, swaps meshes by side and switches to Search. In Search, each frame
 * picks the nearest detected unit, or the opposing Nexus if none, and switches to Attack once that
 * target is in range. Attack turns the turret every frame and runs shootCoroutine, which fires
 * pooled missiles until a shot finds the target dead. isStop pauses firing, and SetLevel derives
 * Power and FullHP from build status, size and level.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Set Power할 때 주의 할 점
/// 미사일공격 데미지 세팅할 때, 미사일 데미지 = 캐논이 가지고 있는 파워
/// </summary>
public class AICannon : AIObject
{
    public int sizeLevel;
    public Transform myTrf;
    public Transform rotateTrf;
    public bool isPlayerUnit;
    public AICannonState myCannonState;
    public DestroyableUnit myDestroyableUnit;
    public MeshFilter BaseRendererFilter;
    public Mesh playerBaseMesh;
    public Mesh enemyBaseMesh;
    public MeshFilter HeadRendererFilter;
    public Mesh playerHeadMesh;
    public Mesh enemyHeadMesh;
    public ParticlePoolManager myDeathParticle;
    public float boomParticleSize = 1.0f;

    public DestroyableUnit target;
    public Detector myDetector;

    // 미사일 정보!
    public float AttackRadius = 16.0f;
    /// <summary>
    /// One entry per launcher. The count decides whether shootCoroutine fires a single full-power
    /// missile or a split volley.
    /// </summary>
    public RangeAttackInfo[] myRangeAttackInfo;
    public Coroutine shootingC;
    
    /// <summary>
    /// When true, shootCoroutine skips its opening 3-second delay. DoGen resets this, so TutoModeOn
    /// has to be called after each DoGen.
    /// </summary>
    private bool TutoMode = false;

    public float level1Power;
    public float Power;
    public float powerGrowthRate;

    public float hpGrowthRate;

    /// <summary>
    /// Set by StopOn. It pauses firing but not turret rotation or target search.
    /// </summary>
    private bool isStop;

    public override bool GetIsPalyerUnit()
    {
        return this.isPlayerUnit;
    }
    

    //유닛 생성시 필수로 진행해야하는 작업.
    //   유닛이 가지고 있는 수치들이 세팅됨(탄생시 : 공유기와는 다른영역)
    //  연결된 게임 오브젝트 활성화  


    #region ViewSetting
    public override void DoGen(bool isPlayers)
    {
        TutoMode = false;
        isPlayerUnit = isPlayers;
        // 부분적으로 나와야 할것 플레이어 정보 및, 색
        if (myDestroyableUnit == null)
        {
            myDestroyableUnit = GetComponent<DestroyableUnit>();
        }
        myDestroyableUnit.Init();
        // StartCoroutine runs AfterWaitTime up to its first yield at once, so Init and the switch
        // to Search happen inside this call.
        StartCoroutine(AfterWaitTime());
        if (isPlayers)
        {
            BaseRendererFilter.mesh = playerBaseMesh;
            HeadRendererFilter.mesh = playerHeadMesh;
        }
        else
        {
            BaseRendererFilter.mesh = enemyBaseMesh;
            HeadRendererFilter.mesh = enemyHeadMesh;
        }
    }
    // 스탑2개 가대기
    public override void DoStun(float stunTime)
    {
    }

    public IEnumerator AfterWaitTime()
    {
        Init();
        yield break;
    }
    #endregion ViewSetting

    #region StateSetting
    // 탐색 상태로 전환
    void SetAiStateSearch()
    {
        myCannonState = AICannonState.Search;
        // Stopping any running volley here keeps at most one shooting coroutine alive across state
        // changes.
        if (shootingC != null)
        {
            StopCoroutine(shootingC);
        }
    }

    // 공격 상태로 전환
    void SetAiStateAttack()
    {
        myCannonState = AICannonState.Attack;
        shootingC = StartCoroutine(shootCoroutine());
    }

    // 체력이 0이 되었을때
    public void SetAiStateDeath()
    {
        // Update does nothing in the Death state, so setting it ends both searching and turning.
        ParticleObject tmp = myDeathParticle.PopObject();
        tmp.ActiveObject(transform.position, boomParticleSize);
        myCannonState = AICannonState.Death;
        if (shootingC != null)
        {
            StopCoroutine(shootingC);
        }
    }
    #endregion StateSetting

    void Init()
    {
        if (myTrf == null)
        {
            myTrf = transform;
        }
        // 캐논이 지닌 값
        SetAiStateSearch();
    }

    #region TargetSetting
    // 타겟의 데이터를 set한다. 인자가 들어오지 않는다면 적의 네서스가 타겟이 된다
    public void SetTarget(DestroyableUnit unitt)
    {
        // 타겟이 찾아졌으면 타겟으로 설정
        if(unitt==null)
        {
            // With nothing detected, the cannon aims at the opposing Nexus, so SearchUpdate always
            // has a target to measure against.
            if (isPlayerUnit)
            {
                target = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus;
            }
            else
            {
                target = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus;
            }
            return;
        }
        else
        {
            target = unitt;
        }
    }
    #endregion TargetSetting

    #region Update
    void SearchUpdate()
    {
        SetTarget(myDetector.GetNearestUnit());
        // SetAiStateAttack is reached only from the Search state, so each transition starts one
        // shootCoroutine.
        if (CalDistanceWithDestroyableUnit())
        {
            SetAiStateAttack();
        }
    }

    public void TutoModeOn()
    {
        TutoMode = true;
    }
    // 대기시간
    IEnumerator shootCoroutine()
    {
        // The first shot comes 3 seconds after entering Attack, except in TutoMode.
        if (!TutoMode)
        {
            yield return new WaitForSeconds(3.0f);
        }

        while (true)
        {
            // 1가지 경우는 기다리고 바로공격
            if (myRangeAttackInfo.Length == 1)
            {
                // While stopped, the loop yields one frame at a time and checks again.
                if (isStop)
                {
                    yield return null;
                }
                else
                {
                    ShootMissileToTarget(0);
                    yield return new WaitForSeconds(3.0f);
                }
            }
            else // 2개 이상의 경우는 0.1초 간격으로 발사한다.
            {
                if (isStop)
                {
                    yield return null;
                }
                else
                {
                    // A volley splits Power evenly. For example, Power 30 over 3 launchers gives
                    // 10 per missile, fired 0.1 s apart, then a 2.7 s wait, so each cycle lasts
                    // 3.0 s, like the single-launcher case. isStop is checked only between
                    // volleys.
                    for (int i = 0; i < myRangeAttackInfo.Length; i++)
                    {
                        ShootMissileToTarget(i, Power / myRangeAttackInfo.Length);
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(2.7f);
                }
            }
        }
    }
    // Aicannon의  미사일 발사 함수!
    // target = 현재 타겟으로 삼는 유닛

    void ShootMissileToTarget(int n)
    {
        // A dead target sends the cannon back to Search, which stops shootingC; no missile is
        // fired, and the next Update picks a new target.
        if(target.HP <= 0.0f)
        {
            SetAiStateSearch();
            return;
        }

        Singleton<SoundManager>.GetInstance.redCanonFireSound.Play();
        // The missile comes from the launcher's pool, is placed and rotated like its launch
        // transform, and carries the full Power.
        Projecttile MyTmpMissile = myRangeAttackInfo[n].myProjectTilePoolManager.PopObject();
        MyTmpMissile.ActiveObject(myRangeAttackInfo[n].missileStartTrf.position,null);
        MyTmpMissile.SetPower(Power);
        MyTmpMissile.myTrf.eulerAngles = myRangeAttackInfo[n].missileStartTrf.eulerAngles;
        MyTmpMissile.ShootToTarget(target,myRangeAttackInfo[n].Speed);
    }

    // 2개이상 나갈때 각 미사일당 공격력이 다르다
    void ShootMissileToTarget(int n,float rePower)
    {
        if (target.HP <= 0.0f)
        {
            SetAiStateSearch();
            return;
        }
        Singleton<SoundManager>.GetInstance.redCanonFireSound.Play();
        Projecttile MyTmpMissile = myRangeAttackInfo[n].myProjectTilePoolManager.PopObject();
        MyTmpMissile.ActiveObject(myRangeAttackInfo[n].missileStartTrf.position, null);
        MyTmpMissile.SetPower(rePower);
        MyTmpMissile.myTrf.eulerAngles = myRangeAttackInfo[n].missileStartTrf.eulerAngles;
        MyTmpMissile.ShootToTarget(target, myRangeAttackInfo[n].Speed);
    }

    void AttackUpdate()
    {
        // Runs every frame while attacking, even while isStop is set. Range is not rechecked here.
        // Attack ends only when a shot finds the target's HP at or below zero, or through
        // SetUnitStateIdle or SetAiStateDeath.
        Vector3 targetDir = target.myTrf.position - transform.position;
        targetDir.y = 0;
        // The turn from the base transform's forward is applied to the base's rotation, and only
        // the turret part turns. Height is ignored.
        Quaternion destRot = Quaternion.FromToRotation(transform.forward, targetDir) * transform.rotation;
        // Lerp with 10 × deltaTime closes about a sixth of the remaining angle per frame at 60
        // fps, so the turret turns smoothly instead of snapping.
        rotateTrf.rotation = Quaternion.Lerp(rotateTrf.rotation, destRot, 10 * Time.deltaTime);
    }

    bool CalDistanceWithDestroyableUnit()
    {
        // Distance is measured on the XZ plane using local positions.
        Vector3 myPos = myTrf.localPosition;
        myPos.y = 0.0f;
        Vector3 targetPos = target.myTrf.localPosition;
        targetPos.y = 0.0f;
        float distance = Vector3.Distance(myPos, targetPos);
        float MixedRadius = AttackRadius + target.attackedableRadius;
        // The target's own radius is added. With AttackRadius 16 and attackedableRadius 2, a
        // target 17.9 units away is in range and one at exactly 18 is not.
        if (distance < MixedRadius)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void Update()
    {
        // 타겟이 찾아졌는지
        if (myCannonState == AICannonState.Search)
        {
            SearchUpdate();
        }
        // 회전을 해야한다.
        else if (myCannonState == AICannonState.Attack)
        {
            AttackUpdate();
        }

    }
    #endregion Updatee

    #region LevelSetting
    // 공격력 체력 세팅
    public override void SetLevel(int targetLevel)
    {
        AiUnitStatus myBuildStatus = Singleton<GameControllUIPanel>.GetInstance.GetBuildStatus(ColorEnum.Red);
        // Base power and base HP both use the Red build status scaled by the same size multiplier.
        this.level1Power = myBuildStatus.Level1Power * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        this.powerGrowthRate = myBuildStatus.PowerGrowthRate;

        this.myDestroyableUnit.level1HP = myBuildStatus.Level1Hp * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        this.hpGrowthRate = myBuildStatus.HpGrowthRate;

        // The tutorial ignores targetLevel and the gem bonus and uses level-1 values.
        if (Singleton<GameManager>.GetInstance.isTutorialScene)
        {
            this.Power = this.level1Power;
            this.myDestroyableUnit.FullHP = this.myDestroyableUnit.level1HP;
        }
        else
        {
            // Power and FullHP grow linearly with level. For example, level1Power 10 with growth
            // 0.2 at level 5 gives 10 × 2 = 20. Player cannons are also multiplied by the Red gem
            // percentage.
            if (isPlayerUnit)
            {
                this.Power = level1Power * Singleton<ValueManager>.GetInstance.GetGemPercantage(ColorEnum.Red) * (1.0f + targetLevel * powerGrowthRate);
            }
            else
            {
                this.Power = level1Power * (1.0f + targetLevel * powerGrowthRate);
            }

            if (isPlayerUnit)
            {
                this.myDestroyableUnit.FullHP = myDestroyableUnit.level1HP * Singleton<ValueManager>.GetInstance.GetGemPercantage(ColorEnum.Red) * (1.0f + targetLevel * hpGrowthRate);
            }
            else
            {
                this.myDestroyableUnit.FullHP = myDestroyableUnit.level1HP * (1.0f + targetLevel * hpGrowthRate);
            }
        }
    }

    // 유닛상태를 탐색 상태로 변경
    public override void SetUnitStateIdle()
    {
        // Returning to Search stops any volley, and the cannon resumes searching on the next
        // Update.
        SetAiStateSearch();
    }
    #endregion LevelSetting

    public override void StopOn()
    {
        isStop = true;
    }

    public override void StopOff()
    {
        isStop = false;
    }
}
