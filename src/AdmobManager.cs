/*
 * Keeps one persistent ad controller across scenes. Start creates a hidden banner and preloads an
 * interstitial. ShowBanner toggles the banner. ShowInterstitialAds advances a per-screen counter
 * and, when that counter reaches its maximum, starts ShowAdsDelay. ShowAdsDelay shows the loaded
 * interstitial and requests the next one.
 */
using UnityEngine;
using System.Collections;

public class AdmobManager : MonoBehaviour {

    private GoogleMobileAdBanner m_pBanner;
    public bool m_bIsUseBannerAds = true;
    public bool m_bIsUseInterstitialAds = true;
    /// <summary>
    /// Per-screen intervals: N shows an ad on every Nth call for that screen, 1 on every call, and
    /// 0 turns that screen off.
    /// </summary>
    public int m_nMaxCountMenuHome = 20;
    public int m_nMaxCountMenuMap = 4;
    public int m_nMaxCountMenuGameplay = 10;
    public int m_nMaxCountMenuWin = 1;
    public int m_nMaxCountMenuLose = 1;
    public int m_nMaxCountMenuUpLevel = 1;

    /// <summary>
    /// Counters run from 1 up to the matching maximum and go back to 1 each time an ad is
    /// triggered.
    /// </summary>
    private int m_nCountMenuHome = 1;
    private int m_nCountMenuMap = 1;
    private int m_nCountMenuGameplay = 1;
    private int m_nCountMenuWin = 1;
    private int m_nCountMenuLose = 1;
    private int m_nCountMenuUpLevel = 1;

    private static AdmobManager m_instance = null;

    public static AdmobManager Instance
    {
        get
        {
            return m_instance;
        }
    }


    void Awake()
    {
        // The first instance becomes the shared one; any later copy destroys its own game object.
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start () {

        GoogleMobileAd.Init ();
        m_pBanner = GoogleMobileAd.CreateAdBanner ( TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        m_pBanner.ShowOnLoad = false;

        GoogleMobileAd.LoadInterstitialAd ();

		m_nCountMenuGameplay = 1;
		m_nCountMenuHome = 1;
		m_nCountMenuLose = 1;
		m_nCountMenuMap = 1;
		m_nCountMenuUpLevel = 1;
		m_nCountMenuWin = 1;
    }

	/// <summary>
	/// Requests are dropped, not queued, while banners are off, not yet created or not yet loaded.
	/// </summary>
	public void ShowBanner(bool bShow)
	{
		if (!m_bIsUseBannerAds)
		{
			return;
		}

		if (m_pBanner == null)
		{
			return;
		}

		if (!m_pBanner.IsLoaded)
		{
			return;
		}

		Debug.Log("Show Banner!" + bShow);

		if (bShow)
		{
			m_pBanner.Show();
		}
		else
		{
			m_pBanner.Hide();
		}
	}

	public void ShowInterstitialAds(ShowAdsMenu eAdsMenu)
	{
		if (!m_bIsUseInterstitialAds)
		{		
			return;
		}

		// With a Map maximum of 4, the first three calls move the counter 1→2→3→4. The fourth sees
		// 4 >= 4, resets it to 1 and shows.
		bool bIsShowAds = false;
		if (eAdsMenu == ShowAdsMenu.Win)
		{
			if (m_nMaxCountMenuWin != 0)
			{
				if (m_nCountMenuWin >= m_nMaxCountMenuWin)
				{
					m_nCountMenuWin = 1;
					bIsShowAds = true;
				}else{
					m_nCountMenuWin += 1;
				}
			}
		}
		else if (eAdsMenu == ShowAdsMenu.Lose)
		{
			if (m_nMaxCountMenuLose != 0)
			{
				if (m_nCountMenuLose >= m_nMaxCountMenuLose)
				{
					m_nCountMenuLose = 1;
					bIsShowAds = true;
				}else{
					m_nCountMenuLose += 1;
				}
			}
		}
		else if (eAdsMenu == ShowAdsMenu.MainMenu)
		{
			if (m_nMaxCountMenuHome != 0)
			{
				if (m_nCountMenuHome >= m_nMaxCountMenuHome)
				{
					m_nCountMenuHome = 1;
					bIsShowAds = true;
				}else{
					m_nCountMenuHome += 1;
				}
			}
		}
		else if (eAdsMenu == ShowAdsMenu.Map)
		{
			if (m_nMaxCountMenuMap != 0)
			{
				if (m_nCountMenuMap >= m_nMaxCountMenuMap)
				{
					m_nCountMenuMap = 1;
					bIsShowAds = true;
				}else{
					m_nCountMenuMap += 1;
				}
			}
		}
		else if (eAdsMenu == ShowAdsMenu.Gameplay)
		{
			if (m_nMaxCountMenuGameplay != 0)
			{
				if (m_nCountMenuGameplay >= m_nMaxCountMenuGameplay)
				{
					m_nCountMenuGameplay = 1;
					bIsShowAds = true;
				}else{
					m_nCountMenuGameplay += 1;
				}
			}
		}
		else if (eAdsMenu == ShowAdsMenu.UpLevel)
		{
			if (m_nMaxCountMenuUpLevel != 0)
			{
				if (m_nCountMenuUpLevel >= m_nMaxCountMenuUpLevel)
				{
					m_nCountMenuUpLevel = 1;
					bIsShowAds = true;
				}else{
					m_nCountMenuUpLevel += 1;
				}
			}
		}
		Debug.Log("Show Ads: " + bIsShowAds);
		if (bIsShowAds)
		{
			StartCoroutine(ShowAdsDelay());
		}
	}

	/// <summary>
	/// If no interstitial is ready after the random 0–1 s wait, that turn passes without an ad,
	/// since the counter has already reset.
	/// </summary>
	IEnumerator ShowAdsDelay()
	{
		// Wait random time
		float fTime = Random.Range(0f, 1f);
		yield return new WaitForSeconds(fTime);
		Debug.Log("Call Show Interstitial!");
		if (GoogleMobileAd.IsInterstitialReady)
		{
			Debug.Log("=> Show Interstitial!");
			GoogleMobileAd.ShowInterstitialAd ();
			GoogleMobileAd.LoadInterstitialAd ();
		}
	}

	void Update()
	{

	}
}
