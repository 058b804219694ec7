/*
 * Central UI controller, reached through its Singleton, holding the unit card slots and power
 * balance tables that other panels read by enum index. It runs bulk operations over every slot and
 * animates the rating stars, the two curtain panels, the coin and setting widgets and the rate-us
 * popup with DOTween. On Start it also scales the EventSystem drag threshold to the screen's DPI.
 * unitCardSlots and the balance lists are indexed by casting CardCategory or ColorEnum to int, so
 * their order has to match those enums.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControllUIPanel : Singleton<GameControllUIPanel>
{

    public UnitPowerInformations myPowerInformations;

    public UnitCardSlot[] unitCardSlots;

    private const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem;

    [SerializeField]
    private float dragThresholdCM = 0.5f;

    public GameObject ControllerPanel;
    public Image[] RateStars;
    public Image[] RateStarsBackGround;

    public RectTransform LeftCutton;
    public GameObject BT;

    public RectTransform RightCutton;
    public GameObject TS;

    public bool isCuttonON;

    public GameObject TouchLockPanel;

    public RectTransform SettingButton;

    public NoAdsPopUp noAdsPopUp;
    public TutorialPanel tutorialPanel;

    /// <summary>
    /// Converts a physical distance into pixels: 0.5 cm on a 326 dpi screen gives 0.5 * 326 / 2.54
    /// ≈ 64.2, truncated to 64 pixels.
    /// </summary>
    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

	void Start ()
	{
        CheckIOS();
        Singleton<ValueManager>.GetInstance.LoadGrapicQuality();
        SetDragThreshold();

        if (Singleton<IapManager>.GetInstance.DUCK_NOADS)
        {
            print("dd");
            Singleton<ValueManager>.GetInstance.NoAdsSaver.SetValue(true);
        }
        
    }

    /// <summary>
    /// For each slot the levels are loaded first and the cool time is set afterwards, so the cool
    /// time step sees the freshly loaded values.
    /// </summary>
    public void LoadAllLevelValues()
    {
        for (int i = 0; i < unitCardSlots.Length; i++)
        {
            unitCardSlots[i].DB_DropCardDatas.LoadLevelValues();
            unitCardSlots[i].SetCoolTimeByLevel();
        }
    }

    public void LoadAllEquipValues()
    {
        for (int i = 0; i < unitCardSlots.Length; i++)
        {
            unitCardSlots[i].DB_DropCardDatas.LoadEquipValues();
        }
    }

    public void UnitCardSlotSetCoolTimeZero()
    {
        for (int i = 0; i < unitCardSlots.Length; i++)
        {
            unitCardSlots[i].SetCoolTimeZero();
        }
    }

    public void GenCardLock()
    {
        for (int i = 0; i < unitCardSlots.Length; i++)
        {
            unitCardSlots[i].isGenUnlock = false;
        }
    }

    public void GenCardUnlock()
    {
        for (int i = 0; i < unitCardSlots.Length; i++)
        {
            unitCardSlots[i].isGenUnlock = true;
        }
    }

    public void ClearAllCard()
    {
        for (int i = 0; i < unitCardSlots.Length; i++)
        {
            unitCardSlots[i].CardClear();
        }
    }

    public void OnControllerPanel()
    {
        ControllerPanel.SetActive(true);
    }

    public void OffControllerPanel()
    {
        ControllerPanel.SetActive(false);
    }

    /// <summary>
    /// Collapses every star to zero scale and hides the backgrounds. The background loop runs over
    /// RateStars.Length, so RateStarsBackGround needs at least that many entries.
    /// </summary>
    public void RateStarZero()
    {
        for (int i = 0; i < RateStars.Length; i++)
        {
            RateStars[i].GetComponent<RectTransform>().localScale = Vector2.zero;
        }

        for (int i = 0; i < RateStars.Length; i++)
        {
            RateStarsBackGround[i].enabled = false;
        }
    }

    public void RateStarBackGroundOn()
    {
        for (int i = 0; i < RateStars.Length; i++)
        {
            RateStarsBackGround[i].enabled = true;
        }
    }

    /// <summary>
    /// Stars pop in one after another, each delayed 0.3 s more than the one before. Only the last
    /// tween's completion turns the backgrounds on, so with three stars they appear about 1.1 s
    /// after the call.
    /// </summary>
    public void RateStarBumping()
    {
        for (int i = 0; i < RateStars.Length - 1; i++)
        {
            RateStars[i].GetComponent<RectTransform>().DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(i * 0.3f);
        }

        RateStars[RateStars.Length - 1].GetComponent<RectTransform>().DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay((RateStars.Length - 1) * 0.3f).OnComplete(RateStarBackGroundOn);
    }

    /// <summary>
    /// Fills stars in proportion to nowTime / fullTime. With three stars and 5 of 10 seconds: value
    /// 0.5, question 1.5, answer 1 and fraction 0.5, so star 0 is full, star 1 half full and star 2
    /// empty.
    /// </summary>
    public void RateStarImageSet(float nowTime, float fullTime)
    {
        float value = nowTime / fullTime;
        float question = RateStars.Length * value;

        int answer = Mathf.FloorToInt(question);
        float fraction = question - answer;

        for (int i = 0; i < answer; i++)
        {
            RateStars[i].fillAmount = 1f;
        }

        // With three stars and a ratio of 1, answer is 3 and every star is already full, so the
        // partial and empty step is skipped.
        if (answer < 3)
        {
            RateStars[answer].fillAmount = fraction;
            for (int i = answer + 1; i < RateStars.Length; i++)
            {
                RateStars[i].fillAmount = 0f;
            }

        }
      

    }
  
    /// <summary>
    /// The colour enum's integer value is the position in the balance list, and GetBuildStatus and
    /// GetMagicStatus follow the same rule.
    /// </summary>
    public AiUnitStatus GetUnitStatus(ColorEnum colorE)
    {
        return myPowerInformations.UnitPowerBalance[(int)colorE];
    }


    public AiUnitStatus GetBuildStatus(ColorEnum colorE)
    {
        return myPowerInformations.BuildPowerBalance[(int)colorE];
    }

    public MagicStatus GetMagicStatus(ColorEnum colorE)
    {
        return myPowerInformations.MagicPowerBalance[(int)colorE];
    }

    public CoolTimeStatus GetCoolTimeStatus(CardCategory category)
    {
        return myPowerInformations.CoolTimeBalance[(int)category];
    }

    /// <summary>
    /// Slides the curtains apart to x = -621 and 621 over one second and hides BT and TS. A
    /// callback, if given, fires when the right curtain's tween finishes.
    /// </summary>
    public void CutttonOff(TweenCallback tCallBack = null)
    {
        isCuttonON = true;
        LeftCutton.gameObject.SetActive(true);
        RightCutton.gameObject.SetActive(true);

        BT.SetActive(false);
        TS.SetActive(false);

        LeftCutton.DOAnchorPosX(-621f, 1, false);
        if (tCallBack == null)
        {
            RightCutton.DOAnchorPosX(621f, 1, false);
        }
        else
        {
            RightCutton.DOAnchorPosX(621f, 1, false).OnComplete(tCallBack);
        }

    }

    /// <summary>
    /// Closes the curtains back to x = 0 with an overshooting ease and shows BT and TS again. The
    /// optional callback is attached to the right curtain's tween.
    /// </summary>
    public void CutttonOn(TweenCallback tCallBack = null)
    {
        isCuttonON = false;
        LeftCutton.gameObject.SetActive(true);
        RightCutton.gameObject.SetActive(true);

        BT.SetActive(true);
        TS.SetActive(true);

        LeftCutton.DOAnchorPosX(0f, 1, false).SetEase(Ease.OutBack);
        if (tCallBack == null)
        {
            RightCutton.DOAnchorPosX(0f, 1, false).SetEase(Ease.OutBack);
        }
        else
        {
            RightCutton.DOAnchorPosX(0f, 1, false).OnComplete(tCallBack).SetEase(Ease.OutBack);
        }
    }

    public void TouchBlockOn()
    {
        TouchLockPanel.gameObject.SetActive(true);
    }

    public void TouchBlockOff()
    {
        TouchLockPanel.gameObject.SetActive(false);
    }

    public void SettingButtonON()
    {
        SettingButton.DOMoveX(93, 0.5f, false);
    }

    public void SettingButtonOff()
    {
        SettingButton.DOMoveX(-1149, 0.5f, false);
    }

    /// <summary>
    /// Finds the slot by card category, then the colour entry in its card data, and reads that
    /// entry's saved usable flag. SetUsableCard only ever sets this flag to true.
    /// </summary>
    public bool GetIsUsableCard(CardCategory cardCategory,ColorEnum ColorE)
    {
        return unitCardSlots[(int)cardCategory].DB_DropCardDatas.colorContentsInfos[(int)ColorE].isUsable.GetValue();
    }

    public void SetUsableCard(CardCategory cardCategory, ColorEnum ColorE)
    {
        unitCardSlots[(int)cardCategory].DB_DropCardDatas.colorContentsInfos[(int)ColorE].isUsable.SetValue(true);
    }

    public RectTransform CoinTrf;
    public RectTransform SettingTrf;

    public void FirstHide()
    {
        StartCoroutine(firstHide());
    }

    /// <summary>
    /// The coin widget is first parked far to the right. After one frame the setting widget goes to
    /// x = -128 and the coin to x = 128 plus its own width, so sizeDelta is read only after that
    /// frame. Both widgets sit at y = -78.
    /// </summary>
    IEnumerator firstHide()
    {
        CoinTrf.anchoredPosition = Vector2.right * 2048 + Vector2.down * 78;
        yield return null;
        SettingTrf.anchoredPosition = Vector2.left * 128 + Vector2.down * 78;

        CoinTrf.anchoredPosition = Vector2.right * (128 + CoinTrf.sizeDelta.x) + Vector2.down * 78;
    }

    /// <summary>
    /// Only x is tweened, so the y of -78 set by FirstHide is kept.
    /// </summary>
    public void FirstShow()
    {
        SettingTrf.DOAnchorPosX(92f, 0.3f);
        CoinTrf.DOAnchorPosX(-40f, 0.3f);
    }

    public SettingPanel mySettingPlanel;

    public void SettingPanelOnOff()
    {
        mySettingPlanel.SettingPanelOnOff();
    }

    void CheckIOS()
    {
    }

    public void Btn_StarButton()
    {
        M_ThirdPartyManager.Instance.ClickRate();
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    [FoldoutGroup("RateUs")]
    public GameObject RateUsPanel;
    [FoldoutGroup("RateUs")]
    public Image RateUsPanelImage;
    [FoldoutGroup("RateUs")]
    public RectTransform RateUsFrame;
    bool isRateUsPanelOpen = false;

    /// <summary>
    /// Resetting the frame to zero scale makes every opening pop from nothing. The backdrop fades
    /// to 0.7 alpha over 0.3 s while the frame scales to 1 over 0.5 s.
    /// </summary>
    public void RateUsOpenTween()
    {
        isRateUsPanelOpen = true;
        RateUsPanel.SetActive(true);
        RateUsFrame.localScale = Vector2.zero;
        
        RateUsPanelImage.DOFade(0.7f, 0.3f).SetEase(Ease.Linear);
        RateUsFrame.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    public void RateUsCloseTween()
    {
        // The flag makes repeated close calls do nothing once the popup is closed, and the panel
        // is deactivated only after the 0.5 s shrink ends.
        if (isRateUsPanelOpen)
        {
            isRateUsPanelOpen = false;
            RateUsFrame.localScale = Vector2.one;
            RateUsPanelImage.DOFade(0f, 0.3f).SetEase(Ease.Linear);
            RateUsFrame.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                RateUsPanel.SetActive(false);
            });
        }
       
    }
}
