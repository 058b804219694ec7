/*
 * Runs a base for either side. DoGen registers it as that side's Nexus in FiledObjectManager, sets
 * its HP and picks its HP bar. For an enemy base outside the tutorial, DoGen also starts a random
 * or pattern coroutine that repeatedly makes enemy units inside a rectangle near the base. Update
 * pushes the HP rate to the bar every frame. NexusDestroy, only while Gaming, stops spawning,
 * moves the camera and shakes the base; the effect, unit removal and game over or clear come when
 * the shake ends. isStop pauses spawning.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AINexus : AIObject
{
    public bool isPlayerNexus;
    public DestroyableUnit myDestoryableUnit;
    public Sprite NexusSprite;
    public MeshFilter myMesh;
    public Mesh enemyMesh;
    public UnityEngine.AI.NavMeshObstacle myNavObstacle;
    private HPBar myHpBar;
    private ParticleObject tmp;
    public int myLevel;
    [HideInInspector]
    public int myPrice;
    public bool isLoop = true;
    /// <summary>
    /// Chooses RamdomGenStart over PatternGenStart in GenStart.
    /// </summary>
    public bool isRandomGen = true;
    public GenRectangleInfo enemyGenArea;
    public PoolManagerAndFloat[] myGenInfos;
    private Coroutine GenCor;
    /// <summary>
    /// Current position in myGenInfos for PatternGenStart.
    /// </summary>
    int index;

    private bool isStop;

    public void SettLevelInformation()
    {
        // Copies mesh, obstacle size, hit radius and magic damage rate from the levelNexuses entry
        // for PlusLevelValue. When the level runs past the array, the last entry is used; for
        // example, with 5 entries, level 7 uses index 4.
        int AllLevel = Singleton<FiledObjectManager>.GetInstance.levelNexuses.Length;
        // 네서스 레벨 정보세팅
        myLevel = Singleton<GameManager>.GetInstance.PlusLevelValue;
        if (myLevel < Singleton<FiledObjectManager>.GetInstance.levelNexuses.Length)
        {
            myMesh.mesh = Singleton<FiledObjectManager>.GetInstance.levelNexuses[myLevel].enemyMesh;
            myNavObstacle.size = Singleton<FiledObjectManager>.GetInstance.levelNexuses[myLevel].myNavObstacle.size;
            myDestoryableUnit.attackedableRadius = Singleton<FiledObjectManager>.GetInstance.levelNexuses[myLevel].myDestoryableUnit.attackedableRadius;
            myDestoryableUnit.GetMagicDamageRate = Singleton<FiledObjectManager>.GetInstance.levelNexuses[myLevel].myDestoryableUnit.GetMagicDamageRate;
        }
        else
        {
            myMesh.mesh = Singleton<FiledObjectManager>.GetInstance.levelNexuses[AllLevel-1].enemyMesh;
            myNavObstacle.size = Singleton<FiledObjectManager>.GetInstance.levelNexuses[AllLevel - 1].myNavObstacle.size;
            myDestoryableUnit.attackedableRadius = Singleton<FiledObjectManager>.GetInstance.levelNexuses[AllLevel-1].myDestoryableUnit.attackedableRadius;
            myDestoryableUnit.attackedableRadius = Singleton<FiledObjectManager>.GetInstance.levelNexuses[AllLevel-1].myDestoryableUnit.attackedableRadius;
            myDestoryableUnit.GetMagicDamageRate = Singleton<FiledObjectManager>.GetInstance.levelNexuses[AllLevel-1].myDestoryableUnit.GetMagicDamageRate;
        }
    }

    public override void DoGen(bool isPlayers)
    {
        isPlayerNexus = isPlayers;

        if (myDestoryableUnit == null)
        {
            myDestoryableUnit = GetComponent<DestroyableUnit>();
        }
        if (myMesh == null)
        {
            myMesh = GetComponent<MeshFilter>();
        }
        if (myNavObstacle == null)
        {
            myNavObstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();
        }

        if (isPlayerNexus)
        {
            // Player HP comes from NexusLevel via levelToHP; the enemy branch goes through
            // SetLevel instead. In both branches, HPSet follows the FullHP assignment.
            myDestoryableUnit.FullHP = Singleton<FiledObjectManager>.GetInstance.levelToHP( Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue());
            // 플레이어 네서스가 하나 생성 되었다고 알린다.
            Singleton<FiledObjectManager>.GetInstance.PlayerDestroyableUnitsInfo.Nexus = myDestoryableUnit;
            myDestoryableUnit.HPSet();
            myHpBar = Singleton<FiledObjectManager>.GetInstance.playerNexusHpBar;
        }
        else
        {
            // 에너미 네서스가 하나 생성되었다고 알린다.
            Singleton<FiledObjectManager>.GetInstance.EnemyDestroyableUnitsInfo.Nexus = myDestoryableUnit;
            // SetLevel reuses the current myLevel, such as the one SettLevelInformation set.
            SetLevel(myLevel);
            myDestoryableUnit.HPSet();
            myHpBar = Singleton<FiledObjectManager>.GetInstance.enemyNexusHpBar;

            // Enemy spawning starts only outside the tutorial scene.
            if(!Singleton<GameManager>.GetInstance.isTutorialScene)
            {
                GenStart();
            }
        }
        // NexusInit activates the object and snaps it to y = 0.
        NexusInit();
    }

    public void GenStart()
    {
        // 젠 정보 등록
        if (isRandomGen)
        {
            GenCor = StartCoroutine(RamdomGenStart());
        }
        else
        {
            GenCor = StartCoroutine(PatternGenStart());
        }
    }

    public void SetHpBarPosition()
    {
        myHpBar.SetHpBarPosition(Camera.main.WorldToViewportPoint(myDestoryableUnit.myTrf.position),isPlayerNexus);
    }
    void Update()
    {
        // myHpBar is assigned in DoGen, so DoGen has to run before the first Update.
        myHpBar.SetHpBarValue(myDestoryableUnit.HpRate());
    }

    public override void DoStun(float stunTime)
    {
    }

    public override bool GetIsPalyerUnit()
    {
        return this.isPlayerNexus;
    }

    public void NexusInit()
    {
        gameObject.SetActive(true);
        Vector3 vc = transform.position;
        vc.y = 0;
        transform.position = vc;
    }

    void DisableParticle()
    {
        if (tmp != null)
        {
            // Clearing tmp makes later calls do nothing.
            tmp.DisableObject();
            tmp = null;
        }
    }

    public void NexusDestroy()
    {
        // Nothing happens unless the game state is Gaming.
        if (Singleton<GameManager>.GetInstance.gameState == GameState.Gaming)
        {
            StopCor();
            Singleton<GameManager>.GetInstance.OffGamingMode(isPlayerNexus);
            // The camera moves 30 up and 30 back from the nexus over 2 s. Meanwhile the nexus
            // shakes for 2 s with strength 0.2, vibrato 30 and randomness 90, and
            // DestoryParticleOn runs when the shake completes.
            Vector3 MovePosition = this.transform.position + new Vector3(0,30,-30);
            Camera.main.transform.DOMove(MovePosition, 2.0f);
            // 네서스가 데미지 입고 파괴될때
            transform.DOShakePosition(2.0f, 0.2f, 30, 90.0f, false, false).OnComplete(DestoryParticleOn).SetEase(Ease.Linear);
        }
    }

    // 파괴된 후
    void DestoryParticleOn()
    {
        tmp = Singleton<CommonParticleManager>.GetInstance.NexusBoomEffect.PopObject();
        tmp.ActiveObject(transform.position, null, false);
        // DisableParticle is added to GameManager's callDelegates so the effect can be released
        // later.
        Singleton<GameManager>.GetInstance.callDelegates += DisableParticle;
        myDestoryableUnit.RemoveUnitInfo();
        myDestoryableUnit.AfterDestroy();

        // A destroyed player nexus loses the game; a destroyed enemy nexus clears it.
        if (isPlayerNexus)
        {
            Singleton<GameManager>.GetInstance.GameOver();
        }
        else
        {
            Singleton<GameManager>.GetInstance.GameClear();
        }
        Singleton<SoundManager>.GetInstance.nexusDestroySound.Play();
    }

    // 공격력 체력 세팅
    public override void SetLevel(int targetLevel)
    {
        myLevel = targetLevel;

        if (myDestoryableUnit == null)
        {
            myDestoryableUnit = GetComponent<DestroyableUnit>();
        }
        
        if (isPlayerNexus)
        {
            myDestoryableUnit.FullHP = Singleton<FiledObjectManager>.GetInstance.levelToHP(myLevel);
        }
        else
        {
            // Enemy HP scales with RealStageValue, not targetLevel. For example, Level1Hp 1000
            // with growth 0.1 at stage 4 gives 1000 × 1.3 = 1300, and stage 1 gives the base
            // value.
            myDestoryableUnit.FullHP = Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.EnemyNexusHpBalance.Level1Hp * (1 + (Singleton<GameManager>.GetInstance.RealStageValue - 1) * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.EnemyNexusHpBalance.HpGrowthRate);
        }
        // The price follows targetLevel for both sides.
        myPrice = Singleton<FiledObjectManager>.GetInstance.levelToPrice(myLevel);

    }

    // 대기 상태로 변경
    public override void SetUnitStateIdle()
    {
        // Stops spawning without the effect that StopCor plays.
        if(GenCor!=null)
        {
            StopCoroutine(GenCor);
        }
    }

    // 랜덤 젠시작
    private IEnumerator RamdomGenStart()
    {
        // Both spawners wait 1 s first and end at once if myGenInfos is empty.
        yield return new WaitForSeconds(1.0f);
        if(myGenInfos.Length==0)
        {
            yield break;
        }

        while (true)
        {
            // While stopped, each loop yields one frame. isStop is checked only before the wait,
            // so a spawn that is already waiting still happens.
            if (isStop)
            {
                yield return null;
                continue;
            }

            // Integer Random.Range excludes the upper bound, so the index runs from 0 to Length-1.
            // The spawn happens after that entry's genTime.
            int RandomIndex = Random.Range(0, myGenInfos.Length);

            yield return new WaitForSeconds(myGenInfos[RandomIndex].genTime);

            // The position is the nexus plus the area pivot plus a random offset inside a genWidth
            // × genHeight rectangle centred there. For example, genWidth 10 gives an X offset from
            // -5 to 5.
            EnemyGenByGenInfos(transform.position + new Vector3(enemyGenArea.PivotX, 0, enemyGenArea.PivotZ) + Vector3.right * Random.Range(-enemyGenArea.genWidth / 2, enemyGenArea.genWidth / 2) + Vector3.forward * Random.Range(-enemyGenArea.genHeight / 2, enemyGenArea.genHeight / 2), RandomIndex);
        }
    }
    // 패턴! 젠시작 index = 0 부터 차례대로! index<Length -1 일때 lopp = true 면 0 부터 다시반복, lopp = false 면 정지한다.
    private IEnumerator PatternGenStart()
    {
        yield return new WaitForSeconds(1.0f);
        index = 0;
        if (myGenInfos.Length == 0)
        {
            yield break;
        }

        while (true)
        {
            if (isStop)
            {
                yield return null;
                continue;
            }

            // Unlike the random spawner, the pattern spawns first and then waits for that entry's
            // genTime.
            EnemyGenByGenInfos(transform.position + new Vector3(enemyGenArea.PivotX, 0, enemyGenArea.PivotZ) + Vector3.right * Random.Range(-enemyGenArea.genWidth / 2, enemyGenArea.genWidth / 2) + Vector3.forward * Random.Range(-enemyGenArea.genHeight / 2, enemyGenArea.genHeight / 2), index);

            yield return new WaitForSeconds(myGenInfos[index].genTime);
            // With 3 entries, the order is 0, 1, 2, then 0 again if isLoop is set; otherwise the
            // coroutine ends.
            if(index+1 == myGenInfos.Length)
            {
                if (isLoop)
                {
                    index = 0;
                }
                else
                {
                    yield break;
                }
            }
            else
            {
                index++;
            }
        }
    }

    public void StopCor()
    {
        // This local tmp is separate from the tmp field, so DisableParticle does not release this
        // effect.
        ParticleObject tmp = Singleton<CommonParticleManager>.GetInstance.YellowBoomEffect.PopObject();
        tmp.ActiveObject(transform.position, 5);
        if(GenCor!=null)
        {
            StopCoroutine(GenCor);
        }
    }

    public void EnemyGenByGenInfos(Vector3 GenPosition,int index)
    {
        // Looks up the card by the entry's category, color and size and makes an enemy unit at
        // myLevel.
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myGenInfos[index].category].DB_DropCardDatas.GetCardByIndexNumber((int)myGenInfos[index].GenColor, (int)myGenInfos[index].GenSize).MakeEnemyUnit(GenPosition,myLevel);
    }

    // 정해진 위치에 정해진 색깔, 정해진 사이즈로 생성한다.
    public void EnemyGen(Vector3 GenPosition, ColorEnum Color, int sizeLevel)
    {
       // Always uses the Unit card category, and sizeLevel indexes the size directly.
       Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].DB_DropCardDatas.
           GetCardByIndexNumber((int)Color, sizeLevel).MakeEnemyUnit(GenPosition,myLevel);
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
