// Stand-in for the MoPub ads plug-in: an interstitial or rewarded-video request is fetched over HTTP
// from the ad network and filled on the frame after it is answered (with no network it stays
// unfilled); every ad shown is printed and answered on the next frame (interstitial dismissed,
// rewarded video watched).
using System;
using System.Net;
using UnityEngine;

public enum MoPubAdPosition
{
    BottomCenter,
    BottomRight
}

public static class MoPub
{
    const string AdServer = "http://ads.mopub.com/m/ad?id=";

    /// <summary>Runs loaded on the frame loop once the ad network answers the request.</summary>
    static void Fetch (string adUnitId, Action loaded)
    {
        WebClient client = new WebClient ();
        client.OpenReadCompleted += (sender, e) => {
            if (e.Error == null) {
                e.Result.Dispose ();
                Host.Later (loaded);
            }
        };
        client.OpenReadAsync (new Uri (AdServer + adUnitId));
    }

    public static void initializeRewardedVideo ()
    {
        Debug.Log ("MoPub: rewarded video initialized");
    }

    public static void requestInterstitialAd (string adUnitId)
    {
        Debug.Log ("MoPub: interstitial requested: " + adUnitId);
        Fetch (adUnitId, MoPubManager.InterstitialLoaded);
    }

    public static void showInterstitialAd (string adUnitId)
    {
        Debug.Log ("MoPub: interstitial shown: " + adUnitId);
        Host.Later (MoPubManager.InterstitialDismissed);
    }

    public static void requestRewardedVideo (string adUnitId)
    {
        Debug.Log ("MoPub: rewarded video requested: " + adUnitId);
        Fetch (adUnitId, () => MoPubManager.RewardedVideoLoaded (adUnitId));
    }

    public static void showRewardedVideo (string adUnitId)
    {
        Debug.Log ("MoPub: rewarded video shown: " + adUnitId);
        Host.Later (MoPubManager.RewardedVideoReceivedReward);
    }

    public static void createBanner (string adUnitId, MoPubAdPosition position)
    {
        Debug.Log ("MoPub: banner created: " + adUnitId + " at " + position);
    }

    public static void showBanner (bool shouldShow)
    {
        Debug.Log ("MoPub: banner " + (shouldShow ? "shown" : "hidden"));
    }

    public static void destroyBanner ()
    {
        Debug.Log ("MoPub: banner destroyed");
    }
}

/// <summary>
/// The plug-in's events. MoPub raises them through the internal methods below, always from a
/// Host.Later action.
/// </summary>
public static class MoPubManager
{
    public class RewardedVideoData
    {
    }

    public static event Action onInterstitialLoadedEvent;
    /// <summary>Never raised: the stand-in's interstitials do not expire.</summary>
    public static event Action onInterstitialExpiredEvent;
    public static event Action onInterstitialDismissedEvent;
    public static event Action<string> onRewardedVideoLoadedEvent;
    public static event Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;

    internal static void InterstitialLoaded ()
    {
        if (onInterstitialLoadedEvent != null)
            onInterstitialLoadedEvent ();
    }

    internal static void InterstitialDismissed ()
    {
        if (onInterstitialDismissedEvent != null)
            onInterstitialDismissedEvent ();
    }

    internal static void RewardedVideoLoaded (string adUnitId)
    {
        if (onRewardedVideoLoadedEvent != null)
            onRewardedVideoLoadedEvent (adUnitId);
    }

    internal static void RewardedVideoReceivedReward ()
    {
        if (onRewardedVideoReceivedRewardEvent != null)
            onRewardedVideoReceivedRewardEvent (new RewardedVideoData ());
    }
}
