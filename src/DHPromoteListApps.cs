/*
 * A scrollable list of every promoted app, with a close button and the Escape key both hiding it.
 * Once the data is ready, Update instantiates one item prefab per app under the scroll content.
 * m_bIsLoadedInfo is never cleared here, so the items are built once for the component's lifetime.
 * Each enable scrolls back to the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHPromoteListApps : MonoBehaviour 
{
    public bool m_bIsLoadedInfo = false;
    public GameObject m_prefabAppContentVertical = null;

    public ScrollRect m_pScrollRectAppList;

    public Button m_pBtnClose;


    // Use this for initialization
    void Start () 
	{	
        m_pBtnClose.onClick.AddListener(delegate { OnButtonClick(m_pBtnClose); });
    }

    void OnEnable()
    {
        // In a vertical ScrollRect, 1 is the top of the content.
        this.m_pScrollRectAppList.verticalNormalizedPosition = 1.0f;
    }

    void OnDisable()
    {
    }

    private void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnClose)
        {
            Hide();
        }
    }

    private void LoadListApps()
    {
        for (int i = 0; i < DHCrossPromotion.Instance.m_listPromoteApps.Count; i++)
        {
            DHApp pDHApp = DHCrossPromotion.Instance.m_listPromoteApps[i];
            GameObject pItemApp = Instantiate(m_prefabAppContentVertical);
            pItemApp.GetComponent<DHAppContent>().SetDHApp(pDHApp);
            // Passing false keeps the prefab's local position, rotation and scale instead of its
            // world placement.
            pItemApp.transform.SetParent(this.m_pScrollRectAppList.content.transform, false);
        }
    }

    void Update()
    {
        // Checked before the data guards, so Escape hides the list even when there is no data.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Hide();
        }

        if (DHCrossPromotion.Instance.m_bIsEmptyData)
        {
            return;
        }

        if (m_bIsLoadedInfo)
        {
            return;
        }

        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {
            LoadListApps();
            // Never cleared in this class, so hiding and showing again does not add duplicate
            // items.
            m_bIsLoadedInfo = true;
        }
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
