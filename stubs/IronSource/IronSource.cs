// Stand-in for the ironSource ad SDK's IronSource.Agent: ad units named at init are available, and
// each request queues the callbacks the SDK would send on IronSourceEvents.
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    private static IronSource _agent;
    private List<string> _adUnits = new List<string>();

    public static IronSource Agent
    {
        get
        {
            if (_agent == null)
                _agent = new IronSource();
            return _agent;
        }
    }

    public void init(string appKey, params string[] adUnits)
    {
        _adUnits = new List<string>(adUnits);
        Debug.Log("IronSource init: " + string.Join(", ", adUnits));
    }

    public void onApplicationPause(bool isPaused)
    {
        Debug.Log("IronSource pause: " + isPaused);
    }

    /// <summary>
    /// Available whenever the unit was named at init, unlike the SDK, where it depends on an ad
    /// having loaded.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        return _adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO);
    }

    public void showRewardedVideo()
    {
        // No video plays; every step up to the reward is reported in order.
        IronSourceEvents.Queue(
            IronSourceEvents.RaiseRewardedVideoAdOpened,
            IronSourceEvents.RaiseRewardedVideoAdStarted,
            IronSourceEvents.RaiseRewardedVideoAdEnded,
            IronSourceEvents.RaiseRewardedVideoAdRewarded,
            IronSourceEvents.RaiseRewardedVideoAdClosed);
    }

    public bool isOfferwallAvailable()
    {
        return _adUnits.Contains(IronSourceAdUnits.OFFERWALL);
    }

    public void showOfferwall()
    {
        IronSourceEvents.Queue(IronSourceEvents.RaiseOfferwallOpened, IronSourceEvents.RaiseOfferwallClosed);
    }

    public void getOfferwallCredits()
    {
        // Only logs, where the SDK asks for credits and later raises the credited event.
        Debug.Log("IronSource offerwall credits requested");
    }

    public void loadInterstitial()
    {
        if (_adUnits.Contains(IronSourceAdUnits.INTERSTITIAL))
            IronSourceEvents.Queue(IronSourceEvents.RaiseInterstitialAdReady);
        else
            IronSourceEvents.Queue(IronSourceEvents.RaiseInterstitialAdLoadFailed);
    }

    public void showInterstitial()
    {
        IronSourceEvents.Queue(
            IronSourceEvents.RaiseInterstitialAdOpened,
            IronSourceEvents.RaiseInterstitialAdShowSucceeded,
            IronSourceEvents.RaiseInterstitialAdClosed);
    }
}
