/*
 * Drives a one-shot exploding unit that can belong to either side. DoGen sets the meshes and
 * orientation for the side and starts DoBlank, which checks every frame for the nearest opposing
 * unit inside the splash area. Once it finds one, or once the game is no longer running, DoBlank
 * starts DoBoom and flashes between the shell renderer and the light object. DoBoom waits
 * startDelayTime, stops the flashing and calls Boom, which damages the area and disables the unit.
 * DoGen and SetUnitStateIdle both read blankCor and boomCor to stop a countdown that is already
 * running.
 */
using UnityEngine;
using System.Collections;

public class AIBlueBox : AIObject
{
    public int sizeLevel;
    public Transform myTrf;
    public UnitInfo myUnitInfo;
    /// <summary>
    /// Seconds between renderer toggles after a target is seen. With 0.1 here and startDelayTime
    /// 1.0, the box flips about ten times before it explodes.
    /// </summary>
    public float blankGap = 0.1f;
    public float startDelayTime = 1.0f;
    public MeshFilter BaseRendererFilter;
    public float powerGrowthRate = 0.2f;

    // 내 컬러가 어떤색깔인지 알아야 데미지 계산이 된다
    private bool isPlayerUnit;
    /// <summary>
    /// True while the shell renderer is showing; ChangeRen flips it on each toggle.
    /// </summary>
    private bool isOriginForm;

    public Mesh playerBaseMesh;
    public Mesh enemyBaseMesh;

    public MeshRenderer originRen;
    public Transform LightTrf;
    public GameObject lightRen;

    private Coroutine blankCor;
    private Coroutine boomCor;

    public SplashAttackInfo blueBoxDamageInfo;

    #region ViewSetting
    public override void DoGen(bool isPlayers)
    {
        myTrf = transform;

        isPlayerUnit = isPlayers;
        // Both coroutines are stopped first so a reused object never runs a leftover countdown
        // next to the new one.
        if (blankCor != null)
        {
            StopCoroutine(blankCor);
        }
        if (boomCor != null)
        {
            StopCoroutine(boomCor);
        }
        blankCor = StartCoroutine(DoBlank());

        // 플레이어 파랑 캐릭터 생성시
        if (isPlayers)
        {
            LightTrf.localEulerAngles = Vector3.zero;
            // Player boxes tilt the body -90 degrees around X and keep the light upright; enemy
            // boxes do the opposite.
            myTrf.localEulerAngles = Vector3.left*90;
            BaseRendererFilter.mesh = playerBaseMesh;
        }
        else  // 적 파랑 캐릭터 생성시
        {
            myTrf.localEulerAngles = Vector3.zero;
            LightTrf.localEulerAngles = Vector3.left * 90;
            BaseRendererFilter.mesh = enemyBaseMesh;
        }
    }

    // 스탑2개 가대기
    public override void DoStun(float stunTime)
    {
    }
    #endregion ViewSetting

    public override bool GetIsPalyerUnit()
    {
        return isPlayerUnit;
    }

    // 가까운 적이 나타나면 껌뻑 인다
    IEnumerator DoBlank()
    {
        DestroyableUnit tmpUnit = null;
        originRenOn();
        while (true)
        {
            if (isPlayerUnit)
            {
                tmpUnit = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.GetNearestUnit(myTrf.position,blueBoxDamageInfo.Area);
                if(tmpUnit!=null)
                {
                    break;
                }
            }
            else
            {
                tmpUnit = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.GetNearestUnit(myTrf.position, blueBoxDamageInfo.Area);
                if (tmpUnit != null)
                {
                    break;
                }
            }
            // The search also ends when the game is NotGaming, so a box that is still waiting
            // explodes once play stops.
            if(Singleton<GameManager>.GetInstance.gameState == GameState.NotGaming)
            {
                break;
            }
            yield return null;
        }
        boomCor = StartCoroutine(DoBoom());
        // This loop never exits by itself; DoBoom stops blankCor after startDelayTime.
        while (true)
        {
            yield return new WaitForSeconds(blankGap);
            ChangeRen();
        }       
    }

    // 깜빡임 => 터트리기
    IEnumerator DoBoom()
    {
        yield return new WaitForSeconds(startDelayTime);
        StopCoroutine(blankCor);
        Boom();
    }

    void Boom()
    {
        SplashDamageAttack();
        // Only the sound depends on the Gaming state; damage, the particle and DisableObject
        // happen in any state.
        if (Singleton<GameManager>.GetInstance.gameState == GameState.Gaming)
        {
            Singleton<SoundManager>.GetInstance.blueBoxBoomSound.Play();
        }
        ParticleObject tmp = blueBoxDamageInfo.myParticlePool.PopObject();
        tmp.ActiveObject(transform.position, null, true);
        // 삭제
        myUnitInfo.DisableObject();            
    }

    public void SplashDamageAttack()
    {
        System.Collections.Generic.List<DestroyableUnit> DamagedUnits;
        if (isPlayerUnit)
        {
            DamagedUnits = Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(transform.position, blueBoxDamageInfo.Area);
        }
        else
        {
            DamagedUnits = Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.getSplashDamageUnits(transform.position, blueBoxDamageInfo.Area);
        }

        // Each unit that the opposing side's list returns for this position and Area takes the
        // full Power. An empty list deals no damage.
        for (int i = 0; i < DamagedUnits.Count; i++)
        {
            DamagedUnits[i].BeAttacked(blueBoxDamageInfo.Power);
        }
    }

    // 상태 변경
    void ChangeRen()
    {
        if (isOriginForm)
        {
            lightRenOn();
        }
        else
        {
            originRenOn();
        }
    }

    //껍질 렌더러를 켠다
    void originRenOn()
    {
        isOriginForm = true;
        originRen.enabled = true;
        lightRen.SetActive(false);
    }

    // 빛 렌더러를 켠다
    void lightRenOn()
    {
        isOriginForm = false;
        originRen.enabled = false;
        lightRen.SetActive(true);
    }

    // 공격력정보 세팅
    public override void SetLevel(int targetLevel)
    {
        AiUnitStatus myBuildStatus = Singleton<GameControllUIPanel>.GetInstance.GetBuildStatus(ColorEnum.Blue);
        // level1Power is the Blue build's base power scaled by this size's multiplier. For
        // example, Level1Power 10 with a multiplier of 2 gives 20.
        this.blueBoxDamageInfo.level1Power = myBuildStatus.Level1Power * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[sizeLevel].multiplePower;
        this.powerGrowthRate = myBuildStatus.PowerGrowthRate;

        // Power grows linearly with level. For an enemy, level1Power 20 with growth 0.2 at level 3
        // gives 20 × 1.6 = 32. Player boxes are also multiplied by the Blue gem percentage.
        if (isPlayerUnit)
        {
            this.blueBoxDamageInfo.Power = blueBoxDamageInfo.level1Power * Singleton<ValueManager>.GetInstance.GetGemPercantage(ColorEnum.Blue) * (1.0f + targetLevel * powerGrowthRate);
        }
        else
        {
            this.blueBoxDamageInfo.Power = blueBoxDamageInfo.level1Power * (1.0f + targetLevel * powerGrowthRate);
        }
    }

    // 유닛상태를 Idle로 변경
    public override void SetUnitStateIdle()
    {
        // Stops both the search/flash and the pending explosion, so an idle box is removed without
        // dealing damage.
        if (blankCor != null)
        {
            StopCoroutine(blankCor);
        }
        if (boomCor != null)
        {
            StopCoroutine(boomCor);
        }
        myUnitInfo.DisableObject();
    }

    public override void StopOn()
    {
    }

    public override void StopOff()
    {
    }
}
