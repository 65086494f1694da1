/*
 * Loads the list of promoted apps once and serves it to the promotion UI. Awake registers the
 * shared instance, and Start reads DHCrossPromotionSetting to start a request by category or by
 * app IDs. A successful response is cached to a file and parsed by LoadData, while a failed one
 * falls back to the bundled JSON text asset. LoadData builds DHApp records, starts one image
 * download per non-empty link and sets m_bIsDataReady at once, so sprites arrive later through
 * OnOnImageDownloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

public class DHCrossPromotion : MonoBehaviour
{
    public bool m_bIsBusy;
    public bool m_bIsDataReady;
    public bool m_bIsImgDataReady;
    /// <summary>
    /// True when the parsed list had no entries; m_bIsDataReady is still set in that case.
    /// </summary>
    public bool m_bIsEmptyData;

    public DHPromoteBanner m_pBanner;
    public DHPromoteInterstitial m_pInterstitial;
    public List<DHApp> m_listPromoteApps;
    public List<DHAppCategory> m_listAppCategories;

    private string m_sHostUrl = "http://localhost/dhcrosspromotion/api/v1/";
    private string m_sGetAppList = "get_app";

    private string m_sDefaultFilePath = "DHData/data";
    private string m_sCachedFilePath = "/DHCPCached.json";
    private string m_sAppListCachedFilePath = "/DHCPAppListCached.json";

    private ConnectionTesterStatus eConnectionTestResult = ConnectionTesterStatus.Undetermined;

    private static DHCrossPromotion m_instance = null;
    public static DHCrossPromotion Instance
    {
        get { return DHCrossPromotion.m_instance; }
    }

    private void Awake()
    {
        if (DHCrossPromotion.m_instance == null)
        {
            DHCrossPromotion.m_instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        m_bIsBusy = false;
        m_bIsDataReady = false;

        this.m_listPromoteApps = new List<DHApp>();

        // An empty host URL in the settings keeps the built-in base URL.
        if (DHCrossPromotionSetting.Instance.m_sHostURL != string.Empty)
        {
            m_sHostUrl = DHCrossPromotionSetting.Instance.m_sHostURL;
        }

        // Category mode requests the apps of m_nCategoryID; otherwise the m_sAppIDs string is sent
        // as it stands.
        if (DHCrossPromotionSetting.Instance.m_bIsUseCategory)
        {
            StartCoroutine(GetPromoteData(DHCrossPromotionSetting.Instance.m_nCategoryID));
        }
        else
        {
            StartCoroutine(GetPromoteData(DHCrossPromotionSetting.Instance.m_sAppIDs));
        }
    }

    /// <summary>
    /// Expects a JSON array of objects, and every key read below must be present. MiniJSON yields
    /// whole numbers as long, which the casts for id and cat_id rely on. Apps are appended, so a
    /// second call adds to the earlier entries instead of replacing them.
    /// </summary>
    private void LoadData(string sJsonString)
    {
        List<object> pArrList = Json.Deserialize(sJsonString) as List<object>;

        for (int i = 0; i < pArrList.Count; i++)
        {
            DHApp pApp = new DHApp();
            Dictionary<string, object> jsonLvObject = pArrList[i] as Dictionary<string, object>;

            pApp.nID = (long)jsonLvObject["id"];
            pApp.nCategoryID = (long)jsonLvObject["cat_id"];
            pApp.sTitle = jsonLvObject["title"] as string;
            pApp.sDescription = jsonLvObject["description"] as string;
            pApp.sIconLink = jsonLvObject["icon"] as string;
            pApp.sImgFeature = jsonLvObject["img_feature"] as string;
            pApp.sImgInterstitial = jsonLvObject["img_interstitial_portrait"] as string;
            pApp.sPlayStoreLink = jsonLvObject["play_store_link"] as string;
            pApp.sAppleStoreLink = jsonLvObject["apple_store_link"] as string;
            pApp.sWPStoreLink = jsonLvObject["wp_store_link"] as string;

            // An empty link starts no download, so the matching sprite stays null.
            string sImgLink = jsonLvObject["icon"].ToString();
            if (!sImgLink.Equals(string.Empty))
            {
                DownLoadImage(pApp, sImgLink, GameImageType.Icon);
            }

            sImgLink = jsonLvObject["img_feature"].ToString();
            if (!sImgLink.Equals(string.Empty))
            {
                DownLoadImage(pApp, sImgLink, GameImageType.Feature);
            }

            sImgLink = jsonLvObject["img_interstitial_portrait"].ToString();
            if (!sImgLink.Equals(string.Empty))
            {
                DownLoadImage(pApp, sImgLink, GameImageType.Interstitial);
            }

            m_listPromoteApps.Add(pApp);
        }

        if (m_listPromoteApps.Count == 0)
        {
            Debug.LogWarning("DHCrossPromotion: Got empty list!");
            m_bIsEmptyData = true;
        }

        m_bIsDataReady = true;
        m_bIsBusy = false;

        Debug.Log("DHCrossPromotion: Finished loading data!");
    }

    private void LoadPromoteData(string sPath)
    {
        // The path is relative to a Resources folder and has no file extension.
        TextAsset txtAsset = Resources.Load<TextAsset>(sPath);

        Debug.Log(txtAsset.text);

        LoadData(txtAsset.text);
    }

    public void OpenStoreURL(DHApp pApp)
    {
        // Only the Play Store link is opened; the Apple and WP links that LoadData fills are not
        // read here.
        Application.OpenURL(pApp.sPlayStoreLink);
        Debug.Log("DHPromoteIconButtons: Open link - " + pApp.sPlayStoreLink);
    }

    /// <summary>
    /// Fetches the app list without a filter and only writes it to the app-list cache file; it
    /// neither parses the result nor touches the ready flags.
    /// </summary>
    IEnumerator GetPromoteData()
    {
        WWW www = new WWW(m_sHostUrl + m_sGetAppList);
        yield return www;
        Debug.Log("DHCrossPromotion: New app list data - " + www.text);
        // A failed request keeps the cached list.
        if (string.IsNullOrEmpty(www.error))
            this.SaveCachedFile(www.text, m_sAppListCachedFilePath);
    }

    IEnumerator GetPromoteData(int nCatID)
    {
        Debug.Log("DHCrossPromotion: Getting promote data by category id!");
        // With category 5 the request goes to m_sHostUrl + "get_app?cat_id=5".
        string strRequestLink = m_sHostUrl + m_sGetAppList + "?cat_id=" + nCatID;
        Debug.Log("Link: " + strRequestLink);
        WWW www = new WWW(strRequestLink);
        yield return www;
        Debug.Log("DHCrossPromotion: New banner data - " + www.text);
        // A failed request keeps the cache and falls back to the built-in data.
        if (!string.IsNullOrEmpty(www.error))
        {
            LoadPromoteData(m_sDefaultFilePath);
            yield break;
        }
        SaveCachedFile(www.text, m_sCachedFilePath);
        LoadData(www.text);
    }

    IEnumerator GetPromoteData(string sAppIDs)
    {
        Debug.Log("DHCrossPromotion: Getting promote data by app ids!");
        // The ID string is appended without escaping, so it must already be valid inside a query
        // string.
        string strRequestLink = m_sHostUrl + m_sGetAppList + "?app_ids=" + sAppIDs;
        Debug.Log("Link: " + strRequestLink);
        WWW www = new WWW(strRequestLink);
        yield return www;
        Debug.Log("DHCrossPromotion: New data - " + www.text);
        // A failed request keeps the cache and falls back to the built-in data.
        if (!string.IsNullOrEmpty(www.error))
        {
            LoadPromoteData(m_sDefaultFilePath);
            yield break;
        }
        this.SaveCachedFile(www.text, m_sCachedFilePath);
        this.LoadData(www.text);
    }

    private void SaveCachedFile(string sData, string sCachedPath)
    {
        // The stored paths start with a slash, which supplies the separator after
        // persistentDataPath. An existing file is truncated first, so each save replaces the whole
        // previous cache.
        string sCachedPathUrl = Application.persistentDataPath + sCachedPath;
        Debug.Log("DHCrossPromotion: Save cached file! " + sCachedPathUrl);
        FileStream fileStream = null;
        if (File.Exists(sCachedPathUrl))
        {
            fileStream = File.Open(sCachedPathUrl, FileMode.Truncate);
        }
        else
        {
            fileStream = File.Create(sCachedPathUrl);
        }
        byte[] bData = System.Text.Encoding.ASCII.GetBytes(sData);
        fileStream.Write(bData, 0, bData.Length);
        fileStream.Close();
    }

    /// <summary>
    /// Tells the download callback which sprite field of the DHApp to fill.
    /// </summary>
    public enum GameImageType
    {
        Icon,
        Feature,
        Interstitial
    }

    public delegate void OnImageDownloaded(DHApp pDHApp, Texture2D pTexture, GameImageType eImgType);

    public void DownLoadImage(DHApp pDHApp, string sLink, GameImageType eImgType)
    {
        // Each call runs its own coroutine, so the three images of one app may finish in any
        // order.
        StartCoroutine(GetImage(pDHApp, sLink, new OnImageDownloaded(OnOnImageDownloaded), eImgType));
    }

    IEnumerator GetImage(DHApp pDHApp, string sLink, OnImageDownloaded DownloadedCallBack, GameImageType eImgType)
    {
        var www = new WWW(sLink);
        yield return www;
        // A failed download leaves the sprite null, as an empty link does.
        if (string.IsNullOrEmpty(www.error))
            DownloadedCallBack(pDHApp, www.texture, eImgType);
    }

    private void OnOnImageDownloaded(DHApp pDHApp, Texture2D pTexture, GameImageType eImgType)
    {
        // The rect starts at the origin and spans the whole texture. With a centred pivot and 100
        // pixels per unit, a 256 by 256 icon becomes a sprite 2.56 units wide.
        var tempSprite = Rect.zero;
        tempSprite.width = pTexture.width;
        tempSprite.height = pTexture.height;
        Sprite pSprite = Sprite.Create(pTexture, tempSprite, new Vector2(0.5f, 0.5f), 100);

        if (eImgType == GameImageType.Icon)
        {
            pDHApp.pSpriteIcon = pSprite;
        }
        else if (eImgType == GameImageType.Feature)
        {
            pDHApp.pSpriteFeatureImage = pSprite;
        }
        else if (eImgType == GameImageType.Interstitial)
        {
            pDHApp.pSpriteInterstitial = pSprite;
        }
    }

    public DHApp GetRandomApp()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count - 1. The list must not be empty.
        int rIndex = Random.Range(0, m_listPromoteApps.Count);
        return m_listPromoteApps[rIndex];
    }

    /// <summary>
    /// Picks nCount distinct apps by drawing from a pool of indices and removing each one that is
    /// drawn. With four apps and draws of 2 then 0, the pool goes from [0,1,2,3] to [0,1,3], and
    /// the method returns app 2 and then app 0. nCount must not exceed the list size.
    /// </summary>
    public List<DHApp> GetRandomApp(int nCount)
    {
        List<DHApp> listReturnApp = new List<DHApp>();
        List<int> listIDs = new List<int>();
        for (int i = 0; i < m_listPromoteApps.Count; i++)
        {
            listIDs.Add(i);
        }

        for (int i = 0; i < nCount; i++)
        {
            int rIndex = Random.Range(0, listIDs.Count);
            int rLvID = listIDs[rIndex];
            listIDs.RemoveAt(rIndex);
            listReturnApp.Add(this.m_listPromoteApps[rLvID]);
        }
        return listReturnApp;
    }

    /// <summary>
    /// Returns the first app with a matching ID, or null when none matches or the list is empty.
    /// </summary>
    public DHApp GetAppByAppID(long nAppID)
    {
        DHApp pReturnApp = null;
        for (int i = 0; i < m_listPromoteApps.Count; i++)
        {
            DHApp pLvDHApp = m_listPromoteApps[i];
            if (pLvDHApp.nID == nAppID)
            {
                pReturnApp = pLvDHApp;
                break;
            }
        }

        return pReturnApp;
    }

    void Update()
    {
        if (m_bIsDataReady || m_bIsBusy)
        {
            return;
        }
    }
}
