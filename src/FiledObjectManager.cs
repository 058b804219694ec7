/*
 * Scene-wide holder for both sides' DestroyableUnitsInfo, the chain of nexus levels, and the nexus
 * HP and price formulas. Awake prepares the splash buffers and loads the balance values before
 * each nexus receives its level. GameManager calls PushAll, the DestroyAll pair and PlayerNexusSet
 * around round starts and ends. NexusLevel is persisted through IntSaver and indexes levelNexuses.
 */
using UnityEngine;

public class FiledObjectManager : Singleton<FiledObjectManager>
{
    public GenArea myGenArea;

    public DestroyableUnitsInfo PlayerDestroyableUnitsInfo;
    public DestroyableUnitsInfo EnemyDestroyableUnitsInfo;

    public UpgradeLevelInformation myPriceBalanceInfo;

    public IntSaver NexusLevel;
    public AINexus[] levelNexuses;
    public HPBar playerNexusHpBar;
    public HPBar enemyNexusHpBar;

    /***
     * nexus Info about Upgrade
     * 
    ***/
    public float nexusOriginHP = 500f;
    public float levelRate = 0.1f;
    public float nexusOriginPrice = 300f;
    public float PriceRate = 0.1f;

    void Awake()
    {
        // These create the buffers that getSplashDamageUnits clears; without them, that call would
        // hit a null list.
        PlayerDestroyableUnitsInfo.TmpListInit();
        EnemyDestroyableUnitsInfo.TmpListInit();

        NexusInfoSetting(GameControllUIPanel.GetInstance.myPowerInformations.NexusHpBalance, myPriceBalanceInfo.NexusUpgradePriceBalance);

        for (int i = 0; i < levelNexuses.Length; i++) {
            // Each nexus is given its array index as its level.
            levelNexuses[i].SetLevel(i);
        }
    }

    public float GetAreaZValue() {
        // Linear mapping, e.g. NowGenArea 3 gives 3 * 8 - 74 = -50.
        return myGenArea.NowGenArea * 8 + -74;

    }

    public void PushAll() {
        // Pending callbacks run once and are then cleared, so a later PushAll does not repeat
        // them.
        if(GameManager.GetInstance.callDelegates != null) {
            GameManager.GetInstance.callDelegates();
            GameManager.GetInstance.callDelegates = null;
        }
        myGenArea.Init();
        PlayerDestroyableUnitsInfo.PushAll();
        EnemyDestroyableUnitsInfo.PushAll();
    }

    public void DestroyAllEnemy()
    {
        PlayerDestroyableUnitsInfo.IdleAll();
        EnemyDestroyableUnitsInfo.DestroyAll();
    }

    public void DestroyAllPlayer()
    {
        PlayerDestroyableUnitsInfo.DestroyAll();
        EnemyDestroyableUnitsInfo.IdleAll();
    }

    public void PlayerNexusSet() {
        for (int i = 0; i < levelNexuses.Length; i++) {
            levelNexuses[i].gameObject.SetActive(false);
        }
        // Levels beyond the array fall back to the last nexus, e.g. level 5 with three nexuses
        // activates index 2.
        if (NexusLevel.GetValue() < levelNexuses.Length) {
            levelNexuses[NexusLevel.GetValue()].DoGen(true);
        } else {
            levelNexuses[levelNexuses.Length - 1].DoGen(true);
        }
    }

    public AINexus GetTargetNexus() {
        // Unlike PlayerNexusSet this does not clamp, so NexusLevel must already be a valid index.
        return levelNexuses[NexusLevel.GetValue()];
    }

    public AINexus GetNextNexus() {
        if(levelNexuses.Length > NexusLevel.GetValue() + 1) {
            return levelNexuses[NexusLevel.GetValue() + 1];
        } else {
            return null;
        }
    }
    public bool isNotLastNexus() {
        if(NexusLevel.GetValue() < levelNexuses.Length - 1) {
            return true;
        } else {
            return false;
        }
    }

    public void UpgradeNexus() {
        NexusLevel.SetValue(NexusLevel.GetValue() + 1);
    }

    public void NexusInfoSetting(NexusStatus ns, LvUpPrice lp) {
        nexusOriginHP = ns.Level1Hp;
        levelRate = ns.HpGrowthRate;
        nexusOriginPrice = lp.Level1Price;
        PriceRate = lp.PriceGrowthRate;
    }

    public float levelToHP(int level) {
        // Grows linearly: with 500 HP and a rate of 0.1, level 2 gives 500 + 500 * 0.1 * 2 = 600.
        return nexusOriginHP + nexusOriginHP * levelRate * level;
    }

    public int levelToPrice(int level) {
        float f = nexusOriginPrice;
        // Level 1 costs the base price. With 300 and a rate of 0.1, level 3 gives 300 + 300 * 2 *
        // 0.1 = 360, truncated to int.
        int i = (int)(f + (f * (level - 1) * PriceRate));
        return i;
    }
}
