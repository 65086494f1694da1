/*
 * Polls the shared promotion flags each frame and stops checking once the data is reported empty
 * or this list has marked itself loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHPromoteAppListPro : MonoBehaviour
{
    public bool m_bIsLoadedInfo;

    public ScrollRect m_pScrollListAppFeature;
    public ScrollRect m_pScrollListAppHot;
    public ScrollRect m_pScrollListAppNew;

    void Start()
    {
    }

    public void ReloadAppList()
    {
    }

    void Update()
    {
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
        }
    }
}
