/*
 * A full-screen promotion that works like the banner, adding a large interstitial image and a
 * close button. Update waits only for m_bIsDataReady, then picks a random or requested app and
 * applies its sprites and texts. Clicking the body opens the store page and can reload. Closing
 * hides the object, and OnDisable resets the state so the next Show picks again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHPromoteInterstitial : MonoBehaviour 
{
    /// <summary>
    /// Receives the app's interstitial sprite; if the app has none, the previously shown image
    /// stays.
    /// </summary>
    public Image m_pImgAppInterstitial;
	public Image m_pImgAppIcon;
    public Image m_pImgPlayNowIcon;
    public Text m_pTxtAppTitle;
    public Text m_pTxtShortTitle;

    public bool m_bIsLoadedInfo = false;
    public DHApp m_pDHApp = null;

    /// <summary>
    /// The value -1 means a random app; any other value is looked up by ID.
    /// </summary>
    public long m_nRequestAppID = -1;
    public bool m_bReloadAutomatically = false;
    public float m_fReloadTime = 10.0f;
    private float m_fTimer = 0.0f;
    public bool m_bIsReloadBannerAfterClick = true;

    private Button m_pBtnInterstitial;
    public Button m_pBtnClose;

    // Use this for initialization
    void Start()
    {
        m_pBtnInterstitial = GetComponent<Button>();
        m_pBtnInterstitial.onClick.AddListener(delegate { OnButtonClick(m_pBtnInterstitial); });
        // The close button only hides the object; the reset comes from OnDisable.
        m_pBtnClose.onClick.AddListener(delegate { OnButtonClick(m_pBtnClose); });
    }

    void OnDisable()
    {
        ReloadPromoteInterstitial();
    }

    private void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnInterstitial)
        {
            Debug.Log("DHPromoteBanner: Banner clicked!");

            if (this.m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(this.m_pDHApp);
            }

            if (this.m_bIsReloadBannerAfterClick)
            {
                // Only the flag and the requested ID change; the shown content is replaced on the
                // next Update.
                ReloadPromoteInterstitial();
            }
        }
		else if(pButton == m_pBtnClose)
		{
            // Deactivating runs OnDisable, which clears the loaded state, so the next Show loads a
            // new random app.
            Hide();
        }
    }

    public void ReloadPromoteInterstitial(long nAppID = -1)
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
        if (m_bReloadAutomatically)
        {
            m_fTimer += Time.deltaTime;

            if (m_fTimer >= m_fReloadTime)
            {
                Debug.Log("DHPromoteBanner: Banner reloaded!");
                // Reset to zero, so time past the threshold is not carried over.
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

            // Only the icon decides whether loading counts as done; the interstitial image is
            // optional.
            if (this.m_pDHApp.pSpriteIcon != null)
            {
                if(this.m_pDHApp.pSpriteInterstitial != null)
                {
                    this.m_pImgAppInterstitial.sprite = this.m_pDHApp.pSpriteInterstitial;
                }

                if (this.m_pDHApp.pSpriteIcon != null)
                {
                    this.m_pImgAppIcon.sprite = this.m_pDHApp.pSpriteIcon;
                }

                this.m_pTxtAppTitle.text = this.m_pDHApp.sTitle;
                this.m_pTxtShortTitle.text = this.m_pDHApp.sDescription;
                m_bIsLoadedInfo = true;
            }
        }
    }
}
