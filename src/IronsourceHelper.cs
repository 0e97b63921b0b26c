using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GameAnalyticsSDK;

/// <summary>
/// Singleton ad layer that relays ironSource callbacks into rewards, audio muting and analytics;
/// ads are shown only when the SDK reports availability or readiness.
/// </summary>
public class IronsourceHelper : SingletonBase<IronsourceHelper>
{
    private IronSourceEvents _ironSourceEvents;  // ironSource events monobeviour
    private Utils.AdRewardType _currentAdRewardType; // reward type that user will rewarded after video ends
    private bool _flyingCoinsNeeded;                                 // checks for if flying coins needed, not currently being used
    private string _from = string.Empty;                             // Log from which screen user watches ad
    private bool _interstitialReady = false;
    private string _interstitialFrom = string.Empty;
    private string language;
    private string utcOffset;

    #region rewarded reward amount parameters
    /// <summary>
    /// Holds the value passed to ShowRewardedVideo; RewardPlayer multiplies it in place, so it must
    /// be set again before each video.
    /// </summary>
    private int _coinReward; // coin reward, multiplied by the reward multiplier when granted
    private int _showedCoins; // this amount of coins will be shown to user as reward, don't use it for calculate 
    #endregion

    #region Unity messages
    /// <summary>
    /// Unity start message
    /// </summary>
    void Start () {
        // Cached once here for the interstitial click and view analytics; RewardPlayer reads fresh
        // values instead.
        language = LocalizationManager.Instance.GetCurrentLanguage().ToString();
        utcOffset = LocalizationManager.Instance.GetUtcOffset().ToString();

        _ironSourceEvents = GetComponent<IronSourceEvents>();

        try{
            // SDK init
            string userId = SystemInfo.deviceUniqueIdentifier;
            string appKey = "IRONSOURCE_APP_KEY";
            // Client-side callbacks are enabled before init so reward events arrive through
            // IronSourceEvents on the device.
            IronSourceConfig.Instance.setClientSideCallbacks(true);
            // Only rewarded video and interstitial are initialised here, so offerwall availability
            // depends on setup done elsewhere.
            IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        }catch(Exception e){
            Debug.Log("#error:"+e.ToString());
        }
        
    }

    /// <summary>
    /// Unity application pause message
    /// </summary>
    /// <param name="isPaused"></param>
    void OnApplicationPause(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    /// <summary>
    /// Unity enable message
    /// </summary>
    void OnEnable(){
        // Handlers are static events, so they are attached on enable and detached on disable to
        // avoid duplicate calls after re-enabling.
        SubscribeToEvents(true);
    }

    /// <summary>
    /// Unity disable  message
    /// </summary>
    void OnDisable(){
        SubscribeToEvents(false);
    }
    #endregion

    #region API for other scripts
    /// <summary>
    /// Tries to show rewarded video ad.If ad is not available in server nothing will happen.
    /// coins parameter is used if reward type is Utils.AdRewardType.Coins.If any other type is selected this function
    /// will ignore coins amount.
    /// </summary>
    /// <param name="adRewardType"> reward type user will get after watching the video</param>
    /// <param name="from"> from which screen this ad called</param>
    /// <param name="coinAmount"> reward coin amount</param>
    /// <param name="showedCoins"> coins will be shown to get flying coins but showedCoins will not be rewarded</param>
    public void ShowRewardedVideo(Utils.AdRewardType adRewardType,string from,int coinAmount = 0,int showedCoins = 0){

        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            // Reward state is stored only when a video will actually show, so a failed call keeps
            // the previous values.
            _coinReward = coinAmount;
            _showedCoins = showedCoins;

            // Zero means "show the real reward": coinAmount 50 with showedCoins 0 displays 50
            // flying coins.
            if (showedCoins == 0)
                _showedCoins = _coinReward;

            _from = from;
            _currentAdRewardType = adRewardType;
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            Debug.Log("###SUPERSONIC: Rewarded Video not Available");
        }

        
    }

    public void ShowOfferWall() {

        if (IronSource.Agent.isOfferwallAvailable())
        {
            IronSource.Agent.showOfferwall();
        }
        else
        {
            Debug.Log("###SUPERSONIC: Offerwall not Available");
        }
    }

	public bool ShowInterstitial (string from) {
        // Readiness is consumed on show, so a second call before the next ready event returns
        // false.
        if (_interstitialReady) {
            _interstitialFrom = from;
            IronSource.Agent.showInterstitial();
            AnalyticsController.GameAnalyticsDesignEvent(new string[]{ "Interstitial show", from});
			AnalyticsController.FlurryEvent("INTERSTITIAL_SHOW", new Dictionary<string, string> {{"from", from}});
            // Cleared right after the show request; a new ready event is needed, which the close
            // handler requests by reloading.
            _interstitialReady = false;
            return true;
        } else {
            Debug.Log("ShowInterstitial, ad not ready");
            return false;
        }
    }

    public void LoadInterstitial () {
        Debug.Log("LoadInterstitial");
        IronSource.Agent.loadInterstitial();
    }
    #endregion

    #region Event subscription
    /// <summary>
    /// Add and remove lists must stay identical, otherwise a handler stays attached after disable.
    /// </summary>
    void SubscribeToEvents(bool subscribe){

        if (subscribe) {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += MyRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += MyRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += MyVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += MyVideoStartEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += MyVideoEndEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += MyRewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += MyRewardedVideoShowFailEvent;

            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

            IronSourceEvents.onOfferwallOpenedEvent += MyOfferwallOpenedEvent;
            IronSourceEvents.onOfferwallAdCreditedEvent += MyOfferwallAdCreditedEvent;
            IronSourceEvents.onOfferwallClosedEvent += MyOfferwallClosedEvent;
        }else {
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= MyRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= MyRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= MyVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent -= MyVideoStartEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent -= MyVideoEndEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= MyRewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= MyRewardedVideoShowFailEvent;

            IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailEvent;
            IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;

            IronSourceEvents.onOfferwallOpenedEvent -= MyOfferwallOpenedEvent;
            IronSourceEvents.onOfferwallAdCreditedEvent -= MyOfferwallAdCreditedEvent;
            IronSourceEvents.onOfferwallClosedEvent -= MyOfferwallClosedEvent;
        }
        
    }
    #endregion

    #region Event Handlers for video ad
    /// <summary>
    /// Called after the Rewarded video init success
    /// </summary>
    void MyRewardedVideoInitSuccessEvent(){

        Debug.Log("###SUPERSONIC: Rewarded Video init was succesful");
    }

    /// <summary>
    /// Called when the Rewarded video fails to show
    /// </summary>
    void MyRewardedVideoShowFailEvent(IronSourceError ironsourceError){

        Debug.Log("###SUPERSONIC: Rewarded Video Error: "+ironsourceError.ToString());
    }


    /// <summary>
    /// Called when the rewarded video is opened
    /// </summary>
    void MyRewardedVideoAdOpenedEvent(){
        // Audio is muted on open and restored in the close handler; the two must stay paired.
        ToggleSounds(false);
        PauseGame(true);
        AnalyticsController.GameAnalyticsDesignEvent(new string[]{"Ad", "Started", _from});
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_currency", "USD");
        // Fixed nominal revenue sent per rewarded open, independent of the real ad value.
        eventValues.Add("af_revenue", "0.01");
        eventValues.Add("af_quantity", "1");
        eventValues.Add("af_content_type", "ad");
        AppsFlyer.trackRichEvent("af_ad_watched", eventValues);
        Debug.Log("###SUPERSONIC: Rewarded Video opened");
    }

    void MyRewardedVideoAdRewardedEvent(IronSourcePlacement ironsourcePlacement){
        Debug.Log("###SUPERSONIC: Rewarded Video reward player event");
        // Reward is granted on the rewarded event, not on close, so closing early without this
        // event grants nothing.
        RewardPlayer();
    }

    /// <summary>
    ///  Called after the rewarded video is closed.
    /// </summary>
    void MyRewardedVideoAdClosedEvent(){
        
        ToggleSounds(true);
        PauseGame(false);
        // Runs on every close, including when no reward event fired, so coins may fly without
        // being granted.
        ShowFlyingCoins();
        Debug.Log("###SUPERSONIC: Rewarded Video closed!");
    }

    /// <summary>
    /// The rewarded video availability changed
    /// </summary>
    /// <param name="available"> new availability of the rewarded video</param>
    void MyVideoAvailabilityChangedEvent(bool available){

        Debug.Log("###SUPERSONIC: Video availibility changed! Availibility Changed" + available);
    }

    void MyVideoStartEvent(){

        Debug.Log("###SUPERSONIC: Video started");
    }

    void MyVideoEndEvent() {
        Debug.Log("###SUPERSONIC: Rewarded Video ended!");
    }
    #endregion

    #region Event Handlers for offerwall
    /// <summary>
    /// Called after the Offerwall has been initialized.
    /// </summary>
    void MyOfferwallInitSuccessEvent(){

        Debug.Log("###SUPERSONIC:Offerwall init was successful!");
        IronSource.Agent.getOfferwallCredits();
    }
    /// <summary>
    /// Called after the Offerwall has failed to initialize.
    /// </summary>
    /// <param name="supersonicError"> Contains the cause for Offerwall init failure.</param>
    void MyOfferwallInitFailEvent(IronSourceError supersonicError){

        Debug.Log("###SUPERSONIC: Offerwall init failed");
    }
    /// <summary>
    /// Called after the Offerwall is opened.
    /// </summary>

    void MyOfferwallOpenedEvent() {
        ToggleSounds(false);
        PauseGame(true);
        Debug.Log("###SUPERSONIC: Offerwall opened");
    }

    /// <summary>
    ///   Called after the user has completed an Offer and has credits to collect.
    /// </summary>
    /// <param name="dict"> Contains the Credits count</param>
    void MyOfferwallAdCreditedEvent(Dictionary<string, object> dict){
        // Throws if the dictionary lacks either key; the payload must carry "credits" and
        // "totalCreditsFlag".
        int currentCredits = Convert.ToInt32(dict["credits"]);
        bool totalCreditsFlag = Convert.ToBoolean(dict["totalCreditsFlag"]);

        // Only incremental credit reports (flag false) are added, so total-balance reports don't
        // double-count coins.
        if (currentCredits > 0 && totalCreditsFlag == false)
        {
            SingletonBase<GameManager>.Instance.PlayerData.coins += currentCredits;
            SingletonBase<GameManager>.Instance.SaveGame();
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_currency", "USD");

            // Credits are divided by 10000 for revenue: 250 credits report 0.025.
            float revenue = currentCredits / 100f / 100f;
            eventValues.Add("af_revenue", revenue.ToString());
            eventValues.Add("af_quantity", "1");
            eventValues.Add("af_content_type", "offer_completed");
            AppsFlyer.trackRichEvent("af_offer_completed", eventValues);
        }

        Debug.Log("###SUPERSONIC: Offerwall credited");
    }


    /// <summary>
    /// Called after the Offerwall has been closed.
    /// Requests the user's credits and shows the flying coins.
    /// </summary>
    void MyOfferwallClosedEvent() {
        ToggleSounds(true);
        PauseGame(false);
        IronSource.Agent.getOfferwallCredits();
        Debug.Log("###SUPERSONIC: Offerwall closed");
        ShowFlyingCoins();
    }

    /// <summary>
    /// Called after the Offerwall has failed to show.
    /// </summary>
    /// <param name="supersonicError"> Contains the cause for the show failure</param>
    void MyOfferwallShowFailEvent(IronSourceError supersonicError){

        Debug.Log("###SUPERSONIC: Offerwall show failed "+ supersonicError.ToString());
    }
    /// <summary>
    /// Called after the request to the user’s credit balance has failed.
    /// </summary>
    /// <param name="supersonicError"> Contains the cause for credits request failure</param>
    void MyGetOfferwallCreditsFailEvent(IronSourceError supersonicError) {
        Debug.Log("###SUPERSONIC: Offerwall credits failed!");
    }
    #endregion   

    #region Event Handlers for interstitial

    /// Invoked when the initialization process has succeeded.
    void InterstitialInitSuccessEvent() {
        Debug.Log("InterstitialInitSuccessEvent");
    }

    /// Invoked when the initialization process has failed.
    /// @param error - contains information about the failure.
    void InterstitialInitFailEvent(IronSourceError error) {
        Debug.Log("InterstitialInitFailEvent");
    }

    /// Invoked when an interstitial ad is loaded and ready to show.
    void InterstitialReadyEvent() {
        _interstitialReady = true;
        Debug.Log("InterstitialReadyEvent");
    }

    /// Invoked when the ad fails to load.
    /// @param error - contains information about the failure.
    void InterstitialLoadFailedEvent(IronSourceError error) {
        Debug.Log("InterstitialLoadFailedEvent");
    }

    /// Invoked when the interstitial ad was shown
    void InterstitialShowSuccessEvent() {
        Debug.Log("InterstitialShowSuccessEvent");
    }

    void InterstitialShowFailEvent(IronSourceError error) {
        Debug.Log("InterstitialShowFailEvent");
    }

    /// Invoked when the end user clicked on the interstitial ad
    void InterstitialAdClickedEvent() {
        Debug.Log("InterstitialAdClickedEvent");
        AnalyticsController.GameAnalyticsDesignEvent(new string[]{"Interstitial" , "Clicked", _interstitialFrom});
        AnalyticsController.FlurryEvent("INTERSTITIAL_CLICKED", new Dictionary<string, string> {{"from", _interstitialFrom}, {"language", language}, {"timezone", utcOffset}});
    }

    void InterstitialAdOpenedEvent() {
        Debug.Log("InterstitialAdOpenedEvent");
    }

    /// Invoked when the interstitial ad closed and the user goes back to the application screen.
    void InterstitialAdClosedEvent() {
        Debug.Log("InterstitialAdClosedEvent");

        // Reloading on close keeps an interstitial ready for the next ShowInterstitial call.
        LoadInterstitial();
    }

    #endregion

    #region Private Functions
    /// <summary>
    /// Rewards the player based on Utils.AdRewardType
    /// </summary>
    private void RewardPlayer(){
        string language = LocalizationManager.Instance.GetCurrentLanguage().ToString();
        string utcOffset = LocalizationManager.Instance.GetUtcOffset().ToString();

        AnalyticsController.GameAnalyticsDesignEvent(new string[]{"Ad", "Finished", _from});
        AnalyticsController.FlurryEvent("AD_FINISHED", new Dictionary<string, string> {{"from", _from}, {"language", language}, {"timezone", utcOffset}});         

        GameManager gm = GameManager.Instance;
        switch (_currentAdRewardType)
        {
            case Utils.AdRewardType.None:
                break;
            case Utils.AdRewardType.Coins:
                // Multiplies the stored field itself; the granted and logged amounts both include
                // the multiplier, e.g. 20 × 2 = 40.
                _coinReward *= gm.GetRewardMultiplier();
                gm.PlayerData.coins += _coinReward;
                AnalyticsController.GameAnalyticsCurrencyEvent(GAResourceFlowType.Source, _coinReward, CurrencyType.Coins, "AdReward", Utils.AnalyticsItemType.Reward);
                gm.SaveGame();
                break;
            case Utils.AdRewardType.SkipMission:
                // Mission ids of 10000 and above count as hardcore and advance the separate
                // hardcore unlock counter.
                if (gm.currentMission .id < 10000) {
                    // Clamped to the pool size so repeated skips can't unlock past the last
                    // mission.
                    gm.CurrentMissionPool.missionsUnlocked = Mathf.Min (gm.CurrentMissionPool.missionsUnlocked + 1, gm.CurrentMissionPool.missions .Count);
                } else {
                    gm.CurrentMissionPool.hardcoreMissionsUnlocked = Mathf.Min (gm.CurrentMissionPool.hardcoreMissionsUnlocked + 1, gm.CurrentMissionPool.missions .Count);
                }
                // Next skip becomes available at local midnight tomorrow, regardless of the
                // current time of day.
                gm.PlayerData.nextMissionSkipTime = DateTime.Today.AddDays(1);
                gm.SaveGame();

                // Requires a MissionRingView in the scene; with none, this throws after the save
                // above.
                var missionRingView = FindObjectOfType<MissionRingView>();
                missionRingView.touchEnabled = true;
                missionRingView.RefreshCards ();
                missionRingView.MoveToLastOpenMission ();
                break;
            case Utils.AdRewardType.SkipMissionWaitTime:
                break;

            case Utils.AdRewardType.UnlockDailyMission:
                // Requires a CalendarController in the scene when this reward type is used.
                FindObjectOfType<PopUpCalendarController>().UnlockDailyMission();
                break;

            case Utils.AdRewardType.DoubleMissionRewardCoins:
                break;
        }
    


    }

    private void ToggleSounds(bool toggleOn){

        // Only channels the player left enabled are muted or unmuted, so an ad never turns on
        // audio the player disabled.
        if (PlayerPrefs.GetInt("MusicEnabled") == 1)
        {
            if (toggleOn)
            {
                AudioManager.Instance.UnMuteMusic();
            }
            else
            {
                AudioManager.Instance.MuteMusic();
            }
            
        }
        if (PlayerPrefs.GetInt("SoundFXEnabled") == 1 && PlayerPrefs.GetInt("SoundFXEnabled") == 1)
        {
            if (toggleOn)
            {
                AudioManager.Instance.UnMuteFX();
            }
            else
            {
                AudioManager.Instance.MuteFX();
            }
        }
    }

    private void PauseGame(bool pause){
    }
    #endregion

    #region Help Functions
    /// <summary>
    /// Calls GameManager PlayFlyingCoins function to show flying coins on the point where ad was started.
    /// GameObject that has GameManager must be started and visible before this function called
    /// </summary>
    void ShowFlyingCoins(){
        var gm = GameManager.Instance;
        // Shows _showedCoins times the multiplier, matching the granted Coins amount when
        // showedCoins was 0.
        gm.PlayFlyingCoins(_showedCoins*gm.GetRewardMultiplier(), true);
    }
    #endregion

	/// <summary>
	/// Logs a viewed count of 1 under the given screen name; called by other scripts, not by the ad
	/// callbacks.
	/// </summary>
	public void LogInterstitial (string from) {
		string[] design = new string[]{"Interstitial", "Viewed", from};
		AnalyticsController.GameAnalyticsDesignEvent(design, 1);
        Dictionary<string, string> parameters = new Dictionary<string, string> {{"from", from}, {"language", language}, {"timezone", utcOffset}};
		AnalyticsController.FlurryEvent("Interstitial_viewed", parameters);
	}

}
