/*
 * A singleton for persistent player values: money, gems, stage star ratings, first-try flags, try
 * counts, timers and graphics quality. Most are stored through ObscuredPrefs keys built as a
 * prefix plus a number. Awake restores the money text and the gem array from storage. Money
 * changes go through MoenySaver and show in MoneyText, and GetBonusMoney adds an animated count-up
 * with flying bolt icons. Rewarded-ad callbacks are hooked in Start, and a reward runs only after
 * both the rewarded and the closed events arrive following SetRewardEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class ValueManager : Singleton<ValueManager>
{
    public UpgradeLevelInformation PriceBalanceValues;
    public IntSaver lastClearTutorialStageNumberSaver;
    
    public IntSaver lastClearStageNumberSaver;

    public IntSaver MoenySaver;

    public BoolSaver NoAdsSaver;

    public BoolSaver GetBonusJam;

    public BoolSaver SeeRateUsSaver;

    public string stageRateSaverName = "StageRate";
    public string tutorialStageRateSaverName = "TutorialStageRate";
    private string RateSaverName = "RateSaver";
    /// <summary>
    /// A read-and-clear flag: SetSeeAD raises it, and CheckSeeAD reports true only once per raise.
    /// </summary>
    private bool SeeRewardAD = false;

    private string FirstTrySaverName = "FirstTry";
    private string FirstTutorialTrySaverName = "FirstTutorialTry";

    public Text MoneyText;

    public RectTransform BoltIconTrf;
    public RectTransform[] Bolts;
    public float flySpeed = 2048f;
    public Ease easeType = Ease.InQuart;

    int tmpMoneyValue;
    Tween TextUP;

    [FoldoutGroup("Gem")]
    public string SaveName = "GemInformation";

    [FoldoutGroup("Gem")]
    public int[] GemValues;

    public string stageTryCountName = "StageTryCount";

    public UnityEngine.Events.UnityEvent RewardEvent;
    /// <summary>
    /// rewardOn1 marks the rewarded callback and rewardOn2 the closed callback; both must be true
    /// before RewardEvent fires.
    /// </summary>
    public bool rewardOn1 = false;
    public bool rewardOn2 = false;


    public IntSaver GrapicValue;

    public void SetSeeAD()
    {
        SeeRewardAD = true;
    }

    public bool CheckSeeAD()
    {
        bool tmpBool = SeeRewardAD;
        SeeRewardAD = false;
        return tmpBool;
    }

    private void Awake()
    {
        SetMoneyValue();
        LoadGemValues();
    }

    void Start()
    {
        // Both ad callbacks feed the same two-flag check, so the reward runs whichever order they
        // arrive in.
        IronSourceEvents.onRewardedVideoAdClosedEvent += DoRewardEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += DoRewardEvent0;
    }

    public void LastClearStageNumberPlus()
    {
        int tmpValue = lastClearStageNumberSaver.GetValue() + 1;
        lastClearStageNumberSaver.SetValue(tmpValue);
    }

    public void SetRateValue(int stageNumber, int RateValue)
    {
        // Each key is the prefix joined with the stage number, such as RateSaver3 for stage 3.
        // This set of keys is separate from the StageRate keys used by RateStarSave.
        ObscuredPrefs.SetInt(RateSaverName + stageNumber, RateValue);
    }

    public int GetRateValue(int stageNumber)
    {
        return ObscuredPrefs.GetInt(RateSaverName + stageNumber);
    }

    public void MoneyPlus(int plusMoneyValue, bool textChange = true)
    {
        MoenySaver.PlusValue(plusMoneyValue);
        if (textChange)
        {
            MoneyText.text = MoenySaver.GetValue().ToString("N0");
        }
    }

    public int GetMoneyValue()
    {
        return MoenySaver.GetValue();
    }

    public void SetMoneyValue(int Value)
    {
        MoenySaver.SetValue(Value);
        MoneyText.text = Value.ToString("N0");
    }

    public void SetMoneyValue()
    {
        SetMoneyValue(MoenySaver.GetValue());
    }

    public void SetMoneyText(int Tmp)
    {
        MoneyText.text = Tmp.ToString("N0");
    }

    //스테이지 별점 기록
    public void RateStarSave(int StageNumber, int RateValue)
    {
        ObscuredPrefs.SetInt(stageRateSaverName + StageNumber, RateValue);
    }

    //스테이지 별점 불러오기
    public int RateStarLoad(int StageNumber)
    {
        return ObscuredPrefs.GetInt(stageRateSaverName + StageNumber);
    }

    //튜토리얼 스테이지 별점 기록
    public void TutorialRateStarSave(int StageNumber, int RateValue)
    {
        ObscuredPrefs.SetInt(tutorialStageRateSaverName + StageNumber, RateValue);
    }

    //튜토리얼 스테이지 별점 불러오기
    public int TutorialRRateStarLoad(int StageNumber)
    {
        return ObscuredPrefs.GetInt(tutorialStageRateSaverName + StageNumber);
    }

    public bool CheckStageFirst(int StageNumber)
    {
        // Returns whether the stage was tried before and marks it as tried, so the first call for
        // a stage gives false and every later call gives true.
        bool triedBefore = ObscuredPrefs.GetBool(FirstTrySaverName + StageNumber);
        if(triedBefore == false)
            ObscuredPrefs.SetBool(FirstTrySaverName + StageNumber, true);
        return triedBefore;
    }

    public bool CheckTutorialStageFirst(int StageNumber)
    {
        bool triedBefore = ObscuredPrefs.GetBool(FirstTutorialTrySaverName + StageNumber);
        if (triedBefore == false)
            ObscuredPrefs.SetBool(FirstTutorialTrySaverName + StageNumber, true);
        return triedBefore;
    }

    public void GetBonusMoney(int getMoney, RectTransform pivotTrf = null)
    {
        // Keeps the pre-bonus amount for the count-up, then saves the full new total at once
        // without touching the text.
        tmpMoneyValue = GetMoneyValue();
        MoneyPlus(getMoney, false);

        // After a 0.45 s delay the tween moves tmpMoneyValue to the new total over 1 s. Its start
        // launches the coroutine that copies that value into the text each frame, so for 500 plus
        // 100 the text counts from 500 to 600.
        TextUP = DOTween.To(() => tmpMoneyValue, x => tmpMoneyValue = x, tmpMoneyValue + getMoney, 1f).SetDelay(0.45f).OnStart(() =>
        {
            StartCoroutine(moneyTextSet(tmpMoneyValue + getMoney));
        });

        for (int i = 0; i < Bolts.Length; i++)
        {
            GoBolt(Bolts[i], pivotTrf);

        }

        SoundManager.GetInstance.coinSound.Play();
    }

    public void GoBolt(RectTransform BoltTrf, RectTransform pivotTrf = null)
    {
        BoltTrf.eulerAngles = Vector3.forward * UnityEngine.Random.Range(0f, 360f);
        BoltTrf.gameObject.SetActive(true);

        if (pivotTrf == null)
        {
            // Without a pivot the bolt gets an integer anchored position, x from -621 to 620 and y
            // from -1104 to 1103, because the int Random.Range excludes its max.
            BoltTrf.anchoredPosition = new Vector3(UnityEngine.Random.Range(-540 - 81, 540 + 81), UnityEngine.Random.Range(-960 - 144, 960 + 144));
        }
        else
        {
            BoltTrf.transform.position = pivotTrf.transform.position;
            // With a pivot the bolt is moved onto it, then offset across its full width and down
            // by up to its height. For a 200 by 100 pivot, x shifts by -100 to 100 and y by -100
            // to 0.
            BoltTrf.anchoredPosition += (Vector2.left * pivotTrf.sizeDelta.x / 2) + new Vector2(UnityEngine.Random.Range(0, pivotTrf.sizeDelta.x), UnityEngine.Random.Range(-pivotTrf.sizeDelta.y, 0 ));



        }

        // Flight time is distance over flySpeed, so 1024 units at 2048 gives 0.5 s, and rotation
        // and scale finish together with the move.
        float tmp = Vector2.Distance(BoltIconTrf.position, BoltTrf.position) / flySpeed;
        float tmpp = UnityEngine.Random.Range(0f, 0.3f);
        BoltTrf.DOLocalRotate(Vector3.zero, tmp).SetDelay(0.3f).SetEase(easeType);
        BoltTrf.DOScale(Vector3.one, tmp).SetDelay(0.3f).SetEase(easeType);
        // SetSpeedBased makes the flySpeed argument a speed in units per second, which matches the
        // time above. The bolt hides when it arrives.
        BoltTrf.DOMove(BoltIconTrf.position, flySpeed).SetDelay(0.3f).SetSpeedBased().SetEase(easeType).OnComplete(() =>
        {  
            BoltTrf.gameObject.SetActive(false);
        });
    }

    IEnumerator moneyTextSet(int targetMoney)
    {
        while (true)
        {
            SetMoneyText(tmpMoneyValue);
            // The text is written once more with the final value before the loop ends at the
            // target.
            if(tmpMoneyValue >= targetMoney)
            {
                 yield break;
            }
            yield return null;
        }
    }

    #region Gem

    public float GetGemPercantage(ColorEnum colorE)
    {
        // A stored gem count becomes a multiplier of 1 plus 1% per gem, so 25 gems give 1.25.
        return 0.01f*GetGemValue(colorE) + 1f;
    }

    public int GetGemValue(int colorN)
    {
        return GemValues[colorN];
    }

    public int GetGemValue(ColorEnum colorE)
    {
        return GemValues[(int)colorE];
    }

    public void GemPlus(ColorEnum colorE, int plusValue)
    {
        GemValues[(int)colorE] += plusValue;
        SaveGemValue((int)colorE, GemValues[(int)colorE]);
    }

    public void SaveGemValue(int colorN, int GemValue)
    {
        ObscuredPrefs.SetInt(SaveName + colorN, GemValue);
    }

    public int LoadGemValue(int colorN)
    {
        return ObscuredPrefs.GetInt(SaveName + colorN);
    }

    public void SaveGemValues()
    {
        for(int i = 0; i < GemValues.Length; i++)
        {
            SaveGemValue(i, GemValues[i]);
        }
    }

    public void LoadGemValues()
    {
        for (int i = 0; i < GemValues.Length; i++)
        {
            GemValues[i] = LoadGemValue(i);
        }
    }
    #endregion

    #region Timer

    private static string TIMER_KEY = "TIMER_";

    public static void AddKey(string key)
    {
        string keyStr = GetTimerKeyString(key);
        // Stores the current UTC time as text under TIMER_ plus the key, and Save writes it out at
        // once.
        string dateStr = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
        ObscuredPrefs.SetString(keyStr, dateStr);
        ObscuredPrefs.Save();
    }

    public static void RemoveKey(string key)
    {
        string keyStr = GetTimerKeyString(key);
        ObscuredPrefs.DeleteKey(keyStr);
        ObscuredPrefs.Save();
    }

    // Return passed time in seconds
    public static int GetPassedSeconds(string key)
    {
        string keyStr = GetTimerKeyString(key);
        string timeStr = ObscuredPrefs.GetString(keyStr);
        if (string.IsNullOrEmpty(timeStr))
        {
            // A missing timer is started now, so the first query returns about 0 seconds.
            AddKey(key);
            timeStr = ObscuredPrefs.GetString(keyStr);
        }
        DateTime targetTime = DateTime.Parse(timeStr);
        // Elapsed time is now minus the stored time, truncated to whole seconds.
        return (int)(new TimeSpan((DateTime.UtcNow.Ticks) - targetTime.Ticks).TotalSeconds);
    }

    public static void AddSeconds(string key, int sec)
    {
        string keyStr = GetTimerKeyString(key);
        string timeStr = ObscuredPrefs.GetString(keyStr);
        DateTime targetTime = DateTime.Parse(timeStr);
        // Moving the stored start later by sec shortens the passed time by the same amount: a
        // start of 10:00:00 with 30 becomes 10:00:30.
        DateTime dateModifier = targetTime.AddSeconds(sec);
        string dateStr = dateModifier.ToString("yyyy/MM/dd HH:mm:ss");
        ObscuredPrefs.SetString(keyStr, dateStr);
        ObscuredPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        string keyStr = GetTimerKeyString(key);
        string timeStr = ObscuredPrefs.GetString(keyStr);
        bool result = !string.IsNullOrEmpty(timeStr);
        return result;
    }

    private static string GetTimerKeyString(string key)
    {
        return string.Format("{0}{1}", TIMER_KEY, key);
    }
    #endregion

    public void SetRewardEvent(UnityEngine.Events.UnityAction ua)
    {
        // Clears both ad flags and any earlier listener, so only the given action runs, and only
        // after both callbacks arrive for this request.
        rewardOn1 = rewardOn2 = false;
        RewardEvent.RemoveAllListeners();
        RewardEvent.AddListener(ua);
    }

    public void DoRewardEvent0(IronSourcePlacement aa)
    {
        rewardOn1 = true;
        if (rewardOn2)
        {
            RewardEvent.Invoke();
        }
    }

    public void DoRewardEvent()
    {
        rewardOn2 = true;
        if (rewardOn1)
        {
            RewardEvent.Invoke();
        }
    }

    #region OptionPanel
    public void SetGrapicValue(int index)
    {
        // The index is applied at once as a QualitySettings level, so it must be a valid quality
        // level index.
        GrapicValue.SetValue(index);
        LoadGrapicQuality();
    }
    public void LoadGrapicQuality()
    {
        QualitySettings.SetQualityLevel(GrapicValue.GetValue());
    }

    public int GetStrageTryCount(int i)
    {
        return ObscuredPrefs.GetInt(stageTryCountName + i);
    }

    public void PlusGetStrageTryCount(int i)
    {
        ObscuredPrefs.SetInt(stageTryCountName + i, GetStrageTryCount(i) + 1);
    }
    #endregion
}
