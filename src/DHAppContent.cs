/*
 * Shows one promoted app as a clickable tile. SetDHApp fills the icon, title and description from
 * a DHApp. Update then polls until the shared data is ready and the icon sprite has downloaded,
 * and only after that does a click open the app's store page through DHCrossPromotion.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHAppContent : MonoBehaviour
{
    /// <summary>
    /// Turns true once the icon sprite has arrived; it gates clicks and stops Update's polling.
    /// </summary>
    public bool m_bIsLoadedInfo;

    public long m_nRequestAppID = -1;

    public Image m_pImgAppIcon;
    public Image m_pImgPlayNowIcon;
    public Text m_pTxtAppTitle;
    public Text m_pTxtShortTitle;

    public DHApp m_pDHApp;

    private Button m_pBtnBanner;

    void Start()
    {
        m_pBtnBanner = GetComponent<Button>();
        m_pBtnBanner.onClick.AddListener(() =>
        {
            OnButtonClick(m_pBtnBanner);
        });
    }

    private void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnBanner)
        {
            Debug.Log("DHPromoteBanner: Banner clicked!");
            if (this.m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(m_pDHApp);
            }
        }
    }

    public void SetDHApp(DHApp pDHApp)
    {
        m_pDHApp = pDHApp;
        m_nRequestAppID = pDHApp.nID;
        // The icon may still be null here, because LoadData sets the ready flag before image
        // downloads finish; Update copies it in later.
        m_pImgAppIcon.sprite = m_pDHApp.pSpriteIcon;
        m_pTxtAppTitle.text = m_pDHApp.sTitle;
        m_pTxtShortTitle.text = m_pDHApp.sDescription;
    }

    private void ReloadPromoteBanner(long nAppID = -1)
    {
        m_nRequestAppID = nAppID;
        m_bIsLoadedInfo = false;
    }

    void Update()
    {
        if (m_bIsLoadedInfo)
        {
            return;
        }

        if (DHCrossPromotion.Instance.m_bIsDataReady && !m_bIsLoadedInfo)
        {
            if (m_pDHApp.pSpriteIcon != null)
            {
                m_pImgAppIcon.sprite = m_pDHApp.pSpriteIcon;
                m_bIsLoadedInfo = true;
            }
        }
    }
}
