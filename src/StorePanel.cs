/*
 * Drives the store screen. It shows a percentage per jam color and hands out timed free jam and
 * coins, behind a rewarded ad unless the no-ads flag is saved. It counts rewarded ads toward
 * unlocking green cards and runs in-app purchases. Each purchase button passes a product index and
 * a BoolEvent wired in Awake to IapManager.buy and shows a loading overlay; the matching handler
 * grants rewards on success and hides the overlay either way. Jam grants go through JamFly, which
 * adds the gems to ValueManager at once and then animates pooled icons, each landing raising the
 * on-screen count by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using UnityEngine.Events;

public class StorePanel : MonoBehaviour
{
	public TitleUIPannel myTitileUIPannel;
	public UpgradePanel myUpgradePanel;
	/// <summary>
	/// Indexed by (int)ColorEnum. Its Length also bounds the random color picks and the FirstJamSet
	/// loop, which reads ValueManager.GemValues by the same index.
	/// </summary>
	public JamUI[] JamUis;
	public Ease easeType;
	public TimeUIAD FreeJamBtn,FreeCoinBtn;
	public ConsumButton BeginnerPackageBtn, GreenPackageBtn;
	public ButtonADStack GreenUnitADStack, GreenBuildADStack, GreenSkillADStack;
	public Text FreeCoinText;
	/// <summary>
	/// Set by CoinSet from the last cleared stage and granted by AddFreeCoin.
	/// </summary>
	public int CoinValue;
	/// <summary>
	/// Serves two roles: it is the divisor for the rotate and scale durations, and it is the speed
	/// of the speed-based move. So all three tweens of an icon end at about the same time.
	/// </summary>
	public float flySpeed = 2048;
	public RectTransform JamPackageButtonTrf;
	public RectTransform redJamPackageButtonTrf,blueJamPackageButtonTrf,yellowJamPackageButtonTrf,greenJamPackageButtonTrf;
	public RectTransform smallCoinButtonTrf,middleCoinButtonTrf,bigCoinButtonTrf;
	public ConsumButton noAdsButton;

	/// <summary>
	/// Each event is handed to IapManager.buy and is raised with the purchase success flag; its
	/// handler is attached in Awake.
	/// </summary>
	Percent.BoolEvent onPurchaseNoAdsEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchaseBeginnerPackageEvent = new Percent.BoolEvent();
	Percent.BoolEvent GreenPackageCompleteEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchase1000CoinEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchase5000CoinEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchase10000CoinEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchaseJamPackageEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchaseRedJamPackageEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchaseYellowJamPackageEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchaseBlueJamPackageEvent = new Percent.BoolEvent();
	Percent.BoolEvent onPurchaseGreenJamPackageEvent = new Percent.BoolEvent();
	/// <summary>
	/// Landings counted by GoJamAndGreenBumping across every call on this panel.
	/// </summary>
	private int Count;

	void Start()
	{
		Init();
	}
	
	/// <summary>
	/// Refreshes the jam texts, both free-reward buttons' cooldown state, the three ad-stack labels
	/// and the free coin amount. GoJamAndGreenBumping calls it again after the green unlock.
	/// </summary>
	public void Init()
	{
		FirstJamSet();
		FreeJamBtn.CheckIsActive();
		FreeCoinBtn.CheckIsActive();
		GreenUnitADStack.SetStackText();
		GreenBuildADStack.SetStackText();
		GreenSkillADStack.SetStackText();
		CoinSet();
	}

	public void GetBonusJam() 
	{
		// The int overload of Random.Range excludes the upper bound, so rnd is always a valid
		// JamUis index.
		int rnd = Random.Range(0,JamUis.Length);
		JamFly((ColorEnum)rnd,1,FreeJamBtn.myTrf,true);
	}

	public void GetFreeJam()
	{
		// With no-ads saved the reward is given directly. Otherwise AddFreeJam is registered as
		// the reward callback before the ad is shown.
		if(ValueManager.GetInstance.NoAdsSaver.GetValue())
		{
			AddFreeJam();
		}
		else
		{
			ValueManager.GetInstance.SetRewardEvent(AddFreeJam);
			M_ThirdPartyManager.Instance.ShowRewardAd();
		}
	}

	public void AddFreeJam()
	{
		FreeJamBtn.TimerOn();
		// Resets each tmpCount to the stored gem value, so the text starts from the saved total
		// and climbs one per landing.
		FirstJamSet();
		int rnd = Random.Range(0,JamUis.Length);
		JamFly((ColorEnum)rnd,1,FreeJamBtn.myTrf,true);
	}

	public void GetFreeCoin()
	{
		if(ValueManager.GetInstance.NoAdsSaver.GetValue())
		{
			AddFreeCoin();
		}
		else
		{
			ValueManager.GetInstance.SetRewardEvent(AddFreeCoin);
			M_ThirdPartyManager.Instance.ShowRewardAd();
		}
	}

	void CoinSet()
	{
		// For example, last cleared stage 3 gives 400 + 330 = 730, shown as "+730 Coin".
		CoinValue = 400 + ValueManager.GetInstance.lastClearStageNumberSaver.GetValue() * 110;
		FreeCoinText.text = "+" + CoinValue + " Coin";
	}

	public void AddFreeCoin()
	{
		// Starts the cooldown before the coins are granted, so the button greys out at once.
		FreeCoinBtn.TimerOn();
		ValueManager.GetInstance.GetBonusMoney(CoinValue,FreeCoinBtn.myTrf);
	}

	public void GetGreenUnitStack()
	{
		// Only an ad grants a stack step here; there is no no-ads shortcut as in GetFreeJam.
		ValueManager.GetInstance.SetRewardEvent(greenUnitStackPlus);
		M_ThirdPartyManager.Instance.ShowRewardAd();
	}

	void greenUnitStackPlus()
	{
		GreenUnitADStack.StackUp();
		// After five or more watched ads, it disables the stack button and makes the green unit
		// card usable. It switches the title panel to upgrade mode focused on green and unlocks
		// that upgrade button. The build and skill versions below differ only in CardCategory.
		if(GreenUnitADStack.myIntSaver.GetValue() >= 5)
		{
			GreenUnitADStack.DisableButton();
			GameControllUIPanel.GetInstance.SetUsableCard(CardCategory.Unit,ColorEnum.Green);
			myTitileUIPannel.myTitleUIPannelState = TitleUIPannelState.Upgrade;
			myTitileUIPannel.SetUpgradeMode();
			myTitileUIPannel.TitlePanelTween();
			myUpgradePanel.FocusToGreen();
			myUpgradePanel.upgradeCardButtonPanels[(int)CardCategory.Unit].upgradeCardButtons[(int)ColorEnum.Green].UnlockButton();
		}
	}

	public void GetGreenBuildStack()
	{
		ValueManager.GetInstance.SetRewardEvent(GreenBuildStackPlus);
		M_ThirdPartyManager.Instance.ShowRewardAd();
	}

	public void GreenBuildStackPlus()
	{
		GreenBuildADStack.StackUp();
		if(GreenBuildADStack.myIntSaver.GetValue() >= 5)
		{
			GreenBuildADStack.DisableButton();
			GameControllUIPanel.GetInstance.SetUsableCard(CardCategory.Build,ColorEnum.Green);
			myTitileUIPannel.myTitleUIPannelState = TitleUIPannelState.Upgrade;
			myTitileUIPannel.SetUpgradeMode();
			myTitileUIPannel.TitlePanelTween();
			myUpgradePanel.FocusToGreen();
			myUpgradePanel.upgradeCardButtonPanels[(int)CardCategory.Build].upgradeCardButtons[(int)ColorEnum.Green].UnlockButton();
		}
	}

	public void GetGreenSkillStack()
	{
		ValueManager.GetInstance.SetRewardEvent(GreenSkillStackPlus);
		M_ThirdPartyManager.Instance.ShowRewardAd();

	}

	public void GreenSkillStackPlus()
	{
		GreenSkillADStack.StackUp();
		if(GreenSkillADStack.myIntSaver.GetValue() >= 5)
		{
			GreenSkillADStack.DisableButton();
			GameControllUIPanel.GetInstance.SetUsableCard(CardCategory.Skill,ColorEnum.Green);
			myTitileUIPannel.myTitleUIPannelState = TitleUIPannelState.Upgrade;
			myTitileUIPannel.SetUpgradeMode();
			myTitileUIPannel.TitlePanelTween();
			myUpgradePanel.FocusToGreen();
			myUpgradePanel.upgradeCardButtonPanels[(int)CardCategory.Skill].upgradeCardButtons[(int)ColorEnum.Green].UnlockButton();
		}
	}

	public void FirstJamSet()
	{
		for(int i = 0; i<JamUis.Length; i++)
		{
			SetJamText((ColorEnum)i,ValueManager.GetInstance.GemValues[i]);
		}
	}

	void SetJamText(ColorEnum ColorE , int JamValue)
	{
		JamUis[(int)ColorE].tmpCount = JamValue;
		// tmpCount mirrors the shown number so landing callbacks can add to it.
		JamUis[(int)ColorE].JamUiTexts.text = JamValue.ToString() + "%▲";
	}

	/// <summary>
	/// amount is both the amount granted and the number of pooled icons animated. JamPools of that
	/// color must hold at least amount entries (10 for the gem packs).
	/// </summary>
	void JamFly(ColorEnum ColorE, int amount, RectTransform pivotTrf ,bool tmp = true)
	{
		// The stored total rises by the full amount before any icon moves; the text catches up as
		// each icon lands.
		ValueManager.GetInstance.GemPlus(ColorE,amount);
		
		for (int i = 0; i < amount; i++)
		{
			// tmp true picks the plain flight; false also feeds the green unlock counter.
			if(tmp)
				GoJam(ColorE,JamUis[(int)ColorE].JamPools[i],pivotTrf);
			else
				GoJamAndGreenBumping(ColorE,JamUis[(int)ColorE].JamPools[i],pivotTrf);
		}
		SoundManager.GetInstance.jamSound.Play();
	}

	public void GoJam(ColorEnum ColorE, RectTransform BoltTrf , RectTransform pivotTrf)
	{
		int colorN = (int)ColorE;
		BoltTrf.gameObject.SetActive(true);
		// Each icon starts at a random tilt and rotates back to zero during the flight.
		BoltTrf.eulerAngles = Vector3.forward * Random.Range(0f,360f);
		BoltTrf.gameObject.SetActive(true);
		BoltTrf.transform.position = pivotTrf.transform.position;
		// Scatters the start inside a box under the pivot. For a 200 by 100 pivot, x shifts by
		// -100 to 100 and y by -100 to 0.
		BoltTrf.anchoredPosition += Vector2.left * pivotTrf.sizeDelta.x / 2 + new Vector2(Random.Range(0,pivotTrf.sizeDelta.x),Random.Range(-pivotTrf.sizeDelta.y,0));
		// For example, 1024 units to the frame icon at flySpeed 2048 gives 0.5 s for the rotate
		// and scale tweens.
		float time = Vector2.Distance(JamUis[colorN].FramJamIconTrf.position,BoltTrf.position) / flySpeed;

		// The fixed 0.3 s wait plus a random 0 to 0.5 s staggers icons launched in the same frame.
		float P_Delay = Random.Range(0,0.5f);
		BoltTrf.DOLocalRotate(Vector3.zero, time , RotateMode.Fast).SetDelay(0.3f + P_Delay).SetEase(easeType);
		BoltTrf.DOScale(Vector3.one,time).SetDelay(0.3f + P_Delay).SetEase(easeType);
		// SetSpeedBased makes flySpeed a speed, so the move time depends on distance just like
		// time above.
		BoltTrf.DOMove(JamUis[colorN].FramJamIconTrf.position , flySpeed,false).SetSpeedBased(true).SetEase(easeType).SetDelay(0.3f + P_Delay)
			.OnComplete(()=>
		{
			BoltTrf.gameObject.SetActive(false);
			JamIconBounce(ColorE);
			// Adds one to tmpCount and then writes the new value into the text, so after all
			// landings the text equals the stored total.
			SetJamText(ColorE,JamUis[colorN].tmpCount += 1);
		});
	}

	public void GoJamAndGreenBumping(ColorEnum ColorE, RectTransform BoltTrf , RectTransform pivotTrf)
	{
		int colorN = (int)ColorE;
		BoltTrf.gameObject.SetActive(true);
		BoltTrf.eulerAngles = Vector3.forward * Random.Range(0f,360f);
		BoltTrf.gameObject.SetActive(true);
		BoltTrf.transform.position = pivotTrf.transform.position;
		BoltTrf.anchoredPosition += Vector2.left * pivotTrf.sizeDelta.x / 2 + new Vector2(Random.Range(0,pivotTrf.sizeDelta.x),Random.Range(-pivotTrf.sizeDelta.y,0));
		float time = Vector2.Distance(JamUis[colorN].FramJamIconTrf.position,BoltTrf.position) / flySpeed;

		float P_Delay = Random.Range(0,0.5f);
		BoltTrf.DOLocalRotate(Vector3.zero, time , RotateMode.Fast).SetDelay(0.3f + P_Delay).SetEase(easeType);
		BoltTrf.DOScale(Vector3.one,time).SetDelay(0.3f + P_Delay).SetEase(easeType);
		BoltTrf.DOMove(JamUis[colorN].FramJamIconTrf.position , flySpeed,false).SetSpeedBased(true).SetEase(easeType).SetDelay(0.3f + P_Delay)
			.OnComplete(()=>
		{
			// Every landing from this method, from any call, adds to Count.
			Count ++;
			BoltTrf.gameObject.SetActive(false);
			JamIconBounce(ColorE);
			SetJamText(ColorE,JamUis[colorN].tmpCount += 1);

			// The equality check fires only on the fifth landing. It unlocks all three green
			// upgrade buttons, unlike the single-category ad stacks, and then refreshes the panel
			// through Init.
			if(Count == 5)
			{
				myTitileUIPannel.myTitleUIPannelState = TitleUIPannelState.Upgrade;
				myTitileUIPannel.SetUpgradeMode();
				myTitileUIPannel.TitlePanelTween();
				myUpgradePanel.FocusToGreen();
				myUpgradePanel.upgradeCardButtonPanels[(int)CardCategory.Unit].upgradeCardButtons[(int)ColorEnum.Green].UnlockButton();
				myUpgradePanel.upgradeCardButtonPanels[(int)CardCategory.Build].upgradeCardButtons[(int)ColorEnum.Green].UnlockButton();
				myUpgradePanel.upgradeCardButtonPanels[(int)CardCategory.Skill].upgradeCardButtons[(int)ColorEnum.Green].UnlockButton();
				Init();
			}
		});
	}

	void JamIconBounce(ColorEnum ColorE)
	{
		int colorN = (int)ColorE;
		// Killing running tweens lets rapid landings restart the bounce from the current scale
		// instead of stacking scale tweens.
		JamUis[colorN].FramJamIconTrf.DOKill();
		JamUis[colorN].FramJamIconTrf.DOScale(Vector3.one * 1.5f, 0.1f).OnComplete(()=>
		{
			JamUis[colorN].FramJamIconTrf.DOScale(Vector3.one, 0.1f);
		});
	}

	
	public void DoRestore()
    {
        // Same call as RestoreButtonClick.
        IapManager.GetInstance.RestorePurchases();
    }

	/// <summary>
	/// Listeners are attached in Awake, which runs before Start and before any purchase button can
	/// be clicked.
	/// </summary>
	void Awake()
	{
		onPurchaseNoAdsEvent.AddListener(onPurchaseNoAdsComplete);
		onPurchaseBeginnerPackageEvent.AddListener(onPurchaseBeginnerPackageComplete);
		GreenPackageCompleteEvent.AddListener(onPurchaseGreenPacageComplete);
		onPurchase1000CoinEvent.AddListener(onPurchase1000CoinComplete);
		onPurchase5000CoinEvent.AddListener(onPurchase5000CoinComplete);
		onPurchase10000CoinEvent.AddListener(onPurchase10000CoinComplete);
		onPurchaseJamPackageEvent.AddListener(onPurchaseJamPackageComplete);
		onPurchaseRedJamPackageEvent.AddListener(onPurchaseRedJamPackageComplete);
		onPurchaseYellowJamPackageEvent.AddListener(onPurchaseYellowJamPackageComplete);
		onPurchaseBlueJamPackageEvent.AddListener(onPurchaseBlueJamPackageComplete);
		onPurchaseGreenJamPackageEvent.AddListener(onPurchaseGreenJamPackageComplete);
		
	}

	public void GetNoAds()
	{
		// The first argument selects the product; the handler runs when IapManager raises the
		// event.
		IapManager.GetInstance.buy(0,onPurchaseNoAdsEvent, true);
		LoadingPanelOn();
	}
	/// <summary>
	/// On success it hides the no-ads button, shows the confirmation popup and reports the purchase
	/// to both trackers. LoadingPanelOff runs whether or not it succeeded.
	/// </summary>
	public void onPurchaseNoAdsComplete(bool isSuccess)
	{		
		if(isSuccess)
		{
			noAdsButton.DisableTween();
			GameControllUIPanel.GetInstance.noAdsPopUp.NoAdsPopUpOn();
			M_AppsFlyer.Instance.TrackRichEvent("no_ads", "1.99", "NoAds");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("no_ads");
		}
		LoadingPanelOff();
	}

	public void GetBeginnerPackagae()
	{
		IapManager.GetInstance.buy(1,onPurchaseBeginnerPackageEvent, true);
		LoadingPanelOn();
	}
	public void onPurchaseBeginnerPackageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			// Grants 10000 coins plus 5 jam of each color. Each color's JamPools therefore needs
			// at least 5 entries.
			FirstJamSet();
			ValueManager.GetInstance.GetBonusMoney(10000,BeginnerPackageBtn.myTrf);
			JamFly(ColorEnum.Red,5,BeginnerPackageBtn.myTrf,true);
			JamFly(ColorEnum.Yellow,5,BeginnerPackageBtn.myTrf,true);
			JamFly(ColorEnum.Blue,5,BeginnerPackageBtn.myTrf,true);
			JamFly(ColorEnum.Green,5,BeginnerPackageBtn.myTrf,true);
			myUpgradePanel.GemTextSetting();
			BeginnerPackageBtn.DisableTween();
			M_AppsFlyer.Instance.TrackRichEvent("beginner_package", "1.99", "Jam+Coin");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("beginner_package");
		}
		LoadingPanelOff();
	}

	public void GetGreenPackagae()
	{
		IapManager.GetInstance.buy(2,GreenPackageCompleteEvent, true);
		LoadingPanelOn();
	}

	public void onPurchaseGreenPacageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			FirstJamSet();

			// i is used as the slot index, as the CardCategory and as the upgrade panel index.
			// These three must stay in the same order.
			for(int i=0; i<GameControllUIPanel.GetInstance.unitCardSlots.Length; i++)
			{
				GameControllUIPanel.GetInstance.unitCardSlots[i].DB_DropCardDatas.CardLevelUp(3,10);
				myUpgradePanel.upgradeCardButtonPanels[i].upgradeCardButtons[3].SetLevelText();
				GameControllUIPanel.GetInstance.SetUsableCard((CardCategory)i,ColorEnum.Green);
			}

			// Passes false, so these five landings go through GoJamAndGreenBumping. When Count
			// starts at 0, the fifth landing runs the green unlock.
			JamFly(ColorEnum.Green,5,GreenPackageBtn.myTrf,false);
			myUpgradePanel.GemTextSetting();
			GreenPackageBtn.DisableTween();
			M_AppsFlyer.Instance.TrackRichEvent("green_package", "3.99", "Jam+Character");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("green_package");
		}
		LoadingPanelOff();
	}

	// 코인 구매
	public void GetSmallCoin()
	{
		IapManager.GetInstance.buy(3,onPurchase1000CoinEvent, true);
		LoadingPanelOn();
	}
	public void onPurchase1000CoinComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			// Grants 10000 coins, flown from the small coin button.
			ValueManager.GetInstance.GetBonusMoney(10000,smallCoinButtonTrf);
			M_AppsFlyer.Instance.TrackRichEvent("10000Coin", "1.99", "Coin");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("10000Coin");
		}
		LoadingPanelOff();
	}

	public void GetMiddleCoin()
	{
		IapManager.GetInstance.buy(4,onPurchase5000CoinEvent, true);
		LoadingPanelOn();
	}
	public void onPurchase5000CoinComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			// Grants 25000 coins.
			ValueManager.GetInstance.GetBonusMoney(25000,middleCoinButtonTrf);
			M_AppsFlyer.Instance.TrackRichEvent("25000Coin", "3.99", "Coin");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("25000Coin");
		}
		LoadingPanelOff();
	}

	public void GetBigCoin()
	{
		IapManager.GetInstance.buy(5,onPurchase10000CoinEvent, true);
		LoadingPanelOn();
	}
	public void onPurchase10000CoinComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			// Grants 60000 coins.
			ValueManager.GetInstance.GetBonusMoney(60000,bigCoinButtonTrf);
			M_AppsFlyer.Instance.TrackRichEvent("60000Coin", "5.99", "Coin");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("60000Coin");
		}
		LoadingPanelOff();
	}
	// 젬 구매
	public void GetJamPackagae()
	{
		IapManager.GetInstance.buy(6,onPurchaseJamPackageEvent, true);
		LoadingPanelOn();
	}
	public void onPurchaseJamPackageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			FirstJamSet();
			// Four flights of 10 launch 40 icons, so every color's pool needs at least 10 entries.
			JamFly(ColorEnum.Red,10,JamPackageButtonTrf,true);
			JamFly(ColorEnum.Yellow,10,JamPackageButtonTrf,true);
			JamFly(ColorEnum.Blue,10,JamPackageButtonTrf,true);
			JamFly(ColorEnum.Green,10,JamPackageButtonTrf,true);
			myUpgradePanel.GemTextSetting();
			M_AppsFlyer.Instance.TrackRichEvent("JampPackage", "2.99", "Coin");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("JampPackage");
		}
		LoadingPanelOff();
	}
	public void GetRedJamPackagae()
	{
		IapManager.GetInstance.buy(7,onPurchaseRedJamPackageEvent, true);
		LoadingPanelOn();
	}
	public void onPurchaseRedJamPackageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			FirstJamSet();
			JamFly(ColorEnum.Red,10,redJamPackageButtonTrf,true);
			myUpgradePanel.GemTextSetting();
			M_AppsFlyer.Instance.TrackRichEvent("RedJamPackage", "1.99", "RedJam");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("RedJamPackage");
		}
		LoadingPanelOff();
	}
	public void GetYellowJamPackagae()
	{
		IapManager.GetInstance.buy(8,onPurchaseYellowJamPackageEvent, true);
		LoadingPanelOn();
	}
	public void onPurchaseYellowJamPackageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			FirstJamSet();
			JamFly(ColorEnum.Yellow,10,yellowJamPackageButtonTrf,true);
			myUpgradePanel.GemTextSetting();
			M_AppsFlyer.Instance.TrackRichEvent("YellowJamPackage", "1.99", "YellowJam");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("YellowJamPackage");
		}
		LoadingPanelOff();
	}
	public void GetBlueJamPackagae()
	{
		IapManager.GetInstance.buy(9,onPurchaseBlueJamPackageEvent, true);
		LoadingPanelOn();
	}
	public void onPurchaseBlueJamPackageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			FirstJamSet();
			JamFly(ColorEnum.Blue,10,blueJamPackageButtonTrf,true);
			myUpgradePanel.GemTextSetting();
			M_AppsFlyer.Instance.TrackRichEvent("BlueJamPackage", "1.99", "BlueJam");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("BlueJamPackage");
		}
		LoadingPanelOff();
	}
	public void GetGreenJamPackagae()
	{
		IapManager.GetInstance.buy(10,onPurchaseGreenJamPackageEvent, true);
		LoadingPanelOn();
	}
	public void onPurchaseGreenJamPackageComplete(bool isSuccess)
	{
		if(isSuccess)
		{
			FirstJamSet();
			JamFly(ColorEnum.Green,10,greenJamPackageButtonTrf,true);
			myUpgradePanel.GemTextSetting();
			M_AppsFlyer.Instance.TrackRichEvent("GreenJamPackage", "1.99", "GreenJam");
			M_ThirdPartyManager.Instance.percentTracker.triggerInAppPurchase("GreenJamPackage");
		}
		LoadingPanelOff();
	}

	

	public void RestoreButtonClick()
	{
		IapManager.GetInstance.RestorePurchases();
	}

	public GameObject LoadingPanel;
	Coroutine LoadingPanelC;
	/// <summary>
	/// True while the overlay is up. It lets LoadingPanelOff run its body only once, whether the
	/// purchase callback or the timeout gets there first.
	/// </summary>
	bool TimerCoroutineOn;

	void LoadingPanelOn()
	{
		TimerCoroutineOn = true;
		LoadingPanel.gameObject.SetActive(true);
		LoadingPanelC = StartCoroutine(LoadingPanelOnC());
	}
	
	void LoadingPanelOff()
	{
		if(TimerCoroutineOn)
		{
			TimerCoroutineOn = false;
			LoadingPanel.gameObject.SetActive(false);
			// Stops the 7-second fallback when the purchase callback arrives first.
			if (LoadingPanelC != null)
				StopCoroutine(LoadingPanelC);
		}
	}


	IEnumerator LoadingPanelOnC()
	{
		// Hides the overlay after 7 seconds if no purchase callback arrives.
		yield return new WaitForSeconds(7f);
		LoadingPanelOff();
	}
}
