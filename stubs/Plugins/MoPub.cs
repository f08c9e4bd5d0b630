// Stand-in for the MoPub ads plug-in: every request is filled on the next frame and every ad shown
// is printed and answered at once on the next frame (interstitial dismissed, rewarded video watched).
using System;
using UnityEngine;

public enum MoPubAdPosition
{
    BottomCenter,
    BottomRight
}

public static class MoPub
{
    public static void initializeRewardedVideo ()
    {
        Debug.Log ("MoPub: rewarded video initialized");
    }

    public static void requestInterstitialAd (string adUnitId)
    {
        Debug.Log ("MoPub: interstitial requested: " + adUnitId);
        Host.Later (MoPubManager.InterstitialLoaded);
    }

    public static void showInterstitialAd (string adUnitId)
    {
        Debug.Log ("MoPub: interstitial shown: " + adUnitId);
        Host.Later (MoPubManager.InterstitialDismissed);
    }

    public static void requestRewardedVideo (string adUnitId)
    {
        Debug.Log ("MoPub: rewarded video requested: " + adUnitId);
        Host.Later (() => MoPubManager.RewardedVideoLoaded (adUnitId));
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
