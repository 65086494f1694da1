/*
 * Keeps one instance across scene loads and initialises Unity Ads with the game id in Start. It
 * turns a rewarded placement into a call to GamePlayManager.Revive or NotRevive. When no ad is
 * ready, ShowRewardedAd calls NotRevive at once. Otherwise HandleShowResult picks the call when
 * the ad reports its result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Offers the revive: shows a rewarded video and revives when it is watched to the end.
/// </summary>
public class UnityRewardVideoManager : MonoBehaviour {

    public bool m_bIsUseRewardVideo = true;
    public string m_sGameID = "1234567";
    public string m_sPlacementID = "rewardedVideo";

    private static UnityRewardVideoManager m_instance = null;

    public static UnityRewardVideoManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Advertisement.Initialize(m_sGameID);
    }

    public bool IsRewardedVideoReady()
    {
        return Advertisement.IsReady(m_sPlacementID);
    }

    public void ShowRewardedAd()
    {
        if (IsRewardedVideoReady())
        {
            Advertisement.Show(m_sPlacementID, new ShowOptions { resultCallback = HandleShowResult });
        }
        else
        {
            GamePlayManager.Instance.NotRevive();
        }
    }

    private void HandleShowResult(ShowResult eResult)
    {
        // Only Finished revives; Skipped and Failed both lead to NotRevive.
        if (eResult == ShowResult.Finished)
        {
            GamePlayManager.Instance.Revive();
        }
        else
        {
            GamePlayManager.Instance.NotRevive();
        }
    }
}
