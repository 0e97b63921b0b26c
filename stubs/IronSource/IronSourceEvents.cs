// Stand-in for the ironSource SDK's IronSourceEvents component: holds the SDK's static callback
// events and raises the queued callbacks one a frame, as the SDK delivers them on the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    /// <summary>
    /// onRewardedVideoAvailabilityChangedEvent is never raised here, unlike the SDK, which raises
    /// it when availability changes.
    /// </summary>
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action onOfferwallClosedEvent;

    private Queue<Action> _pending = new Queue<Action>();

    public static void Queue(params Action[] callbacks)
    {
        IronSourceEvents events = FindObjectOfType<IronSourceEvents>();
        foreach (Action callback in callbacks)
            events._pending.Enqueue(callback);
    }

    void Update()
    {
        if (_pending.Count > 0)
            _pending.Dequeue()();
    }

    public static void RaiseRewardedVideoAdOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    public static void RaiseRewardedVideoAdStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
    public static void RaiseRewardedVideoAdEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
    /// <summary>
    /// The placement handed out is always empty, unlike the SDK's, which carries the reward's name
    /// and amount.
    /// </summary>
    public static void RaiseRewardedVideoAdRewarded() { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(new IronSourcePlacement()); }
    public static void RaiseRewardedVideoAdClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    public static void RaiseInterstitialAdReady() { if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent(); }
    /// <summary>
    /// A failed load always reports this same fixed error, whatever the cause.
    /// </summary>
    public static void RaiseInterstitialAdLoadFailed() { if (onInterstitialAdLoadFailedEvent != null) onInterstitialAdLoadFailedEvent(new IronSourceError(510, "Interstitial was not initialised")); }
    public static void RaiseInterstitialAdOpened() { if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent(); }
    public static void RaiseInterstitialAdShowSucceeded() { if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent(); }
    public static void RaiseInterstitialAdClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
    public static void RaiseOfferwallOpened() { if (onOfferwallOpenedEvent != null) onOfferwallOpenedEvent(); }
    public static void RaiseOfferwallAdCredited(Dictionary<string, object> credits) { if (onOfferwallAdCreditedEvent != null) onOfferwallAdCreditedEvent(credits); }
    public static void RaiseOfferwallClosed() { if (onOfferwallClosedEvent != null) onOfferwallClosedEvent(); }
}
