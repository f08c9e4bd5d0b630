/*
 * Drives ad display through the MoPub plugin. It shows banners during play, interstitials on a
 * win, a loss, a new game or a long resume, and rewarded videos that grant undos or hints. Start
 * requests the first interstitial and rewarded video and subscribes to MoPub, UI state,
 * orientation and deal events, and OnDisable removes the same handlers. Readiness flags are set by
 * load callbacks and cleared on each show, and they gate every interstitial and video; each shown
 * interstitial immediately requests the next. A coroutine probes the network on wake and resume
 * and retries every 3 seconds while offline. ShowAd, false once ad removal is purchased, gates
 * banner creation, interstitials and rewarded videos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// True between an interstitial load callback and the next show or expiry; every interstitial
    /// path checks it before showing.
    /// </summary>
    private bool isInterstitialAdReady;
    /// <summary>
    /// Records whether the pending rewarded video was asked for an undo (true) or a hint (false);
    /// it is read when the reward arrives.
    /// </summary>
    static bool shownUndoButtonAd;

    public static int ScoreAreaWidth;

    /// <summary>
    /// Wall-clock time of the last pause, used on resume to measure how long the app was away.
    /// </summary>
    DateTime timeOnPause;

    /// <summary>
    /// Set by the rewarded-video load callback and cleared when a video is shown, so each load
    /// backs at most one show.
    /// </summary>
    static bool rewardedVideoReady;

    /// <summary>
    /// Raised instead of showing anything when a rewarded video is asked for but none has loaded
    /// yet.
    /// </summary>
    public static event Action RewardedVideoNotReadyEvent;

    /// <summary>
    /// The ad unit is chosen by device class, and the tablet flag is read again on every access.
    /// </summary>
    static string bannerID {
        get { return CardGameLayout.IsTablet ? "TABLET_BANNER_AD_UNIT_ID" : "PHONE_BANNER_AD_UNIT_ID"; }
    }

    static string interstitialID {
        get { return CardGameLayout.IsTablet ? "TABLET_INTERSTITIAL_AD_UNIT_ID" : "PHONE_INTERSTITIAL_AD_UNIT_ID"; }
    }

    static string rewardVideoID {
        get { return CardGameLayout.IsTablet ? "TABLET_REWARDED_VIDEO_AD_UNIT_ID" : "PHONE_REWARDED_VIDEO_AD_UNIT_ID"; }
    }

    static string mediumID {
        get { return CardGameLayout.IsTablet ? "MEDIUM_AD_UNIT_ID" : "MEDIUM_AD_UNIT_ID"; }
    }

    /// <summary>
    /// Reads the purchase flag. Assigning false destroys the banner and disables this component,
    /// which runs OnDisable and drops all its event handlers; assigning true does nothing.
    /// </summary>
    public static bool ShowAd {
        get { return !IAPController.IsPurchasedRemoveAds; }
        set { 
            if (!value) {
                MoPub.destroyBanner ();
                Instance.enabled = false;
            }
        }
    }

    /// <summary>
    /// Set in Awake; the static ShowAd setter uses it to reach the live component.
    /// </summary>
    static AdController Instance;

    /// <summary>
    /// Tracks whether the banner is meant to be visible, so the deal-finished handler builds a
    /// banner only when none is showing.
    /// </summary>
    bool isBannerAdOn;

    /// <summary>
    /// Result of the latest network probe; it stays false until a probe succeeds.
    /// </summary>
    public static bool hasInternet;

    /// <summary>
    /// Keeps the probe coroutine to one request in flight; the completion callback clears it.
    /// </summary>
    public bool isChecking;

    /// <summary>
    /// Process-wide flags: the first ad-before-game entry in Classic and the first in Strategy each
    /// skip the interstitial.
    /// </summary>
    static bool FirstClassicPlay = true;
    static bool FirstStrategyPlay = true;

    /// <summary>
    /// Starts the network probe as early as possible; Instance must be set here before anything
    /// assigns ShowAd.
    /// </summary>
    void Awake ()
    {
        Instance = this;
        StartCoroutine (StartTestNetworkConnection ());
    }

    void Start ()
    {

        // Rewarded video is initialised before the first request below.
        MoPub.initializeRewardedVideo ();

        rewardedVideoReady = false;

        RequestVideoReward ();

        MoPub.requestInterstitialAd (interstitialID);

        MoPubManager.onInterstitialLoadedEvent += MoPubManager_onInterstitialLoadedEvent;
        MoPubManager.onInterstitialExpiredEvent += MoPubManager_onInterstitialExpiredEvent;
        MoPubManager.onInterstitialDismissedEvent += ChangeUIStateOnFullScreenAdDismissed;
        MoPubManager.onRewardedVideoReceivedRewardEvent += MoPubManager_onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoLoadedEvent += MoPubManager_onRewardedVideoLoadedEvent;

        UIManager.OnChangeUIStateEvent += OnChangeUIStateEvent;

        OrientationController.OnChangeOrientation += OrientationController_OnChangeOrientation;

        // Lets OnApplicationPause ignore pause events that arrive before this setup has run.
        StartIsCalled = true;

        CardGameFramework.CardGamelogic.FinishDealCardsEvent += ShowBannerAdOnFinishDealingCard;
    }

    void MoPubManager_onRewardedVideoLoadedEvent (string obj)
    {
        Utilities.DebugLog ("Found rewarded video: ID:" + obj);
        rewardedVideoReady = true;
    }

    /// <summary>
    /// Mirrors each subscription made in Start, so disabling the component, including through the
    /// ShowAd setter, stops all ad callbacks.
    /// </summary>
    void OnDisable ()
    {
        MoPubManager.onInterstitialLoadedEvent -= MoPubManager_onInterstitialLoadedEvent;
        MoPubManager.onInterstitialExpiredEvent -= MoPubManager_onInterstitialExpiredEvent;
        MoPubManager.onInterstitialDismissedEvent -= ChangeUIStateOnFullScreenAdDismissed;
        MoPubManager.onRewardedVideoReceivedRewardEvent -= MoPubManager_onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoLoadedEvent -= MoPubManager_onRewardedVideoLoadedEvent;

        UIManager.OnChangeUIStateEvent -= OnChangeUIStateEvent;

        OrientationController.OnChangeOrientation -= OrientationController_OnChangeOrientation;

        CardGameFramework.CardGamelogic.FinishDealCardsEvent -= ShowBannerAdOnFinishDealingCard;
    }

    void OrientationController_OnChangeOrientation (ScreenOrientation orientation)
    {
        // The banner is rebuilt for the new orientation only during play; in other states the old
        // banner is left as it is.
        if (UIManager.Instance.currentState == UIState.GAME) {
            CreateBanner (orientation, CardGameLayout.IsTablet);
            EnableAd (true);
        }
    }

    void EnableAd (bool isOn)
    {
        isBannerAdOn = isOn;
        MoPub.showBanner (isOn); 
    }

    void MoPubManager_onRewardedVideoReceivedRewardEvent (MoPubManager.RewardedVideoData obj)
    {
        // A real reward callback cancels the manual fallback scheduled on resume. Because
        // showVideo is cleared on the first call, whichever call comes second does nothing, so one
        // video grants its reward once.
        CancelInvoke ("CallRewardEventMannually");
        if (!showVideo)
            return;
        showVideo = false;
        if (shownUndoButtonAd) {
            // Sets the count to the server value rather than adding to it.
            CardGameFramework.CardGamelogic.UndoCount = ServerDataController.Instance.GainUndoPerAd;
        } else {
            CardGameFramework.CardGamelogic.HintCount = ServerDataController.Instance.GainHintsPerAd;
        }
    }

    #region ad event

    void ChangeUIStateOnFullScreenAdDismissed ()
    {
        Utilities.DebugLog ("Full screen ad dismissed");
    }

    void MoPubManager_onInterstitialExpiredEvent ()
    {
        // Drops the expired ad and loads a replacement, so readiness recovers on its own.
        isInterstitialAdReady = false;
        Utilities.DebugLog ("Interstitial Ad Expired");
        MoPub.requestInterstitialAd (interstitialID);
    }

    void MoPubManager_onInterstitialLoadedEvent ()
    {
        if (!ShowAd)
            return;
        Utilities.DebugLog ("Interstitial Ad ready");
        isInterstitialAdReady = true;

        // On the home screen a fresh interstitial load also hides the banner.
        if (UIManager.Instance.currentState == UIState.HOME) {
            MoPub.showBanner (false);
        }
    }

    #endregion

    #region Network connection

    IEnumerator StartTestNetworkConnection ()
    {
        // A second start while a probe is pending exits at once instead of firing another request.
        if (isChecking)
            yield break;

        isChecking = true;

        WebClient client = new WebClient ();
        Uri uri = new Uri ("http://www.google.com");
            
        // The callback disposes the response stream and the client and clears isChecking, which
        // releases the wait loop below.
        client.OpenReadCompleted += new OpenReadCompletedEventHandler ((object sender, OpenReadCompletedEventArgs e) => {
            if ((e.Error != null)) {
                hasInternet = false;
                Utilities.DebugLog ("Doesn't have internet!" + e.Error.ToString ());
                Utilities.DebugLog ("Check again in 3 seconds");
            } else {
                e.Result.Dispose ();
                hasInternet = true;
                Utilities.DebugLog ("has internet");
            }
            client.Dispose ();
            isChecking = false;
        });

        client.OpenReadAsync (uri);

        // Polls once per frame until the callback reports back.
        while (isChecking) {
            yield return null;
        }

        if (!hasInternet) {
            // When offline, this calls the method that restarts this coroutine, so probes repeat
            // every 3 seconds until one succeeds.
            Invoke ("TestNetworkConnection", 3f);
        }
    }

    void TestNetworkConnection ()
    {
        StartCoroutine (StartTestNetworkConnection ());
    }

    #endregion

    static bool showVideo;

    /// <summary>
    /// adForUndo picks the reward: true grants undos and false grants hints, once the reward
    /// callback or the resume fallback arrives.
    /// </summary>
    public static void ShowVideoReward (bool adForUndo)
    {
        if (!ShowAd) {
            return;
        }

        if (!rewardedVideoReady) {
            if (RewardedVideoNotReadyEvent != null) {
                RewardedVideoNotReadyEvent.Invoke ();
            }
            return;
        }
        // showVideo marks a reward as owed; the reward handler clears it when granting.
        showVideo = true;
        shownUndoButtonAd = adForUndo;  
        Utilities.DebugLog ("Show Video Reward");
        MoPub.showRewardedVideo (rewardVideoID);
        // The shown video is used up; the next one is requested at once and is ready when its
        // loaded callback comes.
        rewardedVideoReady = false;
        RequestVideoReward ();
    }

    public static void RequestVideoReward ()
    {
        Utilities.DebugLog ("Request Video Reward");
        MoPub.requestRewardedVideo (rewardVideoID);
    }

    /// <summary>
    /// Destroys any existing banner before creating one, so only a single banner exists. Tablet
    /// landscape uses the medium unit at bottom right, and every other handled case uses the banner
    /// unit at bottom centre. Orientations other than LandscapeLeft and Portrait leave the current
    /// banner untouched.
    /// </summary>
    void CreateBanner (ScreenOrientation orientation, bool isTablet)
    {
        if (!ShowAd)
            return;
        if (orientation == ScreenOrientation.LandscapeLeft) {
            MoPub.destroyBanner ();
            if (isTablet) {
                MoPub.createBanner (mediumID, MoPubAdPosition.BottomRight);
                Utilities.DebugLog (string.Format ("show ad id: {0}. IsTablet: {1}. Orientation: {2}", mediumID, isTablet, orientation));
            } else {
                MoPub.createBanner (bannerID, MoPubAdPosition.BottomCenter);
                Utilities.DebugLog (string.Format ("show ad id: {0}. IsTablet: {1}. Orientation: {2}", bannerID, isTablet, orientation));
            }
        } else if (orientation == ScreenOrientation.Portrait) {
            MoPub.destroyBanner ();
            if (isTablet) {
                MoPub.createBanner (bannerID, MoPubAdPosition.BottomCenter);
                Utilities.DebugLog (string.Format ("show ad id: {0}. IsTablet: {1}. Orientation: {2}", bannerID, isTablet, orientation));
            } else {
                MoPub.createBanner (bannerID, MoPubAdPosition.BottomCenter);
                Utilities.DebugLog (string.Format ("show ad id: {0}. IsTablet: {1}. Orientation: {2}", bannerID, isTablet, orientation));
            }
        }
    }

    #region 

    /// <summary>
    /// On a win or a loss, once an interstitial is ready, the banner is hidden and destroyed before
    /// the server chance is rolled; if none is ready the banner stays. EnableAd(false) resets
    /// isBannerAdOn, so the next finished deal rebuilds the banner.
    /// </summary>
    void OnChangeUIStateEvent (UIState newState)
    {
        if (!ShowAd)
            return;
        if (newState == UIState.GAME_LOSE) {
            if (!isInterstitialAdReady) {
                Utilities.DebugLog ("Interstitial Ad is not ready");
                return;
            }
            EnableAd (false);
            MoPub.destroyBanner ();
            if (ChanceToShowAd (ServerDataController.Instance.OnLostFullScreenAdChance)) {
                isInterstitialAdReady = false;
                MoPub.showInterstitialAd (interstitialID);
                MoPub.requestInterstitialAd (interstitialID);
            }
        } else if (newState == UIState.GAME_WIN) {
            if (!isInterstitialAdReady) {
                Utilities.DebugLog ("Interstitial Ad is not ready");
                return;
            }
            EnableAd (false);
            MoPub.destroyBanner ();
            if (ChanceToShowAd (ServerDataController.Instance.OnWinFullScreenAdChance)) {
                isInterstitialAdReady = false;
                MoPub.showInterstitialAd (interstitialID);
                MoPub.requestInterstitialAd (interstitialID);
            }
        } else if (newState == UIState.SHOW_AD_BEFORE_GAME_SCREEN) {
            Utilities.DebugLog ("Showing ad state");
            // The handler ignores its argument. Past its ad-free and tutorial checks, it ends
            // every path by switching to GAME.
            ShowFullScreenAdOnFinishDealingCard (null);
        } else if (newState == UIState.HOME) {
            // Home hides the banner without destroying it.
            EnableAd (false);
        }
    }

    /// <summary>
    /// Runs after each deal. A banner is built only when isBannerAdOn is false, so repeated deals
    /// do not recreate it, and tutorials get no banner.
    /// </summary>
    void ShowBannerAdOnFinishDealingCard (CardGameFramework.CardGamelogic cgl)
    {
        if (!ShowAd)
            return;
        if (GameModeManager.currentGameMode == GameModeManager.GameMode.Tutorial)
            return;
        if (!isBannerAdOn) {
            CreateBanner (OrientationController.CurrentScreenOrientation, CardGameLayout.IsTablet);
            EnableAd (true);
        }
    }

    void ShowFullScreenAdOnFinishDealingCard (CardGameFramework.CardGamelogic cgl)
    {
        if (!ShowAd)
            return;
        if (UIManager.Instance.currentState == UIState.GAME_TUTORIAL)
            return;

        // The first new game of each mode in an app run goes straight to play without an
        // interstitial.
        if (FirstClassicPlay && GameModeManager.currentGameMode == GameModeManager.GameMode.Classic) {
            FirstClassicPlay = false;
            UIManager.Instance.ChangeState (UIState.GAME);
            return;
        }
    
        if (FirstStrategyPlay && GameModeManager.currentGameMode == GameModeManager.GameMode.Strategy) {
            FirstStrategyPlay = false;
            UIManager.Instance.ChangeState (UIState.GAME);
            return;
        }
    
        Utilities.DebugLog ("Show fullscreen ad");

        if (!isInterstitialAdReady) {
            Utilities.DebugLog ("Interstitial Ad is not ready");
            UIManager.Instance.ChangeState (UIState.GAME);
            return;
        }

        if (ChanceToShowAd (ServerDataController.Instance.OnNewGameFullScreenAdChance)) {
            // Players with saved data skip the interstitial but still go on to play.
            if (!CardGameFramework.PlayerStateController.HasSavedData) {
                isInterstitialAdReady = false;
                MoPub.showInterstitialAd (interstitialID);
                MoPub.requestInterstitialAd (interstitialID);
            }
        }
        UIManager.Instance.ChangeState (UIState.GAME);
    }

    #endregion

    bool StartIsCalled;

    /// <summary>
    /// On pause this records the time. On resume it probes the network again and then, with ads
    /// enabled, checks the reward fallback and a possible interstitial.
    /// </summary>
    void OnApplicationPause (bool pauseStatus)
    {
        if (!StartIsCalled)
            return;
        if (pauseStatus) {
            timeOnPause = System.DateTime.Now;
        } else {
            StartCoroutine (StartTestNetworkConnection ());

            if (!ShowAd)
                return;
            TimeSpan SpanOnPause = System.DateTime.Now.Subtract (timeOnPause);

            // A pause over 10 seconds while a reward is owed is taken as the video having played.
            // The reward is then granted manually after 1 second unless the real callback cancels
            // it first.
            if (SpanOnPause.TotalSeconds > 10 && showVideo) {
                Utilities.DebugLog ("Invoke RewardEvent in 1 seconds");
                Invoke ("CallRewardEventMannually", 1.0f);
            }

            if (UIManager.Instance.currentState == UIState.HOME)
                return;

            // Continues only while the next scheduled local notification is still in the future; a
            // span of zero or more means it is due or past.
            TimeSpan span = System.DateTime.Now.Subtract (LocalNotificationController.nextLocalNotifSchedule);
            if (span.TotalMinutes >= 0)
                return;
            
            // Example: a 12-minute pause with PauseMinutesToShowAd at 10 shows a ready
            // interstitial, while an 8-minute pause shows nothing.
            if (SpanOnPause.TotalMinutes > ServerDataController.Instance.PauseMinutesToShowAd) {
                if (!isInterstitialAdReady) {
                    Utilities.DebugLog ("Interstitial Ad is not ready");
                    return;
                }
                Utilities.DebugLog ("Total minutes paused: " + SpanOnPause.TotalMinutes);
                Utilities.DebugLog ("Pause from server: " + ServerDataController.Instance.PauseMinutesToShowAd);
                isInterstitialAdReady = false;
                MoPub.showInterstitialAd (interstitialID);
                MoPub.requestInterstitialAd (interstitialID);
            }
        }
    }

    void CallRewardEventMannually ()
    {
        Utilities.DebugLog ("Call reward video event mannually. Already wait for 1 second");
        // Null data is enough here because the handler reads only the static flags.
        MoPubManager_onRewardedVideoReceivedRewardEvent (null);
    }

    /// <summary>
    /// rand runs from 0 to 99, so rate acts as a percentage. At rate 30, rand 0 to 29 succeeds,
    /// which is 30 in 100; at 0 it never succeeds, and at 100 or more it always does.
    /// </summary>
    bool ChanceToShowAd (float rate)
    {
        int rand = UnityEngine.Random.Range (0, 100);
        return rand < rate;
    }
}
