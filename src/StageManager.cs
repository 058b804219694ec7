/*
 * Starts a stage. When the game manager singleton is present, Start sets up the enemy nexus, the
 * in-game info and both nexus HP bars, calls StartRateErase and sends stage analytics. When it is
 * absent, Awake first reloads through scene index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class StageManager : MonoBehaviour
{
    public AINexus EnemyNexus;

    public int rewardMoney = 100;

    private void Awake()
    {
        if (GameManager.GetInstance == null)
        {
            StartCoroutine(SceneTest());
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Opened directly: SceneTest loads the game manager first, and it opens this stage again.
        if (GameManager.GetInstance == null)
        {
            return;
        }

        DoAddNexus();

        GameManager.GetInstance.SetInGameInfos();

        HpBarPostionOn();

        GameManager.GetInstance.StartRateErase();

        if (GameManager.GetInstance.isTutorialScene)
        {
            // CheckTutorialStageFirst marks the stage as tried and returns the earlier state, so
            // this event goes out only on each tutorial stage's first start.
            if(!ValueManager.GetInstance.CheckTutorialStageFirst(GameManager.GetInstance.RealStageValue))
            {
                GoogleAnalyticsV3.instance.LogEvent("STGAE_TRACKING", "STAGE_START_FIRST", "Tutorial Stage Name: " + GameManager.GetInstance.RealStageValue, 0);
            }
        }
        else
        {
            // The count is raised before it is logged, so the value sent includes this attempt:
            // the third start logs 3.
            ValueManager.GetInstance.PlusGetStrageTryCount(GameManager.GetInstance.RealStageValue);
            if (!ValueManager.GetInstance.CheckStageFirst(GameManager.GetInstance.RealStageValue))
            {
                GoogleAnalyticsV3.instance.LogEvent("STGAE_TRACKING", "STAGE_START_FIRST", "Stage Name: " + GameManager.GetInstance.RealStageValue, 0);
            }
            GoogleAnalyticsV3.instance.LogEvent("STGAE_TRACKING", "STAGE_TRY_COUNT", "Stage Name: " + GameManager.GetInstance.RealStageValue, ValueManager.GetInstance.GetStrageTryCount(GameManager.GetInstance.RealStageValue));
        }
    }

    public void DoAddNexus()
    {
        EnemyNexus.DoGen(false);
        EnemyNexus.SettLevelInformation();
    }

    void HpBarPostionOn()
    {
        // Both nexus objects need an AINexus component here.
        FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.Nexus.GetComponent<AINexus>().SetHpBarPosition();
        FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.Nexus.GetComponent<AINexus>().SetHpBarPosition();
    }

    IEnumerator SceneTest()
    {
        string tmp = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(1);
        // LoadScene takes effect on the next frame, so this still reads the stage's own name
        // before scene 1 replaces it.
        GameManager.tmpSceneName = SceneManager.GetActiveScene().name;
        yield return null;
        SceneManager.LoadScene(tmp);
    }
}
