/*
 * Spawns enemies without end: the Start coroutine picks a random point at height 0 inside the XZ
 * box spanned by MinV2 and MaxV2, pulls a unit from a randomly chosen pool, and waits GenGap
 * seconds before the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomGenerator : MonoBehaviour
{
    public UnitPoolManager[] enemyCardInfos;
    public Transform MaxV2;
    public Transform MinV2;
    public float GenGap;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        while (true)
        {
            RandomEnemyGen(new Vector3(Random.Range(MinV2.position.x, MaxV2.position.x), 0, Random.Range(MinV2.position.z, MaxV2.position.z)));
            yield return new WaitForSeconds(GenGap);
        }
    }

    void RandomEnemyGen(Vector3 GenPosition)
    {
        int tmpInt = Random.Range(0, enemyCardInfos.Length);
        UnitInfo tmpUnitInfo = enemyCardInfos[tmpInt].PopObject();
        tmpUnitInfo.ActiveObject(GenPosition, false, null);
    }
}
