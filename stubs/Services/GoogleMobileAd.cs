// Stand-in for the Google Mobile Ads plugin (GoogleMobileAd, GoogleMobileAdBanner, GADBannerSize): ads load at once and are only logged.
using UnityEngine;

public enum GADBannerSize
{
    SMART_BANNER
}

public class GoogleMobileAdBanner
{
    public bool ShowOnLoad = true;
    public bool IsLoaded { get { return true; } }

    public void Show()
    {
        Debug.Log("GoogleMobileAd: Banner shown");
    }

    public void Hide()
    {
        Debug.Log("GoogleMobileAd: Banner hidden");
    }
}

public static class GoogleMobileAd
{
    private static bool m_bInterstitialReady;

    public static bool IsInterstitialReady { get { return m_bInterstitialReady; } }

    public static void Init()
    {
        Debug.Log("GoogleMobileAd: Init");
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor eAnchor, GADBannerSize eSize)
    {
        Debug.Log("GoogleMobileAd: Banner created at " + eAnchor);
        return new GoogleMobileAdBanner();
    }

    public static void LoadInterstitialAd()
    {
        m_bInterstitialReady = true;
    }

    /// <summary>
    /// Not ready again until the next load.
    /// </summary>
    public static void ShowInterstitialAd()
    {
        if (!m_bInterstitialReady) return;
        m_bInterstitialReady = false;
        Debug.Log("GoogleMobileAd: Interstitial shown");
    }
}
