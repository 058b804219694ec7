/*
 * Spawns enemy units around a building, going through myGenInfos in order instead of at random.
 * DoGen initialises the DestroyableUnit, resets the pattern to its first entry and restarts the
 * GenStart coroutine, including in the tutorial scene. After each spawn the loop waits that
 * entry's genTime and then advances. After the last entry it either wraps to the start or ends,
 * depending on isLoop. SetLevel is empty, so the level never changes HP here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPartternGen : AIObject {
    public float GenArea = 10f;
    public DestroyableUnit myDestroyableUnit;
    public bool isPlayers;
    public int Level;
    private Coroutine GenCor;
    public PoolManagerAndFloat[] myGenInfos;
    public bool isLoop = true;
    private int index;
    private bool isStop = false;

    void Start() {
        DoGen(isPlayers);
    }

    public override void DoGen(bool isPlayers) {
        Level = Singleton<GameManager>.GetInstance.PlusLevelValue;
        this.isPlayers = isPlayers;
        if (myDestroyableUnit == null) {
            myDestroyableUnit = GetComponent<DestroyableUnit>();
        }
        myDestroyableUnit.Init();
        // Resetting here makes every DoGen start the pattern from the first entry, even after a
        // partial run.
        index = 0;
        if (GenCor != null) {
            StopCoroutine(GenCor);
        }
        GenCor = StartCoroutine(GenStart());

        Vector3 tmpP = transform.position;
        tmpP.y = 0;
        transform.position = tmpP;
    }
    private IEnumerator GenStart() {
        yield return new WaitForSeconds(1);
        if (myGenInfos.Length == 0) {
            yield break;
        }
        while (true) {
            // A pause set during a wait applies only after that wait. The index does not move
            // while paused, so resuming continues the pattern where it left off.
            if (isStop) {
                yield return null;
                continue;
            }
            Vector2 tmpV2 = Random.insideUnitCircle * GenArea;
            EnemyGen(transform.position + Vector3.right * tmpV2.x + Vector3.forward * tmpV2.y, index);
            yield return new WaitForSeconds(myGenInfos[index].genTime);
            // With three entries, it spawns 0, 1 and 2, then index + 1 equals 3 and either wraps
            // to 0 or ends. The wait comes before this check, so the last entry's genTime still
            // passes before a non-looping run ends.
            if(index +1 == myGenInfos.Length) {
                if (isLoop) {
                    index = 0;
                } else {
                    yield break;
                }
            } else {
                index++;
            }
        }
    }

    private void EnemyGen(Vector3 GenPosition, int index) {
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)CardCategory.Unit].DB_DropCardDatas.GetCardByIndexNumber((int)myGenInfos[index].GenColor, (int)myGenInfos[index].GenSize).MakeEnemyUnit(GenPosition, Level);
    }

    public void StopCor() {
        ParticleObject tmp = Singleton<CommonParticleManager>.GetInstance.YellowBoomEffect.PopObject();
        tmp.ActiveObject(transform.position, 5f);
        if (GenCor != null) {
            StopCoroutine(GenCor);
        }
    }
    public override void SetUnitStateIdle() {
        StopCoroutine(GenCor);
    }

    public override void DoStun(float stunTime) {

    }

    public override bool GetIsPalyerUnit() {
        return isPlayers;
    }

    public override void SetLevel(int targetLevel) {
        
    }

    public override void StopOn() {
        isStop = true;
    }

    public override void StopOff() {
        isStop = false;
    }
}
