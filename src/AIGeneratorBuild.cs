/*
 * Spawns enemy units at random points around a building on a repeating timer and sets the
 * building's HP from the current level. Start calls DoGen, which reads the level from GameManager,
 * initialises the DestroyableUnit, sets HP through SetLevel and, outside the tutorial scene,
 * restarts the GenStart coroutine. GenStart picks a random entry of myGenInfos, spawns that
 * entry's unit within GenArea of the building, then waits that entry's genTime. StopOn and StopOff
 * only pause and resume the loop through isStop. StopCor and SetUnitStateIdle end the loop for
 * good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIGeneratorBuild : AIObject {
    public float GenArea = 10f;
    public DestroyableUnit myDestroyableUnit;
    public bool isPlayers;
    public int Level;
    /// <summary>
    /// Handle of the running spawn loop. DoGen stops the previous loop before it starts a new one,
    /// so calling it again does not leave two loops spawning.
    /// </summary>
    private Coroutine GenCor;
    public PoolManagerAndFloat[] myGenInfos;
    private float hpGrowthRate;
    private bool isStop = false;

    void Start () {
        DoGen(isPlayers);
    }
	
	public override void DoGen(bool isPlayers) {
        Level = Singleton<GameManager>.GetInstance.PlusLevelValue;
        this.isPlayers = isPlayers;
        if (myDestroyableUnit == null) {
            myDestroyableUnit = GetComponent<DestroyableUnit>();
        }
        myDestroyableUnit.Init();
        SetLevel(Level);
        if(Singleton<GameManager>.GetInstance.isTutorialScene == false) {
            if (GenCor != null) {
                StopCoroutine(GenCor);
            }
            GenCor = StartCoroutine(GenStart());
        }
        
        Vector3 tmpP = transform.position;
        tmpP.y = 0;
        transform.position = tmpP;
    }
    /// <summary>
    /// Unlike DoGen, this does not stop GenCor first. If a loop is already running, both loops keep
    /// going and GenCor refers only to the new one.
    /// </summary>
    public void GenStartt() {
        GenCor = StartCoroutine(GenStart());
    }
    private IEnumerator GenStart() {
        // The first spawn comes one second after start. An empty myGenInfos ends the coroutine
        // before the loop begins.
        yield return new WaitForSeconds(1);
        if(myGenInfos.Length == 0) {
            yield break;
        }
        while (true) {
            // isStop is read only at the top of the loop, so a pause set during a wait takes
            // effect after that wait. While paused, the loop checks again every frame.
            if (isStop) {
                yield return null;
                continue;
            }
            int RandomIndex = Random.Range(0, myGenInfos.Length);
            // insideUnitCircle scaled by GenArea gives an x/z offset within that radius. For
            // example, (0.5, -0.2) * 10 places the unit 5 units right of and 2 units behind the
            // building.
            Vector2 tmpV2 = Random.insideUnitCircle * GenArea;
            RandomEnemyGen(transform.position + Vector3.right * tmpV2.x + Vector3.forward * tmpV2.y, RandomIndex);
            // Each delay comes from the entry just spawned, so entries with short genTime also
            // come back sooner.
            yield return new WaitForSeconds(myGenInfos[RandomIndex].genTime);
        }
    }

    private void RandomEnemyGen(Vector3 GenPosition, int index) {
        // The entry's GenColor and GenSize, cast to ints, select the card in the unit slot's drop
        // table. The unit is made at this building's Level.
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].DB_DropCardDatas.GetCardByIndexNumber((int)myGenInfos[index].GenColor, (int)myGenInfos[index].GenSize).MakeEnemyUnit(GenPosition, Level);
    }

    public void EnemyGen(Vector3 GenPosition, ColorEnum Color ,int sizeLevel) {
        // GenPosition is an offset added to the building's position here, whereas RandomEnemyGen
        // receives an absolute world position.
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].DB_DropCardDatas.GetCardByIndexNumber((int)Color, sizeLevel).MakeEnemyUnit(transform.position + GenPosition, Level);
    }

    public void StopCor() {
        ParticleObject tmp = Singleton<CommonParticleManager>.GetInstance.YellowBoomEffect.PopObject();
        tmp.ActiveObject(transform.position, 5f);
        if (GenCor != null) {
            StopCoroutine(GenCor);
        }        
    }

    public override void SetUnitStateIdle() {
        if(GenCor != null) {
            StopCoroutine(GenCor);
        }
    }

    public override void DoStun(float stunTime) {

    }

    public override bool GetIsPalyerUnit() {
        return isPlayers;
    }

    public override void SetLevel(int targetLevel) {
        AiUnitStatus buildStatus = Singleton<GameControllUIPanel>.GetInstance.GetBuildStatus(ColorEnum.Yellow);
        myDestroyableUnit.level1HP = buildStatus.Level1Hp * Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.SizeMultiplePowers[(int)SizeEnum.middle].multiplePower;
        hpGrowthRate = buildStatus.HpGrowthRate;
        // For example, with level1HP 200, hpGrowthRate 0.1 and level 3, FullHP is 200 * 1.3 = 260.
        // The base always uses the middle size multiplier.
        myDestroyableUnit.FullHP = myDestroyableUnit.level1HP * (1 + targetLevel * hpGrowthRate);

    }

    public override void StopOn() {
        isStop = true;
    }

    public override void StopOff() {
        isStop = false;
    }
}
