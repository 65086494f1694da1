/*
 * Gives game code one place to reload, show or hide the promotion widgets. Each call is forwarded
 * to the component on the GameObject assigned in the inspector. Show calls do nothing until
 * DHCrossPromotion reports its data ready, or while the matching m_bIsUse flag is false. A hide
 * request is skipped by the same checks.
 */
using UnityEngine;

public class DHCrossPromotionManager : MonoBehaviour
{
    public GameObject m_objBanner;
    public GameObject m_objInterstitial;
    public GameObject m_objIconButtons;
    public GameObject m_objListMoreGame;

    public bool m_bIsUseBanner = true;
    public bool m_bIsUseInterstitial = true;
    public bool m_bIsUseIconButtons = true;
    public bool m_bIsUseListMoreGame = true;

    /// <summary>
    /// Assigned in Start rather than Awake, so Instance is still null for scripts that read it
    /// during their own Awake.
    /// </summary>
    public static DHCrossPromotionManager m_instance = null;
    public static DHCrossPromotionManager Instance
    {
        get { return DHCrossPromotionManager.m_instance; }
    }

    void Start()
    {
        if (DHCrossPromotionManager.m_instance == null)
        {
            DHCrossPromotionManager.m_instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {

    }

    public void ReloadBanner()
    {
        // Requires a DHPromoteBanner on m_objBanner. Unlike the show calls, the reload is not
        // gated by the ready or use flags.
        m_objBanner.GetComponent<DHPromoteBanner>().ReloadPromoteBanner();
    }

    public void ReloadInterstitial()
    {
        m_objInterstitial.GetComponent<DHPromoteInterstitial>().ReloadPromoteInterstitial();
    }

    public void ReloadIconButtons()
    {
        m_objIconButtons.GetComponent<DHPromoteIcons>().ReloadPromoteIconButtons();
    }

    public void ReloadListMoreGame()
    {

    }

    public void ShowBanner(bool bShow)
    {
        // Checked first, so while the data is loading neither showing nor hiding reaches the
        // banner.
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
        {
            return;
        }

        if (!m_bIsUseBanner)
        {
            return;
        }

        if (bShow)
        {
            m_objBanner.GetComponent<DHPromoteBanner>().Show();
        }
        else
        {
            m_objBanner.GetComponent<DHPromoteBanner>().Hide();
        }
    }

    /// <summary>
    /// The interstitial follows the same two checks as the banner.
    /// </summary>
    public void ShowInterstitial(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
        {
            return;
        }

        if (!m_bIsUseInterstitial)
        {
            return;
        }

        if (bShow)
        {
            m_objInterstitial.GetComponent<DHPromoteInterstitial>().Show();
        }
        else
        {
            m_objInterstitial.GetComponent<DHPromoteInterstitial>().Hide();
        }
    }

    public void ShowIconButtons(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
        {
            return;
        }

        if (!m_bIsUseIconButtons)
        {
            return;
        }

        if (bShow)
        {
            m_objIconButtons.GetComponent<DHPromoteIcons>().Show();
        }
        else
        {
            m_objIconButtons.GetComponent<DHPromoteIcons>().Hide();
        }
    }

    /// <summary>
    /// Same gating as the banner, applied to the DHPromoteListApps component on m_objListMoreGame.
    /// </summary>
    public void ShowListMoreGame(bool bShow)
    {
        if (!DHCrossPromotion.Instance.m_bIsDataReady)
        {
            return;
        }

        if (!m_bIsUseListMoreGame)
        {
            return;
        }

        if (bShow)
        {
            m_objListMoreGame.GetComponent<DHPromoteListApps>().Show();
        }
        else
        {
            m_objListMoreGame.GetComponent<DHPromoteListApps>().Hide();
        }
    }
}
