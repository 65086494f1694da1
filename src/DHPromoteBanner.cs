/*
 * A clickable promotion banner that, once the cross-promotion data is ready, picks one app in
 * Update (random, or by a requested ID) and fills its icon, title and description. m_bIsLoadedInfo
 * drives the cycle: while it is true Update does nothing, and clearing it makes the next frame
 * pick again. ReloadPromoteBanner, OnDisable, a click, or the optional timer all clear it.
 * Clicking the banner or the install button opens the store page of the shown app, but only after
 * it has loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHPromoteBanner : MonoBehaviour 
{
	public Image m_pImgAppIcon;
    public Image m_pImgPlayNowIcon;
    public Text m_pTxtAppTitle;
    public Text m_pTxtShortTitle;

    /// <summary>
    /// Set only once an app with an icon sprite has been applied to the UI; clearing it is how
    /// every reload path requests a new pick.
    /// </summary>
    public bool m_bIsLoadedInfo = false;
    public DHApp m_pDHApp = null;

    /// <summary>
    /// The value -1 means pick a random app; any other value makes Update look the app up by this
    /// ID.
    /// </summary>
    public long m_nRequestAppID = -1;
    public bool m_bReloadAutomatically = false;
    /// <summary>
    /// Seconds between automatic reloads, used only when m_bReloadAutomatically is set; with the
    /// default of 10 and a 60 fps frame rate, that is about 600 frames.
    /// </summary>
    public float m_fReloadTime = 10.0f;
    private float m_fTimer = 0.0f;
    public bool m_bIsReloadBannerAfterClick = true;

    private Button m_pBtnBanner;
    public Button m_pBtnInstall;

    // Use this for initialization
    void Start () 
	{	
		m_pBtnBanner = GetComponent<Button>();
        // The delegate reads the field when it runs, so the identity check in OnButtonClick
        // matches this button.
        m_pBtnBanner.onClick.AddListener(delegate { OnButtonClick(m_pBtnBanner); });
		m_pBtnInstall.onClick.AddListener(delegate { OnButtonClick(m_pBtnInstall); });
	}

    void OnDisable()
    {
        // Resets the requested ID to -1 as well, so a re-enabled banner shows a newly picked
        // random app.
        ReloadPromoteBanner();
    }

    private void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnBanner) 
		{
            Debug.Log("DHPromoteBanner: Banner clicked!");

            // Until loading finishes, m_pDHApp may be null or may still hold the previously shown
            // app, so the store opens only when the info is loaded.
            if (this.m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(this.m_pDHApp);
            }

            if (this.m_bIsReloadBannerAfterClick)
            {
                ReloadPromoteBanner();
            }
        }
		else if (pButton == m_pBtnInstall) 
		{
            Debug.Log("DHPromoteBanner: Banner clicked!");

            if (this.m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(this.m_pDHApp);
            }

            if (this.m_bIsReloadBannerAfterClick)
            {
                ReloadPromoteBanner();
            }
        }
    }

    /// <summary>
    /// Only resets state; the lookup happens on the next Update that finds the data ready.
    /// </summary>
    public void ReloadPromoteBanner(long nAppID = -1)
    {
        this.m_nRequestAppID = nAppID;
        m_bIsLoadedInfo = false;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // Returning here also keeps the reload timer from advancing while there is no data.
        if (DHCrossPromotion.Instance.m_bIsEmptyData)
        {
            return;
        }

        if (m_bReloadAutomatically)
        {
            m_fTimer += Time.deltaTime;

            if (m_fTimer >= m_fReloadTime)
            {
                Debug.Log("DHPromoteBanner: Banner reloaded!");
                // Reset to zero rather than reduced by m_fReloadTime, so time past the threshold
                // is dropped.
                m_fTimer = 0.0f;
                m_bIsLoadedInfo = false;
            }
        }

        if (m_bIsLoadedInfo)
        {
            return;
        }

        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {
            if (m_nRequestAppID == -1)
            {
                this.m_pDHApp = DHCrossPromotion.Instance.GetRandomApp();
            }
            else
            {
                this.m_pDHApp = DHCrossPromotion.Instance.GetAppByAppID(this.m_nRequestAppID);
            }

            // If the icon has not arrived yet, the flag stays false and the next frame picks
            // again; for a random request this may select a different app.
            if (this.m_pDHApp.pSpriteIcon != null)
            {
                this.m_pImgAppIcon.sprite = this.m_pDHApp.pSpriteIcon;
                this.m_pTxtAppTitle.text = this.m_pDHApp.sTitle;
                this.m_pTxtShortTitle.text = this.m_pDHApp.sDescription;
                m_bIsLoadedInfo = true;
            }
        }
    }
}
