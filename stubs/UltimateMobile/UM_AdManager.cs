// Stand-in for Stan's Assets Ultimate Mobile ads (UM_AdManager): interstitials load at once and "show" by
// logging; the events are raised as the real ad network would. Not the real library.
using System;

public static class UM_AdManager
{
    public static event Action OnInterstitialLoaded;
#pragma warning disable 0414 // never raised: the stand-in's interstitials always load
    public static event Action<int> OnInterstitialLoadFail;
#pragma warning restore 0414
    public static event Action OnInterstitialClosed;

    public static void Init()
    {
    }

    public static void LoadInterstitialAd()
    {
        if (OnInterstitialLoaded != null)
        {
            OnInterstitialLoaded();
        }
    }

    public static void ShowInterstitialAd()
    {
        UnityEngine.Debug.Log("Interstitial ad shown");
        if (OnInterstitialClosed != null)
        {
            OnInterstitialClosed();
        }
    }

    public static void StartInterstitialAd()
    {
        LoadInterstitialAd();
        ShowInterstitialAd();
    }

    // For tests: drops every handler so that the next game starts fresh.
    internal static void Reset()
    {
        OnInterstitialLoaded = null;
        OnInterstitialLoadFail = null;
        OnInterstitialClosed = null;
    }
}
