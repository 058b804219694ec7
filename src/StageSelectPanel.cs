/*
 * Builds and animates the stage-select screen. Init records the button counts in the game state,
 * dims and numbers the stage buttons, lights up tutorial and cleared stages, and selects a default
 * stage. It may also mark a random cleared stage as a bonus, grants the tutorial gem once, and
 * scrolls the list toward the player's progress. targetButton holds the one selected button and is
 * changed through TargetStageSet. FirstDirection slides the panels in, and MoveToStageScene slides
 * them out and loads the target stage.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectPanel : MonoBehaviour
{
    public TitleUIPannel myTitleUiPanel;
    public Sprite Stage_btn;
    public Sprite Selected_Stage_btn;
    [HideInInspector]
    public StageSelectButton targetButton;
    public RectTransform myTrf;
    public Text stageText;

    public StageSelectButton[] myTutorialStageSelectButtons;
    public StageSelectButton[] myStageSelectButtons;
    [FoldoutGroup("BonusStage")]
    public RectTransform BounsPanel;
    [FoldoutGroup("BonusStage")]
    public Text BounsPanelText;
    public RectTransform stagePanelTrf;
    public RectTransform levelUpPanelTrf;
    public RectTransform fixingPanelTrf;
    public RectTransform fixingLowButtonsTrf;
    public Image LeftCutton;
    public Image RightCutton;
    public RectTransform LeftCuttonTrf;
    public RectTransform RightCuttonTrf;
    public float sceneMoveTweenDur = 0.5f;
    /// <summary>
    /// Chance in percent of offering a bonus stage; because a roll equal to it still passes, the
    /// odds are bonusPercentage+1 out of 100.
    /// </summary>
    public int bonusPercentage = 30;

    /// <summary>
    /// Buttons per row, used to turn the cleared-stage count into a row index for scrolling.
    /// </summary>
    public int horizonCount = 5;
    public RectTransform myViewPortTrf;
    public float AddFloorValue = 246;
    public void Init()
    {

        Singleton<GameManager>.GetInstance.LastTutorialNumber = myTutorialStageSelectButtons.Length;
        Singleton<GameManager>.GetInstance.LastStageNumber = myStageSelectButtons.Length;

        Singleton<GameControllUIPanel>.GetInstance.OffControllerPanel();
        // Order matters: BasicButtonSet dims every stage button through Init, and the two calls
        // after it light up only the tutorial buttons and the unlocked stage buttons.
        BasicButtonSet();
        TutorialStageButtonSet();
        StageButtonsSet();

        GetBonusJam();
        SetButtonsPosition();



    }

    /// <summary>
    /// Once every tutorial stage has stars, the title gives the tutorial bonus gem, a single time.
    /// </summary>
    private void GetBonusJam()
    {
        if (Singleton<ValueManager>.GetInstance.GetBonusJam.GetValue())
        {
            return;
        }
        for (int _i = 0; _i < myTutorialStageSelectButtons.Length; _i++)
        {
            if (Singleton<ValueManager>.GetInstance.TutorialRRateStarLoad(_i + 1) == 0)
            {
                return;
            }
        }
        Singleton<ValueManager>.GetInstance.GetBonusJam.SetValue(true);
        myTitleUiPanel.GetTutorialBonusJam();
    }

    private void BasicButtonSet()
    {
        for (int _i = 0; _i < myStageSelectButtons.Length; _i++)
        {
            myStageSelectButtons[_i].Init(_i);
        }
    }

    private void StageButtonsSet()
    {
        int _lastClearStageNumber = Singleton<ValueManager>.GetInstance.lastClearStageNumberSaver.GetValue();

        for (int _j = 0; _j < myTutorialStageSelectButtons.Length; _j++)
        {
            myTutorialStageSelectButtons[_j].ActiveButtonWithClearInfomation();
        }
        for (int _j = 0; _j < _lastClearStageNumber; _j++)
        {
            myStageSelectButtons[_j].ActiveButtonWithClearInfomation();
        }
        // The next uncleared stage is unlocked and preselected; when all stages are cleared, the
        // last one is selected instead.
        if (_lastClearStageNumber < myStageSelectButtons.Length)
        {
            myStageSelectButtons[_lastClearStageNumber].ActiveButtonLastStage();
            myStageSelectButtons[_lastClearStageNumber].SelectButton();
        }
        else
        {
            myStageSelectButtons[_lastClearStageNumber - 1].SelectButton();
        }
        // Before any regular stage is cleared and while the tutorial gem is unclaimed, the first
        // tutorial stage without stars replaces that selection.
        if (_lastClearStageNumber == 0)
        {
            if(!Singleton<ValueManager>.GetInstance.GetBonusJam.GetValue())
            {
                for (int _j = 0; _j < myTutorialStageSelectButtons.Length; _j++)
                {
                    if (Singleton<ValueManager>.GetInstance.TutorialRRateStarLoad(_j + 1) == 0)
                    {
                        myTutorialStageSelectButtons[_j].SelectButton();
                        break;
                    }
                }
            }
          
        }
        SetBonusStage();
    }

    private void TutorialStageButtonSet()
    {
        for (int _i = 0; _i < myTutorialStageSelectButtons.Length; _i++)
        {
            myTutorialStageSelectButtons[_i].ActiveButtonWithClearInfomation();
        }
    }

    private void SetBonusStage()
    {
        int _playbleStageNumber = Singleton<ValueManager>.GetInstance.lastClearStageNumberSaver.GetValue();
        // Bonus needs at least five cleared stages, since the pick starts at index 4 (stage 5).
        if (_playbleStageNumber < 5)
        {
            return;
        }
        // Random.Range with ints excludes 100, so rolls run from 0 to 99, and the bonus appears
        // when the roll is at most bonusPercentage.
        if (Random.Range(0, 100) > bonusPercentage)
        {
            return;
        }
        BounsPanel.gameObject.SetActive(true);
        int _bonusValue = 2;
        // The upper bound is exclusive, so only cleared stages from index 4 (stage 5) onward can
        // be chosen; with exactly 5 cleared, index 4 is returned.
        int _bonusStageNumber = Random.Range(4, _playbleStageNumber);
        // MoveToStageScene reads this flag and switches bonus mode on when this button is the one
        // started.
        myStageSelectButtons[_bonusStageNumber].isBonusStage = true;
        Singleton<GameManager>.GetInstance.BonusValue = _bonusValue;
        // The badge is reparented under the chosen button and placed at its anchor there, so it
        // moves with that button.
        BounsPanel.parent = myStageSelectButtons[_bonusStageNumber].GetComponent<RectTransform>();
        BounsPanel.anchoredPosition = Vector2.zero;
        BounsPanelText.text = "X" + _bonusValue;
    }

    public void TargetStageSet(StageSelectButton _btn)
    {
        // Only one button shows the selected sprite: the previous target is reset before the new
        // one is stored.
        if (targetButton != null)
        {
            targetButton.DisableTargetButton();
        }
        // Tutorial stages are labelled with a T prefix, for example T2, based on GameManager's
        // tutorial-scene flag.
        if (Singleton<GameManager>.GetInstance.isTutorialScene)
        {
            stageText.text = "T" + _btn.myStageValue;
        }
        else
        {
            stageText.text = _btn.myStageValue.ToString();
        }
        targetButton = _btn;
    }


    public void FirstDirection()
    {
        // Panels start off-screen: the low buttons 640 below, the fixing panel 2048 to the left
        // and the stage panel 2048 to the right, so the tweens in firstUiOn slide them to their
        // rest positions.
        fixingLowButtonsTrf.anchoredPosition = Vector2.up * -640;
        fixingPanelTrf.anchoredPosition = Vector2.right * -2048;
        stagePanelTrf.anchoredPosition = Vector2.right * 2048;
        // viewSuperInit is set on the first call, so the curtain intro plays once and later visits
        // go straight to the slide-in.
        if(Singleton<GameManager>.GetInstance.viewSuperInit)
        {
            firstUiOn();
        }
        else
        {
            Singleton<GameManager>.GetInstance.viewSuperInit = true;
            // Curtains shrink from 4x to normal size with a bounce over 1.5 seconds; only the
            // right curtain's completion starts the next step, half a second later.
            LeftCuttonTrf.localScale = Vector2.one * 4;
            RightCuttonTrf.localScale = Vector2.one * 4;
            Singleton<GameControllUIPanel>.GetInstance.FirstHide();
            LeftCuttonTrf.DOScale(1, 1.5f).SetEase(Ease.OutBounce);
            RightCuttonTrf.DOScale(1, 1.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                StartCoroutine(firstUiOnCor());
            });
        }
    }

    IEnumerator firstUiOnCor()
    {
        yield return new WaitForSeconds(0.5f);
        firstUiOn();
    }

    void firstUiOn()
    {
        LeftCutton.DOFade(0, 0.5f).SetEase(Ease.Linear);
        RightCutton.DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() => 
        {
            Singleton<GameControllUIPanel>.GetInstance.FirstShow();
            fixingLowButtonsTrf.DOAnchorPosY(125, sceneMoveTweenDur, false).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // A pending store request is cleared before the store opens, so it opens once,
                // after the low buttons have arrived.
                if (Singleton<GameManager>.GetInstance.viewStorePanel)
                {
                    Singleton<GameManager>.GetInstance.viewStorePanel = false;
                    myTitleUiPanel.StorePanelTween();
                }
            });
            fixingPanelTrf.DOAnchorPosX(0, sceneMoveTweenDur, false).SetEase(Ease.OutBack).SetDelay(0.1f);
            stagePanelTrf.DOAnchorPosX(0, sceneMoveTweenDur, false).SetEase(Ease.OutBack).SetDelay(0.2f);
        });
    }


    public void MoveToStageScene()
    {
        if (targetButton != null)
        {
            if (targetButton.isBonusStage)
            {
                Singleton<GameManager>.GetInstance.BonusModeOn();
            }
            else
            {
                Singleton<GameManager>.GetInstance.BonusModeOff();
            }
            // The exit direction depends on which title panel is showing: the stage panel leaves
            // to the left when stage select is open, and otherwise the level-up panel leaves to
            // the right.
            if (myTitleUiPanel.myTitleUIPannelState == TitleUIPannelState.StageSelect)
            {
                stagePanelTrf.DOAnchorPosX(-2048, sceneMoveTweenDur, false).SetEase(Ease.InBack);
                fixingPanelTrf.DOAnchorPosX(2048, sceneMoveTweenDur, false).SetEase(Ease.InBack).SetDelay(0.1f);
                // The scene loads only after the last, most delayed tween finishes, so the exit
                // animation plays out first.
                fixingLowButtonsTrf.DOAnchorPosY(-640, sceneMoveTweenDur, false).SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(() =>
                {
                    Singleton<GameManager>.GetInstance.StageSceneLoad(targetButton.myStageValue);
                });
            }
            else
            {
                levelUpPanelTrf.DOAnchorPosX(2048, sceneMoveTweenDur, false).SetEase(Ease.InBack);
                fixingPanelTrf.DOAnchorPosX(-2048, sceneMoveTweenDur, false).SetEase(Ease.InBack).SetDelay(0.1f);
                fixingLowButtonsTrf.DOAnchorPosY(-640, sceneMoveTweenDur, false).SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(() =>
                {
                    Singleton<GameManager>.GetInstance.StageSceneLoad(targetButton.myStageValue);
                });
            }
        }
    }

    public void SetButtonsPosition()
    {
        int totalColum = myStageSelectButtons.Length / horizonCount;
        int _myStageColum = Singleton<ValueManager>.GetInstance.lastClearStageNumberSaver.GetValue() / horizonCount;
        // Rows count from zero, and the list scrolls only from row index 3 onward. With 5 per row
        // and 17 cleared, the row is 3, so the view moves up 246 * (3-2) = 246.
        if (_myStageColum > 2)
        {
            myViewPortTrf.anchoredPosition = Vector2.up * AddFloorValue * (_myStageColum - 2);
        }
    }
}
