/*
 * A row of promotion icon buttons, each showing a different random app from the cross-promotion
 * data. Update loads the row in two steps on separate frames. First it requests as many random
 * apps as there are buttons. On later frames it copies each app's icon to the matching button and
 * marks the row loaded only when every app has a sprite. Reloading replaces the app list with an
 * empty one, which sends Update back to the request step. Clicking button n opens the store page
 * of the n-th app.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DHPromoteIcons : MonoBehaviour 
{
    public List<Button> m_listBtnIcons;
    public Text m_pTxtShortTitle;

    public bool m_bIsLoadedInfo = false;
    /// <summary>
    /// Entry i is the app shown on m_listBtnIcons[i]; an empty list means apps have not been
    /// requested yet.
    /// </summary>
    public List<DHApp> m_listDHApps;

    public long m_nRequestAppID = -1;
    public bool m_bReloadAutomatically = false;
    public float m_fReloadTime = 10.0f;
    private float m_fTimer = 0.0f;
    public bool m_bIsReloadBannerAfterClick = true;

    // Use this for initialization
    void Start () 
	{	
		m_listDHApps = new List<DHApp>();
		for(int i = 0; i< m_listBtnIcons.Count; i++)
		{
			// The copy gives each delegate its own index, since a for-loop variable is shared
			// across iterations.
			int nIndex = i;
			Button pButtonIcon = m_listBtnIcons[i];
			pButtonIcon.onClick.AddListener(delegate { OnButtonClick(pButtonIcon, nIndex); });
		}
	}

    void OnEnable()
    {

    }

    void OnDisable()
    {
        ReloadPromoteIconButtons();
    }

    private void OnButtonClick(Button pButton, int nIndex)
    {
		Button pIcon = m_listBtnIcons[nIndex];

		if (this.m_bIsLoadedInfo)
		{
			// The index is the button's position, which pairs it with the app whose icon that
			// button shows.
			DHCrossPromotion.Instance.OpenStoreURL(this.m_listDHApps[nIndex]);
		}

		if (this.m_bIsReloadBannerAfterClick)
		{
			ReloadPromoteIconButtons();
		}
    }

    public void ReloadPromoteIconButtons(long nAppID = -1)
    {
        // A new empty list makes the next Update request a fresh set instead of reapplying the old
        // sprites.
        m_listDHApps = new List<DHApp>();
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
                m_fTimer = 0.0f;
                // Passes the current ID through so the automatic reload keeps it.
                ReloadPromoteIconButtons(m_nRequestAppID);
            }
        }

        if (m_bIsLoadedInfo)
        {
            return;
        }

        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {
            // The list is filled on one frame and the sprites are applied starting from the next.
            if (m_listDHApps.Count == 0)
            {
                m_listDHApps = DHCrossPromotion.Instance.GetRandomApp(m_listBtnIcons.Count);
            }
            else
            {
                for (int i = 0; i< m_listBtnIcons.Count; i++)
                {
                    DHApp pDHApp = m_listDHApps[i];
                    Button pButtonIcon = m_listBtnIcons[i];
                    // A null sprite is assigned too; the check below then leaves the flag false,
                    // so the sprites are reapplied every frame until every icon has arrived.
                    pButtonIcon.GetComponent<Image>().sprite = pDHApp.pSpriteIcon;
                }

                m_bIsLoadedInfo = true;

                for (int i = 0; i< m_listDHApps.Count; i++)
                {
                    DHApp pDHApp = m_listDHApps[i];
                    if (pDHApp.pSpriteIcon == null)
                    {
                        m_bIsLoadedInfo = false;
                    }
                }
            }
        }
    }
}
