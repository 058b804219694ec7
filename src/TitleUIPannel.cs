/*
 * Drives the title screen's two tabbed panels, stage select and upgrade, plus a store panel that
 * slides in over the title panel, using DOTween to move, resize and recolor them. A tab button
 * calls SetStageSelectTween or SetUpgradeTween. Each records the new state, animates both panels
 * and both buttons, and on completion calls SetMenuStageSelectMode or SetUpgradeMode to snap the
 * final values and hide the panel that is not selected. StorePanelTween and TitlePanelTween swap
 * the title and store panels the same way, with isStorePanelOn as the shared flag. Update routes
 * the Escape key through that flag and keeps the red notice icon in step with the free reward
 * buttons.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TitleUIPannel : MonoBehaviour
{
    /// <summary>
    /// Becomes true when StorePanelTween starts and false when TitlePanelTween starts; the Escape
    /// handling and the slide completion callbacks read it.
    /// </summary>
    public bool isStorePanelOn = false;
    /// <summary>
    /// Set at the start of each tab tween, before the animation ends; each mode setter acts only
    /// while this still names its own tab.
    /// </summary>
    public TitleUIPannelState myTitleUIPannelState;
    /// <summary>
    /// Horizontal offset the upgrade panel moves to while stage select is shown; the stage panel
    /// moves to the negative of this value while upgrade is shown.
    /// </summary>
    [FoldoutGroup("TweenInformaition")]
    public float xValue = 2048;

    [FoldoutGroup("TweenInformaition")]
    public DOTweenAnimation StageArrow;
    [FoldoutGroup("TweenInformaition")]
    public DOTweenAnimation UpgradeArrow;
    [FoldoutGroup("TweenInformaition")]
    public float UIScaleDur = 0.3f;
    /// <summary>
    /// UIScaleDur times the button width changes; UIMoveDur times the panel slides, color changes
    /// and arrow fades.
    /// </summary>
    [FoldoutGroup("TweenInformaition")]
    public float UIMoveDur = 0.5f;
    [FoldoutGroup("TweenInformaition")]
    public float basicHeight = 228;
    [FoldoutGroup("TweenInformaition")]
    public float changeButtonSmallSize = 220;
    [FoldoutGroup("TweenInformaition")]
    public float changeButtonBigSize = 516.5f;

    [FoldoutGroup("UIs")]
    public UiInformations stageButton;
    [FoldoutGroup("UIs")]
    public UiInformations upgradeButton;
    [FoldoutGroup("UIs")]
    public Text StageText;
    [FoldoutGroup("UIs")]
    public Text StageText2;
    [FoldoutGroup("UIs")]
    public Text UpgradeText;
    [FoldoutGroup("UIs")]
    public Image UpgradeIconImage;

    [FoldoutGroup("ColorValues")]
    public Color OnColor;
    [FoldoutGroup("ColorValues")]
    public Color OnTextColor;
    [FoldoutGroup("ColorValues")]
    public Color OffColor;
    [FoldoutGroup("ColorValues")]
    public Color OffTextColor;

    [FoldoutGroup("StorePanelSet")]
    public RectTransform TitlePanelTrf;
    [FoldoutGroup("StorePanelSet")]
    public RectTransform StorePanelTrf;
    [FoldoutGroup("StorePanelSet")]
    public StorePanel myStorePanel;

    public GameObject RedIcon;
    public TimeUIAD freeCoinButton;
    public TimeUIAD freeJamButton;

    public ClosePanel closePanel;
    public StageSelectPanel myStageSelectPanel;
    public UnityEngine.Vector2 stateSelectPanelPosition;
    public UpgradePanel myUpgradePanel;
    public UnityEngine.Vector2 upgradePanelPosition;

    [FoldoutGroup("ColorValues")]
    public Color Color1110 = Color.white;
    [FoldoutGroup("ColorValues")]
    public Color Color1111 = Color.white;
    public float dur = 0.5f;

    public void Awake()
    {
        // These loads run in Awake, so they finish before Start runs on this and other scene
        // objects, including the panel Init calls below.
        Singleton<GameControllUIPanel>.GetInstance.LoadAllLevelValues();
        Singleton<GameControllUIPanel>.GetInstance.LoadAllEquipValues();

        M_ThirdPartyManager.Instance.ShowCrossMarketing();
    }

	// Use this for initialization
	void Start ()
    {
        myStageSelectPanel.Init();
        myUpgradePanel.Init();

        // Applies the stage select layout without animation, but only if the serialized
        // myTitleUIPannelState is StageSelect.
        SetMenuStageSelectMode();

        myStageSelectPanel.FirstDirection();

        myStorePanel.Init();

        // Keeps the shared controller's LeftCutton and RightCutton hidden while the title screen
        // is up.
        Singleton<GameControllUIPanel>.GetInstance.LeftCutton.gameObject.SetActive(false);
        Singleton<GameControllUIPanel>.GetInstance.RightCutton.gameObject.SetActive(false);
    }

    public void SetStageSelectTween()
    {
        // Both panels are activated so both stay visible while they slide; the completion callback
        // hides the one that is not selected.
        myStageSelectPanel.gameObject.SetActive(true);
        myUpgradePanel.gameObject.SetActive(true);

        // The state is set before the tweens start, so a callback left over from an earlier
        // unfinished tween sees the new tab and does nothing.
        myTitleUIPannelState = TitleUIPannelState.StageSelect;

        // The stage panel slides back to x = 0 while the upgrade panel slides out to xValue, which
        // is 2048 by default.
        myStageSelectPanel.myTrf.DOAnchorPosX(0, UIMoveDur);

        stageButton.myTrf.DOSizeDelta(new Vector2(changeButtonSmallSize, basicHeight),
            UIScaleDur).SetEase(Ease.Linear);
        upgradeButton.myTrf.DOSizeDelta(new Vector2(changeButtonBigSize, basicHeight),
            UIScaleDur).SetEase(Ease.Linear);

        StageText.DOColor(OnTextColor, UIMoveDur);
        StageText2.DOColor(OnTextColor, UIMoveDur);
        UpgradeText.DOColor(OffTextColor, UIMoveDur);
        UpgradeIconImage.DOColor(OffTextColor, UIMoveDur);

        stageButton.myImage.DOColor(OnColor, UIMoveDur).SetEase(Ease.Linear);
        upgradeButton.myImage.DOColor(OffColor, UIMoveDur).SetEase(Ease.Linear);

        // The arrow on the selected tab fades out and the other tab's arrow fades in.
        StageArrow.GetComponent<Image>().DOFade(0, UIMoveDur);
        UpgradeArrow.GetComponent<Image>().DOFade(1, UIMoveDur);

        // Only this tween carries the completion callback; both panel slides use UIMoveDur, so
        // they end together.
        myUpgradePanel.myTrf.DOAnchorPosX(xValue, UIMoveDur).OnComplete(SetMenuStageSelectMode);

        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    public void SetUpgradeTween()
    {
        myStageSelectPanel.gameObject.SetActive(true);
        myUpgradePanel.gameObject.SetActive(true);

        // Mirror of SetStageSelectTween: the stage panel leaves to -xValue and the upgrade panel
        // slides in to 0, then SetUpgradeMode runs.
        myTitleUIPannelState = TitleUIPannelState.Upgrade;

        myStageSelectPanel.myTrf.DOAnchorPosX(-xValue, UIMoveDur);

        stageButton.myTrf.DOSizeDelta(new Vector2(changeButtonBigSize, basicHeight),
            UIScaleDur).SetEase(Ease.Linear);
        upgradeButton.myTrf.DOSizeDelta(new Vector2(changeButtonSmallSize, basicHeight),
            UIScaleDur).SetEase(Ease.Linear);

        StageText.DOColor(OffTextColor, UIMoveDur);
        StageText2.DOColor(OffTextColor, UIMoveDur);
        UpgradeText.DOColor(OnTextColor, UIMoveDur);
        UpgradeIconImage.DOColor(OnTextColor, UIMoveDur);

        stageButton.myImage.DOColor(OffColor, UIMoveDur).SetEase(Ease.Linear);
        upgradeButton.myImage.DOColor(OnColor, UIMoveDur).SetEase(Ease.Linear);

        StageArrow.GetComponent<Image>().DOFade(1, UIMoveDur);
        UpgradeArrow.GetComponent<Image>().DOFade(0, UIMoveDur);

        myUpgradePanel.myTrf.DOAnchorPosX(0, UIMoveDur).OnComplete(SetUpgradeMode);

        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    public void SetMenuStageSelectMode()
    {
        // Acts only while the state is still StageSelect. If the user switched to Upgrade before
        // this callback fired, the Upgrade case leaves everything to SetUpgradeMode.
        switch (myTitleUIPannelState)
        {
            case TitleUIPannelState.StageSelect:
                {

                    // BasicSetting

                    upgradeButton.myImage.color = OffColor;
                    UpgradeText.color = OffTextColor;
                    UpgradeIconImage.color = OffTextColor;

                    stageButton.myImage.color = OnColor;
                    StageText.color = OnTextColor;
                    StageText2.color = OnTextColor;

                    // Writes the tweens' end values directly, so the layout is exact even if a
                    // tween did not reach its target.
                    upgradeButton.myTrf.sizeDelta = new Vector2(changeButtonBigSize, basicHeight);
                    stageButton.myTrf.sizeDelta = new Vector2(changeButtonSmallSize, basicHeight);

                    myStageSelectPanel.myTrf.anchoredPosition = Vector2.zero;
                    // Color1110 goes to the selected tab's arrow and Color1111 to the other tab's
                    // arrow.
                    StageArrow.GetComponent<Image>().color = Color1110;
                    UpgradeArrow.GetComponent<Image>().color = Color1111;

                    UpgradeArrow.gameObject.SetActive(true);

                    // 선택된 패널만 보이게 하기.
                    myStageSelectPanel.gameObject.SetActive(true);
                    myUpgradePanel.gameObject.SetActive(false);
                    


                    break;
                }
            case TitleUIPannelState.Upgrade:
                break;
        }
    }

    public void SetUpgradeMode()
    {
        // Same guard as SetMenuStageSelectMode: this layout is applied only in the Upgrade state.
        switch (myTitleUIPannelState)
        {
            case TitleUIPannelState.Upgrade:
                {
                    upgradeButton.myImage.color = OnColor;
                    UpgradeText.color = OnTextColor;
                    UpgradeIconImage.color = OnTextColor;

                    stageButton.myImage.color = OffColor;
                    StageText.color = OffTextColor;
                    StageText2.color = OffTextColor;

                    upgradeButton.myTrf.sizeDelta = new Vector2(changeButtonSmallSize, basicHeight);
                    stageButton.myTrf.sizeDelta = new Vector2(changeButtonBigSize, basicHeight);

                    // Only the incoming panel is pinned to 0. The stage panel is deactivated at
                    // -xValue and comes back with the next SetStageSelectTween.
                    myUpgradePanel.myTrf.anchoredPosition = Vector2.zero;
                    StageArrow.GetComponent<Image>().color = Color1111;
                    UpgradeArrow.GetComponent<Image>().color = Color1110;

                    StageArrow.gameObject.SetActive(true);

                    // 선택된 패널만 보이게 하기.
                    myStageSelectPanel.gameObject.SetActive(false);
                    myUpgradePanel.gameObject.SetActive(true);

                    break;
                }
            case TitleUIPannelState.StageSelect:
                break;
        }
    }

    public void StorePanelTween()
    {
        // FirstJamSet runs before the slide starts, so the store content is set up while the panel
        // moves in.
        myStorePanel.FirstJamSet();

        isStorePanelOn = true;
        Singleton<GameControllUIPanel>.GetInstance.SettingButtonOff();
        // The title panel slides left by 2048 while the store panel is placed 2048 to the right
        // and slides to 0, both over dur.
        TitlePanelTrf.DOAnchorPosX(-2048f, dur);

        StorePanelTrf.gameObject.SetActive(true);
        StorePanelTrf.anchoredPosition = Vector2.right * 2048f;
        
        // On completion the title panel is hidden only if the store is still open; if
        // TitlePanelTween ran in the meantime, the flag is false and the title stays active.
        StorePanelTrf.DOAnchorPosX(0, dur).OnComplete(() =>
        {
            SetToStorePanel();
        });

        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    public void TitlePanelTween()
    {
        // Reverse of StorePanelTween: the store leaves to +2048 and the title comes in from -2048.
        isStorePanelOn = false;
        Singleton<GameControllUIPanel>.GetInstance.SettingButtonON();
        StorePanelTrf.DOAnchorPosX(2048f, dur);

        // The title panel is reactivated here because SetToStorePanel may have hidden it.
        TitlePanelTrf.gameObject.SetActive(true);
        TitlePanelTrf.anchoredPosition = Vector2.left * 2048f;

        TitlePanelTrf.DOAnchorPosX(0, dur).OnComplete(() =>
        {
            SetToTitlePanel();
        });

        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    private void SetToStorePanel()
    {
        if (isStorePanelOn == true)
        {
            TitlePanelTrf.gameObject.SetActive(false);
        }
    }

    private void SetToTitlePanel()
    {
        if (isStorePanelOn == false)
        {
            StorePanelTrf.gameObject.SetActive(false);
        }
    }

    public void GetTutorialBonusJam()
    {
        // StartCoroutine runs the coroutine body up to its first yield, so GetBonusJam is called
        // before this method returns.
        StartCoroutine(GetTutorialBonusJamCor());
    }

    IEnumerator GetTutorialBonusJamCor()
    {
        myStorePanel.GetBonusJam();

        yield break;
    }

    /// <summary>
    /// Each social button logs its name, forwards the click to the third party manager and plays
    /// the click sound.
    /// </summary>
    public void Btn_FaceBookButton()
    {
        print("FaceBook");
        M_ThirdPartyManager.Instance.ClickFacebook();
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }
    public void Btn_YoutubeButton()
    {
        print("Youtube");
        M_ThirdPartyManager.Instance.ClickYoutube();
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }
    public void Btn_StarButton()
    {
        print("Rate");
        M_ThirdPartyManager.Instance.ClickRate();
        Singleton<SoundManager>.GetInstance.btnSound.Play();
    }

    void Update()
    {
        // Escape backs out of the store to the title panel; anywhere else it toggles the close
        // panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(isStorePanelOn == true)
            {
                TitlePanelTween();
            }
            else
            {
                closePanel.ClosePanelOnOff();
            }
        }

        // Checked every frame. The red icon shows while either the free coin or the free jam
        // button reports it can be used, so one usable button is enough to show it.
        if(freeCoinButton.CheckIsUsable() == true || freeJamButton.CheckIsUsable() == true)
        {
            RedIcon.SetActive(true);
        }
        else
        {
            RedIcon.SetActive(false);
        }
    }
}
