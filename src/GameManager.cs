/*
 * Persistent controller for a stage's lifecycle. It maps a chosen stage number onto the looping
 * stage range and a level bonus, then loads the stage or tutorial scene. It runs the countdown
 * that drives the rate stars and ends the round at zero. It schedules the win, lose, replay and
 * next-stage transitions after fixed delays. SetInGameInfos fills inGameInfos, which
 * StartRateErase's countdown then reads and decrements. RealStageValue, isTutorialScene and
 * gameState are shared with FiledObjectManager and GameControllUIPanel calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Sirenix.OdinInspector;

public class GameManager : Singleton<GameManager>
{
    [FoldoutGroup("LoopStage")]
    public int loopEndStage = 46;
    [FoldoutGroup("LoopStage")]
    public int loopStartStage = 6;
    [FoldoutGroup("LoopStage")]
    public int[] loopStageLevels;

    public int BonusValue = 5;

    /// <summary>
    /// The raw stage number as chosen, before loop mapping; Replay and GoNextStage build on it.
    /// </summary>
    public int RealStageValue;
    /// <summary>
    /// Level offset picked from loopStageLevels by SetPlusLevelValue.
    /// </summary>
    public int PlusLevelValue;

    [HideInInspector]
    public bool viewSuperInit = false;
    [HideInInspector]
    public bool viewStorePanel=false;

    public GameState gameState = GameState.NotGaming;
    public Vector2 dragUpPosition = new Vector2(0, 128);
    public int NowStageNumber;
    /// <summary>
    /// When this is set before this object starts, Start loads the named scene after one frame.
    /// </summary>
    public static string tmpSceneName = null;
    [HideInInspector]
    public int LastTutorialNumber;
    [HideInInspector]
    public int LastStageNumber;
    public bool isTutorialScene = false;
    public bool isBonusStage = false;
    public StageEndPanel stageEndPanel;
    public float waitTime = 3.0f;
    public InGameInfos inGameInfos;

    public float OriginTimer = 210.0f;
    public float TutorialTimer = 300.0f;

    public delegate void tmpdel();
    /// <summary>
    /// Multicast callbacks that FiledObjectManager.PushAll invokes once and then clears.
    /// </summary>
    public tmpdel callDelegates;

    /// <summary>
    /// Handle to the running countdown, kept so StopRateErase can end it.
    /// </summary>
    Coroutine eraseCor;

    /// <summary>
    /// Records the raw number, then folds numbers past loopEndStage into 6..46 using fixed
    /// constants: 47 becomes ((47 - 6) % 41) + 6 = 6, and 50 becomes 9.
    /// </summary>
    public int GetStageNumber(int buttonStageNumber) {
        RealStageValue = buttonStageNumber;
        if(buttonStageNumber <= loopEndStage) {
            return buttonStageNumber;
        }
        else {
            return ((buttonStageNumber - 6) % 41) + 6;
        }
    }

    /// <summary>
    /// Each block of 41 stages past 6 advances one slot: stages 47 to 87 use index 1 and 88 uses
    /// index 2, so loopStageLevels needs an entry for the highest stage played.
    /// </summary>
    public void SetPlusLevelValue(int buttonStageNumber) {
        if (buttonStageNumber <= loopEndStage) {
            PlusLevelValue = loopStageLevels[0];
        } else {
            PlusLevelValue = loopStageLevels[(buttonStageNumber - 6) / 41];
        }
    }

    void Start() {
        // Scales the drag threshold by screen height, e.g. 128 on a 1104-pixel screen becomes 64.
        dragUpPosition.y = dragUpPosition.y * Camera.main.pixelHeight / 2208.0f;
        print(Camera.main.pixelHeight);
        print(dragUpPosition);
        if (tmpSceneName != null) {
            StartCoroutine(debugSceneLoad());
        }
    }

    public void TutorialOn() {
        stageEndPanel.isTutorialStage = true;
        isTutorialScene = true;
    }
    public void TutorialOff() {
        stageEndPanel.isTutorialStage = false;
        isTutorialScene = false;
    }
    public void BonusModeOn() { isBonusStage = true; }
    public void BonusModeOff() { isBonusStage = false; }

    IEnumerator debugSceneLoad() {
        // Waits one frame before loading.
        yield return null;
        DebugStageSceneLoad(tmpSceneName);
    }

    //система 관련
    public void OnGamingMode() {
        gameState = GameState.Gaming;
    }

    /// <summary>
    /// Hides both nexus HP bars and leaves gaming state. True calls DestroyAllPlayer and false
    /// calls DestroyAllEnemy, then the countdown is stopped.
    /// </summary>
    public void OffGamingMode(bool isWin) {
        FiledObjectManager.GetInstance.enemyNexusHpBar.SetHpBarDisable();
        FiledObjectManager.GetInstance.playerNexusHpBar.SetHpBarDisable();
        gameState = GameState.NotGaming;
        if (isWin) {
            FiledObjectManager.GetInstance.DestroyAllPlayer();
        } else {
            FiledObjectManager.GetInstance.DestroyAllEnemy();
        }
        StopRateErase();
    }

    /// <summary>
    /// Tutorial rounds get TutorialTimer and other rounds get OriginTimer; total and remaining time
    /// start equal.
    /// </summary>
    public void SetInGameInfos() {
        float t;
        if (isTutorialScene) {
            t = TutorialTimer;
        } else {
            t = OriginTimer;
        }
        inGameInfos.TotalTimeValue = t;
        inGameInfos.nowTimeValue = t;
    }

    //Judgement 관련
    public void GameOver() {
        StartCoroutine(WaitAndLosePanelOn());
    }

    IEnumerator WaitAndLosePanelOn() {
        yield return new WaitForSeconds(waitTime);
        stageEndPanel.LosePanelOn();
    }

    IEnumerator WaitAndWinPanelOn() {
        yield return new WaitForSeconds(waitTime);
        stageEndPanel.WinPanelOn();
    }


    public void GameClear() {

        // Progress advances only outside tutorials, and only when this stage directly follows the
        // last cleared one. For example, last clear 4 and stage 5 triggers
        // LastClearStageNumberPlus, while replaying stage 3 does not.
        if (!GameManager.GetInstance.stageEndPanel.isTutorialStage && ValueManager.GetInstance.lastClearStageNumberSaver.GetValue() + 1 == RealStageValue) {
            ValueManager.GetInstance.LastClearStageNumberPlus();
        }

        StartCoroutine(WaitAndWinPanelOn());
    }

    public void GoMainScene() {
        SceneManager.LoadScene("MainTitle");
    }

    public void StageSceneLoad(int SceneName) {
        StartCoroutine(GameStartSceneario(SceneName));
    }

    IEnumerator GameStartSceneario(int SceneNumber) {
        OnGamingMode();
        //레벨 세팅
        SetPlusLevelValue(SceneNumber);
        SceneNumber = GetStageNumber(SceneNumber);
        NowStageNumber = SceneNumber;



        FiledObjectManager.GetInstance.PlayerNexusSet();

        GameControllUIPanel.GetInstance.UnitCardSlotSetCoolTimeZero();

        // Pads to three digits, so stage 7 loads "stage007" or "tutorial007".
        string tmpSN = string.Format("{0:D3}", SceneNumber);

        if (stageEndPanel.isTutorialStage) {
            GameControllUIPanel.GetInstance.GenCardLock();
            SceneManager.LoadScene("tutorial" + tmpSN);
        } else {
            GameControllUIPanel.GetInstance.GenCardUnlock();
            SceneManager.LoadScene("stage" + tmpSN);
        }
        // LoadScene completes on the next frame, so these UI calls run before the new scene is up.
        GameControllUIPanel.GetInstance.OnControllerPanel();
        GameControllUIPanel.GetInstance.CutttonOff();
        yield break;
    }

    /// <summary>
    /// Loads a scene by name, bypassing stage-number mapping and leaving tutorial mode off.
    /// </summary>
    public void DebugStageSceneLoad(string SceneName) {
        OnGamingMode();
        GameControllUIPanel.GetInstance.OnControllerPanel();

        GameControllUIPanel.GetInstance.UnitCardSlotSetCoolTimeZero();

        GameManager.GetInstance.isTutorialScene = false;

        GameControllUIPanel.GetInstance.GenCardUnlock();
        SceneManager.LoadScene(SceneName);
        FiledObjectManager.GetInstance.PlayerNexusSet();
    }

    public void StartRateErase() {
        eraseCor = StartCoroutine(RateEraseCor());
    }

    public void StopRateErase() {
        if (eraseCor != null) {
            StopCoroutine(eraseCor);
        }
    }

    /// <summary>
    /// Turns the fraction of time left into stars, never fewer than one. With 3 stars and 100 of
    /// 210 seconds left, floor(1.43) = 1 is returned as 2. A full timer gives 3, and zero time
    /// gives 1.
    /// </summary>
    public int IntRateStarCount(int RateStars) {
        float nowTime = inGameInfos.nowTimeValue;
        float totalTime = inGameInfos.TotalTimeValue;
        float timeRate = nowTime / totalTime; //1~0
        float tmpf = RateStars * timeRate;
        int tmpi = Mathf.FloorToInt(tmpf);
        if (tmpi < RateStars) {
            return tmpi + 1;
        }
        return tmpi;
    }

    /// <summary>
    /// Sets the star display, then waits out tutorials before counting. The second loop subtracts
    /// frame time each frame and, at zero, destroys the player Nexus and ends.
    /// </summary>
    IEnumerator RateEraseCor() {
        GameControllUIPanel.GetInstance.RateStarImageSet(inGameInfos.nowTimeValue, inGameInfos.TotalTimeValue);
        GameControllUIPanel.GetInstance.RateStarZero();
        while (true) {
            if (Input.GetKeyDown(KeyCode.Escape)) //esc를 누르면 설정 창 팝
            {
                GameControllUIPanel.GetInstance.SettingPanelOnOff();
            }
            // While isTutorialScene stays true the countdown never starts; yielding each frame
            // keeps the Escape check alive.
            if (GameManager.GetInstance.isTutorialScene) { yield return null; continue; }
            break;
        }
        GameControllUIPanel.GetInstance.RateStarBumping();
        while (true) {
            if (Input.GetKeyDown(KeyCode.Escape)) //esc를 누르면 설정 창 팝
            {
                GameControllUIPanel.GetInstance.SettingPanelOnOff();
            }
            inGameInfos.nowTimeValue -= Time.deltaTime;
            if (inGameInfos.nowTimeValue <= 0.0f) {
                // Running out of time ends the round through the player Nexus's destruction.
                FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo.Nexus.BeforeDestroy();
                yield break;
            } else {
                GameControllUIPanel.GetInstance.RateStarImageSet(inGameInfos.nowTimeValue, inGameInfos.TotalTimeValue);
                yield return null;
            }
        }
    }

    public void Replay() {
        StartCoroutine(RePlayC());
    }

    IEnumerator RePlayC() {
        // Re-arms isTutorialScene from the panel's flag, since SetInGameInfos, GetNearestUnit and
        // the countdown read it.
        if (stageEndPanel.isTutorialStage) {
            isTutorialScene = true;
        }

        yield return new WaitForSeconds(1.0f);
        // Reloads by the raw number, so the loop mapping and level bonus are recomputed.
        StageSceneLoad(RealStageValue);
    }

    public void GoNextStage() {
        StartCoroutine(GoNextStageC());
    }

    IEnumerator GoNextStageC() {
        if (stageEndPanel.isTutorialStage) {
            isTutorialScene = true;
        }

        yield return new WaitForSeconds(1.0f);

        // After the last tutorial, tutorial mode is switched off and play moves to stage 1;
        // otherwise the next raw number is loaded.
        if (isTutorialScene && RealStageValue == LastTutorialNumber) {
            TutorialOff();
            StageSceneLoad(1);
        } else {
            StageSceneLoad(RealStageValue + 1);
        }
    }

    /// <summary>
    /// The caller must start this as a coroutine; after one second it calls
    /// FiledObjectManager.PushAll.
    /// </summary>
    public IEnumerator DestroyAll() {
        yield return new WaitForSeconds(1f);
        FiledObjectManager.GetInstance.PushAll();
    }
}
