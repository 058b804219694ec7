/*
 * Drives one stage button on the stage-select screen: Init dims it and sets its number and reward,
 * and the panel's Activate calls later light it up and show its saved stars. The first tap selects
 * it, storing its reward in the game state and asking the panel to make it the target; a second
 * tap asks the panel to load the stage.
 */
using UnityEngine;
using UnityEngine.UI;


public class StageSelectButton : MonoBehaviour
{
    public bool isTutorialStage = false;
    public int myStageValue = 1;
    public Text StageText;

    public Image myImage;
    public StageSelectPanel myStageSelectPanel;
    public GameObject[] RateStarObject;

    public int ClearMoney;

    public bool isBonusStage = false;

    public Text StageFixingText;
     public GameObject jam;
    private void Awake()
    {
    }

    public void Init(int i)
    {
        DisactiveButton();
        myStageValue = i+1;
        StageText.text = myStageValue.ToString();
        // Reward grows linearly with stage number: with a growth rate of 0.5 and a level-1 price
        // of 100, stage 3 gives ((3-1)*0.5+1)*100 = 200, and the int cast drops any fraction.
        ClearMoney = (int)(((myStageValue - 1) * Singleton<ValueManager>.GetInstance.PriceBalanceValues.StageRewardPriceValues.PriceGrowthRate + 1f) * Singleton<ValueManager>.GetInstance.PriceBalanceValues.StageRewardPriceValues.Level1Price);
    }
    private void Start()
    {
        // The panel does not pass tutorial buttons through Init, so they get the flat level-1
        // reward here.
        if (isTutorialStage)
        {
            ClearMoney = (int)Singleton<ValueManager>.GetInstance.PriceBalanceValues.StageRewardPriceValues.Level1Price;
        }
    }

    public void ActiveButtonWithClearInfomation()
    {
        myImage.color = Color.white;
        StageText.color = Color.white;
        myImage.raycastTarget = true;
        if (isTutorialStage)
        {
            int _i = 0;
            for (; _i < Singleton<ValueManager>.GetInstance.TutorialRRateStarLoad(myStageValue); _i++)
            {
                RateStarObject[_i].SetActive(true);
            }
            // The gem marker is hidden once the tutorial stage has earned at least one star.
            if (_i > 0)
            {
                jam.SetActive(false);
            }
        }
        else
        {
            int _i = 0;
            for (; _i < Singleton<ValueManager>.GetInstance.RateStarLoad(myStageValue); _i++)
            {
                RateStarObject[_i].SetActive(true);
            }
        }

      
    }
    public void ActiveButtonLastStage()
    {
        myImage.color = Color.white;
        StageText.color = Color.white;
        myImage.raycastTarget = true;
        gameObject.SetActive(true);
    }

    public void DisactiveButton()
    {
        Color _color = Color.white;
        _color.a = 0.25f;
        myImage.color = _color;
        StageText.color = _color;
        // Turning off raycastTarget makes the dimmed button ignore taps.
        myImage.raycastTarget = false;
    }

    public void btn_React()
    {
        Singleton<SoundManager>.GetInstance.btnSound.Play();

        // A tap on the button that is already the panel's target starts the stage; a tap on any
        // other button only selects it.
        if (myStageSelectPanel.targetButton == this)
        {
            myStageSelectPanel.MoveToStageScene();
        }
        else
        {
            SelectButton();
        }
    }

    public void SelectButton()
    {
        if (isTutorialStage)
        {
            Singleton<GameManager>.GetInstance.TutorialOn();
        }
        else
        {
            Singleton<GameManager>.GetInstance.TutorialOff();
        }
        Singleton<GameManager>.GetInstance.inGameInfos.RewardMoney = ClearMoney;

        myImage.sprite = myStageSelectPanel.Selected_Stage_btn;
        myStageSelectPanel.TargetStageSet(this);

        StageFixingText.text = "Stage";
      
    }
     
    public void DisableTargetButton()
    {
        myImage.sprite = myStageSelectPanel.Stage_btn;
    }

}
