/*
 * Runs the end-of-stage result screen. WinPanelOn and LosePanelOn compute the stage's gold from
 * GameManager data, fill one EndBoxPanelInfos box and animate the panel in. On a win, the scale
 * tween's completion starts RateStarsTween, which pops the earned stars one at a time; each star
 * also plays a particle and coin effect, chosen through the shared index counter. RateStarsSet
 * compares this run's stars with the saved best, saves any improvement and may grant one gem,
 * which waitAndJam flies from jamImageTrf to the matching JamUI counter. The ad button pays the
 * bonus gold through GetReward and dims both boxes; every navigation button closes the panel
 * behind a curtain transition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;
using Sirenix.OdinInspector;

public class StageEndPanel : MonoBehaviour
{
    public GameObject WinPanel;
    public GameObject LosePanel;
    /// <summary>
    /// Amount GetReward pays. WinPanelOn sets it to twice the credited gold; LosePanelOn sets it to
    /// the gold a win would have paid.
    /// </summary>
    private int BounusMoney;
    [FoldoutGroup("TweenInformations")]
    public RectTransform winPanelTrf;
    [FoldoutGroup("TweenInformations")]
    public RectTransform losePanelTrf;
    public bool isTutorialStage;
    
    public Vector2 minXY = new Vector2(-621, -1104);    // x와 y의 최소값.
    public Vector2 maxXY = new Vector2(621, 1104);    // x와 y의 최대값.

    /// <summary>
    /// In GoJam this value is both the speed of the speed-based move and the divisor that turns
    /// distance into the rotate and scale duration, so all three tweens end together.
    /// </summary>
    public float flySpeed = 2048f;
    public EndBoxPanelInfos winPanelBoxInfos;
    public EndBoxPanelInfos losePanelBoxInfos;

    public Image[] RateStars;
    public ParticleSystem[] RateStarsParticleSystem;
    public RectTransform[] RateStarsParticleTrf;

    public FallCoinPoolManager[] fallCoinPoolManagers;

    public GameObject JamPanel;
    public GameObject JamStarIcon;

    /// <summary>
    /// Picks which particle, particle transform and coin pool the next star uses. RateStarsTween
    /// resets it to 0, and each star's OnStart advances it. Because star delays grow with i, star i
    /// gets slot i.
    /// </summary>
    private int index;
    public GameObject NextStageButton;
    public RectTransform jamImageTrf;
    

    public Image JamImage;
    public Text BonusText;
    public Sprite[] JamImages;
    public Color[] JamColors;

    public JamUI[] JamUis;
    private int Count;

    public RectTransform WinText;
    public Ease easeType;

    /// <summary>
    /// Particle objects are switched off before the panel itself, so they are not left active when
    /// the panel next opens.
    /// </summary>
    public void OffPanel() {
        ParticleOff();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Worked reward: RewardMoney 1001 halves to 500 by integer division. With Percentage() 0.4
    /// that gives 500 + 200 = 700. On a bonus stage with BonusValue 3 it becomes 2100, credited at
    /// once, and the box offers 4200 more.
    /// </summary>
    public void WinPanelOn()
    {
        gameObject.SetActive(true);
        DisableNextStageButton();
        RateStarsOff();
        RateStarsSet();
        LosePanel.gameObject.SetActive(false);
        WinPanel.gameObject.SetActive(true);
        ActiveADButton(winPanelBoxInfos);
        int winMoney = GameManager.GetInstance.inGameInfos.RewardMoney / 2;
        int tmpMoney;
        // The tutorial pays a flat 300 and ignores RewardMoney and Percentage. The bonus-stage
        // multiplier below still applies to it.
        if (isTutorialStage)
            tmpMoney = 300;
        else
            tmpMoney = winMoney + (int)(winMoney * (GameManager.GetInstance.inGameInfos.Percentage()));

        if (GameManager.GetInstance.isBonusStage)
            tmpMoney *= GameManager.GetInstance.BonusValue;
        // Gold is credited here, before anything is shown. The ad bonus is paid on top of it,
        // never in its place.
        ValueManager.GetInstance.MoneyPlus(tmpMoney, true);

        winPanelBoxInfos.SetStageText(GameManager.GetInstance.RealStageValue);
        winPanelBoxInfos.SetGoldText(tmpMoney);

        BounusMoney = tmpMoney * 2;
        winPanelBoxInfos.SetBonusGoldText(BounusMoney);
        // The panel starts at scale zero and bounces to full size over 1 second. Only when that
        // completes do the stars begin.
        winPanelTrf.localScale = Vector2.zero;
        winPanelTrf.DOScale(Vector2.one, 1).SetEase(Ease.OutBounce).OnComplete(RateStarsTween);
        SoundManager.GetInstance.endingWinSOund.Play(); 

        // Runs after BounusMoney is set, so a player with no-ads saved gets the doubled bonus at
        // once, and both AD buttons are dimmed.
        if (ValueManager.GetInstance.NoAdsSaver.GetValue())
            GetReward();
    }
    /// <summary>
    /// Hides both gem visuals, then compares this run's stars with the saved best. Tutorial stages
    /// keep their own record: any improvement saves it, and if the old best was 0 a fixed colour
    /// gem is granted (stage 1 red, stage 2 yellow, any other blue). Normal stages show the star
    /// icon while the saved best is below full. An improvement is saved, and a first full result
    /// grants a random gem. For example, with 3 stars, saved 2 and earned 3, it saves 3 and grants
    /// a gem. With saved 3, nothing changes and the icon stays hidden.
    /// </summary>
    private void RateStarsSet() {
        int RateStarInt = GameManager.GetInstance.IntRateStarCount(RateStars.Length);
        JamPanel.SetActive(false);
        JamStarIcon.SetActive(false);


        int tmpRateStarInt;
        if (isTutorialStage) {

            tmpRateStarInt = ValueManager.GetInstance.TutorialRRateStarLoad(GameManager.GetInstance.NowStageNumber);
            if (RateStarInt > tmpRateStarInt) {
                // FirstJamSet must read the counters before waitAndJam's GemPlus call, so the
                // labels show the old count and the flight's arrival raises them by one.
                FirstJamSet();
                if (tmpRateStarInt == 0) {
                    
                    JamStarIcon.SetActive(true);
                    JamPanel.SetActive(true);
                    if (GameManager.GetInstance.NowStageNumber == 1)
                        StartCoroutine(waitAndJam(ColorEnum.Red));
                    else if (GameManager.GetInstance.NowStageNumber == 2)
                        StartCoroutine(waitAndJam(ColorEnum.Yellow));
                    else
                        StartCoroutine(waitAndJam(ColorEnum.Blue));
                }
                ValueManager.GetInstance.TutorialRateStarSave(GameManager.GetInstance.NowStageNumber, RateStarInt);
            }
        }
        else {
            tmpRateStarInt = ValueManager.GetInstance.RateStarLoad(GameManager.GetInstance.RealStageValue);
            if (tmpRateStarInt != RateStars.Length)
                JamStarIcon.SetActive(true);
            if (RateStarInt > tmpRateStarInt) {
                ValueManager.GetInstance.RateStarSave(GameManager.GetInstance.RealStageValue, RateStarInt);
                if (RateStarInt == RateStars.Length) {
                    FirstJamSet();
                    JamPanel.SetActive(true);
                    WaitAndRandomJam();
                }
            }
        }

        // Runs after the save above, so this stage's new best is in the leaderboard total.
        ReportStarScore();

    }
   
    /// <summary>
    /// Star i waits i*0.3 s, so 3 stars start at 0, 0.3 and 0.6 s. The particle, particle-transform
    /// and coin-pool arrays need at least as many entries as stars earned.
    /// </summary>
    private void RateStarsTween() {
        index = 0;
        int RateStarInt = GameManager.GetInstance.IntRateStarCount(RateStars.Length);
        for(int i = 0; i < RateStarInt; i++) {
            RateStars[i].gameObject.SetActive(true);
            RectTransform tmpRts = RateStars[i].GetComponent<RectTransform>();
            tmpRts.localScale = Vector2.zero;
            // OnStart fires when the delay ends, so the particles, coins and firework sound follow
            // the stars in order.
            tmpRts.DOScale(1, .5f).SetEase(Ease.OutBounce).SetDelay(i * 0.3f).OnStart(()=> {
                RateStarParticlePlay();
                SoundManager.GetInstance.fireworkSound.Play();
            });
        }

        if (GameManager.GetInstance.RealStageValue == 3 && !ValueManager.GetInstance.SeeRateUsSaver.GetValue()) {
            // Invoke looks the method up by name, so renaming RateUsPopUp silently stops the
            // popup. The delay is stars × 0.3 s, for example 0.9 s for 3 stars.
            Invoke("RateUsPopUp", RateStarInt * 0.3f);
        }
    }
    private void RateUsPopUp() {
        // The seen flag is saved before opening, so the popup appears only once.
        ValueManager.GetInstance.SeeRateUsSaver.SetValue(true);
        GameControllUIPanel.GetInstance.RateUsOpenTween();
    }
    private void ParticleOff() {
        int RateStarsParticlesLength = RateStarsParticleTrf.Length;
        for (int i = 0; i < RateStarsParticlesLength; i++) {
            RateStarsParticleTrf[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Uses index and then advances it, so it must only be called from the star tweens that
    /// RateStarsTween sets up after resetting index.
    /// </summary>
    private void RateStarParticlePlay(){
        RateStarsParticleTrf[index].gameObject.SetActive(true);
        RateStarsParticleSystem[index].Play();
        fallCoinPoolManagers[index].FallCoins(8);
        index++;
    }
    
    private void RateStarsOff() {
        for (int i = 0; i < RateStars.Length; i++) {
            RateStars[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same reward formula as a win, but credits nothing and shows 0 gold. The full win
    /// amount, not doubled, is offered as the bonus, paid only through GetReward. Stars, the
    /// next-stage button and the no-ads auto reward are not handled on this path.
    /// </summary>
    public void LosePanelOn()
    {
        gameObject.SetActive(true);
        LosePanel.gameObject.SetActive(true);
        WinPanel.gameObject.SetActive(false);
        ActiveADButton(losePanelBoxInfos);
        int winMoney = GameManager.GetInstance.inGameInfos.RewardMoney/2;
        int tmpMoney;
        if (isTutorialStage)
            tmpMoney = 300;
        else
            tmpMoney = winMoney + (int)(winMoney * (GameManager.GetInstance.inGameInfos.Percentage()));

        if (GameManager.GetInstance.isBonusStage)
            tmpMoney *= GameManager.GetInstance.BonusValue;

        losePanelBoxInfos.SetStageText(GameManager.GetInstance.RealStageValue);
        
        losePanelBoxInfos.SetGoldText(0);

        BounusMoney = tmpMoney;
        losePanelBoxInfos.SetBonusGoldText(BounusMoney);

        // The panel starts 2208 units above its resting place and bounces down to y = 0 over 1.5
        // s.
        losePanelTrf.anchoredPosition = Vector2.up * 2208;
        losePanelTrf.DOAnchorPosY(0, 1.5f, false).SetEase(Ease.OutBounce);
        SoundManager.GetInstance.endingLoseSound.Play();
    }
    /// <summary>
    /// Also registered as the rewarded-ad callback. It pays whatever BounusMoney the last opened
    /// panel set. Both boxes are dimmed and stop taking raycasts, so the reward cannot be claimed
    /// twice from either.
    /// </summary>
    private void GetReward(){
        ValueManager.GetInstance.SetSeeAD();
        ValueManager.GetInstance.GetBonusMoney(BounusMoney, null);
        DisableADButton(winPanelBoxInfos);
        DisableADButton(losePanelBoxInfos);
        SoundManager.GetInstance.btnSound.Play();
    }
    /// <summary>
    /// Cleanup and scene change happen inside the delegate given to CutttonOn, behind the curtain,
    /// and touch stays blocked until then. The interstitial call runs right after the curtain
    /// starts, not inside the delegate.
    /// </summary>
    public void Btn_ComeBackHome() {
        GameControllUIPanel.GetInstance.TouchBlockOn();
        GameControllUIPanel.GetInstance.CutttonOn(delegate {
            GameControllUIPanel.GetInstance.ClearAllCard();
            FiledObjectManager.GetInstance.PushAll();
            GameControllUIPanel.GetInstance.TouchBlockOff();
            OffPanel();
            GameManager.GetInstance.GoMainScene();
        });
        SoundManager.GetInstance.btnSound.Play();
        // An interstitial is only requested outside the tutorial, past stage 1, and when
        // CheckSeeAD is false.
        if (!isTutorialStage) {
            if (GameManager.GetInstance.RealStageValue > 1) {
                if (!ValueManager.GetInstance.CheckSeeAD()) {
                    M_ThirdPartyManager.Instance.ShowInterstitialAd();
                }
            }
        }
    }
    /// <summary>
    /// Same sequence as Btn_ComeBackHome, including the interstitial rule, but ends in
    /// GameManager.Replay.
    /// </summary>
    public void Btn_Replay() {
        GameControllUIPanel.GetInstance.TouchBlockOn();
        GameControllUIPanel.GetInstance.CutttonOn(delegate {
            GameControllUIPanel.GetInstance.ClearAllCard();
            FiledObjectManager.GetInstance.PushAll();
            GameControllUIPanel.GetInstance.TouchBlockOff();
            OffPanel();
            GameManager.GetInstance.Replay();
        });
        SoundManager.GetInstance.btnSound.Play();
        if (!isTutorialStage) {
            if (GameManager.GetInstance.RealStageValue > 1) {
                if (!ValueManager.GetInstance.CheckSeeAD()) {
                    M_ThirdPartyManager.Instance.ShowInterstitialAd();
                }
            }
        }
    }
    /// <summary>
    /// Same curtain cleanup as the other buttons, but this path never requests an interstitial.
    /// </summary>
    public void Btn_GoNextStage() {
        GameControllUIPanel.GetInstance.TouchBlockOn();
        GameControllUIPanel.GetInstance.CutttonOn(delegate {
            GameControllUIPanel.GetInstance.ClearAllCard();
            FiledObjectManager.GetInstance.PushAll();
            GameControllUIPanel.GetInstance.TouchBlockOff();
            OffPanel();
            GameManager.GetInstance.GoNextStage();
        });
        SoundManager.GetInstance.btnSound.Play();
    }

    public void Btn_GoStore() {
        // Set before leaving, so the flag is already in place when GoMainScene runs inside the
        // curtain delegate.
        GameManager.GetInstance.viewStorePanel = true;
        GameControllUIPanel.GetInstance.TouchBlockOn();
        GameControllUIPanel.GetInstance.CutttonOn(delegate {
            GameControllUIPanel.GetInstance.ClearAllCard();
            FiledObjectManager.GetInstance.PushAll();
            GameControllUIPanel.GetInstance.TouchBlockOff();
            OffPanel();
            GameManager.GetInstance.GoMainScene();
        });
        SoundManager.GetInstance.btnSound.Play();
    }
    /// <summary>
    /// With no-ads saved, the bonus is paid directly. Otherwise GetReward is registered as the
    /// reward callback before the rewarded ad is shown.
    /// </summary>
    public void Btn_ADButtonClick(){
        if (ValueManager.GetInstance.NoAdsSaver.GetValue())
            GetReward();
        else {
            ValueManager.GetInstance.SetRewardEvent(GetReward);
            M_ThirdPartyManager.Instance.ShowRewardAd();
        }
    }
    /// <summary>
    /// The struct is passed by value, but its fields reference scene components, so these changes
    /// reach the real UI. The button keeps its own RGB and only its alpha is reset; the other parts
    /// are forced to opaque white. The X5 parts are optional and skipped when unassigned.
    /// </summary>
    void ActiveADButton(EndBoxPanelInfos info){
        Color tempColor = info.ADButtonImage.color;
        tempColor.a = 1;
        info.ADButtonImage.color = tempColor;
        info.ADButtonImage.raycastTarget = true;
        
        tempColor = Color.white;
        tempColor.a = 1;
        info.BonusGoldText.color = tempColor;
        info.ADIconImage.color = tempColor;
        info.PlusText.color = tempColor;
        info.CoinIconImage.color = tempColor;
        if (info.x5Tween != null)
            info.x5Tween.DOPlay();
        if(info.X5Text != null) {
            Color x5TextColor = info.X5Text.color;
            x5TextColor.a = 1;
            info.X5Text.color = x5TextColor;
        }
        if (info.X5Image != null) {
            info.X5Image.color = tempColor;
        }
    }
    /// <summary>
    /// Mirror of ActiveADButton: half alpha and no raycasts, so the button can no longer be
    /// clicked. The x5 tween is killed rather than paused.
    /// </summary>
    void DisableADButton(EndBoxPanelInfos info) {
        Color tempColor = info.ADButtonImage.color;
        tempColor.a = .5f;
        info.ADButtonImage.color = tempColor;
        info.ADButtonImage.raycastTarget = false;

        tempColor = Color.white;
        tempColor.a = .5f;
        info.BonusGoldText.color = tempColor;
        info.ADIconImage.color = tempColor;
        info.PlusText.color = tempColor;
        info.CoinIconImage.color = tempColor;
        if (info.x5Tween != null)
            info.x5Tween.DOKill();
        if (info.X5Text != null) {
            Color x5TextColor = info.X5Text.color;
            x5TextColor.a = .5f;
            info.X5Text.color = x5TextColor;
        }
        if (info.X5Image != null) {
            info.X5Image.color = tempColor;
        }
    }
    /// <summary>
    /// Hides the Next button on the final stage. This class only ever hides it.
    /// </summary>
    public void DisableNextStageButton()
    {
        if(GameManager.GetInstance.RealStageValue == GameManager.GetInstance.LastStageNumber)
        {
            NextStageButton.SetActive(false);
        }
    }
    private void WaitAndRandomJam()
    {
        // Unity's integer Random.Range excludes its upper bound, giving 0–3. So only the first
        // four ColorEnum values occur, and JamImages, JamColors and JamUis need at least four
        // entries.
        int JamIndex = Random.Range(0, 4);
        

        StartCoroutine(waitAndJam((ColorEnum)JamIndex));
    }
    /// <summary>
    /// The gem is credited before the 2 s wait. If the panel is deactivated during that wait, Unity
    /// stops the coroutine, so the gem is kept but no icon flies.
    /// </summary>
    IEnumerator waitAndJam(ColorEnum ColorE)
    {
        JamImage.sprite = JamImages[(int)ColorE];
        BonusText.color = JamColors[(int)ColorE];
        ValueManager.GetInstance.GemPlus(ColorE, 1);
        yield return new WaitForSeconds(2f);
        JamFly(ColorE, 1, jamImageTrf);
        SoundManager.GetInstance.jamSound.Play();
        yield break;
    }

    /// <summary>
    /// Assumes JamUis, GemValues and ColorEnum share one order: entry i shows GemValues[i].
    /// </summary>
    public void FirstJamSet()
    {
        for (int i = 0; i < JamUis.Length; i++)
        {
            SetJamText((ColorEnum)i, ValueManager.GetInstance.GemValues[i]);
        }
    }

    /// <summary>
    /// tmpCount keeps the shown number so GoJam can add one on arrival. A value of 5 shows as
    /// "5%▲".
    /// </summary>
    private void SetJamText(ColorEnum ColorE, int JamValue)
    {
        JamUis[(int)ColorE].tmpCount = JamValue;
        JamUis[(int)ColorE].JamUiTexts.text = JamValue.ToString() + "%▲";

    }
    /// <summary>
    /// iconCount is the number of icons sent; each uses that colour's pool entry in turn.
    /// </summary>
    private void JamFly(ColorEnum ColorE, int iconCount, RectTransform pivotTrf)
    {
        // iconCount must not exceed the colour's JamPools length.
        for (int i = 0; i < iconCount; i++)
        {
            GoJam(ColorE, JamUis[(int)ColorE].JamPools[i], pivotTrf);
        }
    }

    /// <summary>
    /// The icon is placed at pivotTrf with a random rotation, then rotates to zero, scales to one
    /// and moves to the counter. All three tweens wait 0.3 s plus a random 0–0.5 s so several icons
    /// do not move in lockstep. For example, a distance of 1024 at flySpeed 2048 gives 0.5 s. On
    /// arrival the icon hides, the counter icon bounces and the label goes up by one.
    /// </summary>
    public void GoJam(ColorEnum ColorE, RectTransform BoltTrf, RectTransform pivotTrf)
    {
        int colorN = (int)ColorE;

        BoltTrf.gameObject.SetActive(true);

        BoltTrf.eulerAngles = Vector3.forward * Random.Range(0f, 360f);
        BoltTrf.gameObject.SetActive(true);
        BoltTrf.transform.position = pivotTrf.transform.position;

        float flyDuration = Vector2.Distance(JamUis[colorN].FramJamIconTrf.position, BoltTrf.position) / flySpeed;

        float tmpDelay = Random.Range(0f, .5f);

        BoltTrf.DOLocalRotate(Vector3.zero, flyDuration).SetDelay(0.3f + tmpDelay).SetEase(easeType);
        BoltTrf.DOScale(Vector3.one, flyDuration).SetDelay(0.3f + tmpDelay).SetEase(easeType);
        BoltTrf.DOMove(JamUis[colorN].FramJamIconTrf.position, flySpeed).SetSpeedBased(true).SetEase(easeType).SetDelay(0.3f + tmpDelay).OnComplete(

            ()=> {
               BoltTrf.gameObject.SetActive(false);
               JamIconBounce(ColorE);
               SetJamText(ColorE, ++JamUis[colorN].tmpCount);
           }
           );

    }
    private void JamIconBounce(ColorEnum ColorE)
    {
        int colorN = (int)ColorE;
        // Killing running tweens first means quick arrivals restart the bounce instead of stacking
        // scales. Each bounce grows to 1.5x in 0.1 s and returns to 1 in 0.1 s.
        JamUis[colorN].FramJamIconTrf.DOKill();

        JamUis[colorN].FramJamIconTrf.DOScale(Vector3.one * 1.5f, .1f).OnComplete(
            ()=> {
                JamUis[colorN].FramJamIconTrf.DOScale(Vector3.one, .1f);
            }
        );

    }
    /// <summary>
    /// Adds the best star counts for stages 1 up to the last cleared stage number, and posts the
    /// total to the "TotalStar" leaderboard.
    /// </summary>
    public void ReportStarScore() {
        int total = 0;
        // Stage numbers start at 1. With stages 1–3 cleared and bests 3, 2 and 1, the total is 6;
        // with none cleared, 0 is posted.
        for (int i = 1; i <= ValueManager.GetInstance.lastClearStageNumberSaver.GetValue(); i++) {
            total += ValueManager.GetInstance.RateStarLoad(i);
        }
        SocialPlatformManager.Instance.ReportLeaderBoardScore("TotalStar", total );
    }

    public void Btn_Ranking() {
        SocialPlatformManager.Instance.ShowLeaderBoard("all");
    }
}
