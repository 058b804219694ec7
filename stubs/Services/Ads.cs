// Stand-in for the ad mediation and cross-marketing service: a rewarded video always completes,
// interstitials and link buttons only report what they would show.
using System;
using UnityEngine;

public class IronSourcePlacement
{
    public string placementName;
    public string rewardName;
    public int rewardAmount;
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;

    static IronSourceEvents()
    {
        EngineHost.OnReset += () =>
        {
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdClosedEvent = null;
        };
    }

    internal static void RaiseRewardedThenClosed(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class PercentTracker
{
    public void triggerInAppPurchase(string productId)
    {
        Console.WriteLine("log: purchase tracked " + productId);
    }
}

public class M_ThirdPartyManager
{
    static M_ThirdPartyManager instance;

    public PercentTracker percentTracker = new PercentTracker();

    public static M_ThirdPartyManager Instance
    {
        get { return instance ?? (instance = new M_ThirdPartyManager()); }
    }

    /// <summary>
    /// The video plays to its end: the rewarded event, then the closed one.
    /// </summary>
    public void ShowRewardAd()
    {
        Console.WriteLine("ad: rewarded video watched");
        IronSourceEvents.RaiseRewardedThenClosed(new IronSourcePlacement { placementName = "DefaultRewardedVideo", rewardName = "Reward", rewardAmount = 1 });
    }

    public void ShowInterstitialAd()
    {
        Console.WriteLine("ad: interstitial shown");
    }

    /// <summary>
    /// Shows the scene's cross promotion, if it has one.
    /// </summary>
    public void ShowCrossMarketing()
    {
        Console.WriteLine("ad: cross promotion shown");
        Percent.CrossPromotion promotion = UnityEngine.Object.FindObjectOfType<Percent.CrossPromotion>();
        if (promotion != null)
        {
            promotion.SetState(Percent.CrossPromotion.Status.SHOW);
        }
    }

    public void ClickRate()
    {
        Application.OpenURL("https://store.example/apps/details");
    }

    public void ClickFacebook()
    {
        Application.OpenURL("https://facebook.example/game");
    }

    public void ClickYoutube()
    {
        Application.OpenURL("https://youtube.example/game");
    }
}
