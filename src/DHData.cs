/*
 * Plain records filled by DHCrossPromotion.LoadData. DHApp holds one app's text fields and store
 * links, plus sprites that stay null until their downloads finish. DHAppCategory groups apps under
 * a category.
 */
using UnityEngine;
using System.Collections.Generic;

public class DHApp
{
    public long nID;
    public long nCategoryID;
    public string sTitle;
    public string sDescription;
    public string sIconLink;
    public string sImgFeature;
    public string sImgInterstitial;
    public string sWPStoreLink;
    public string sAppleStoreLink;
    public string sPlayStoreLink;

    public Sprite pSpriteIcon;
    public Sprite pSpriteFeatureImage;
    public Sprite pSpriteInterstitial;

    public DHApp()
    {
        this.pSpriteIcon = null;
        this.pSpriteFeatureImage = null;
        this.pSpriteInterstitial = null;
    }
}

public class DHAppCategory
{
    public long nID;
    public string sCatTittle;
    public string sTitle;
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<DHApp> listDHApps;

    public DHAppCategory()
    {
        this.listDHApps = new List<DHApp>();
    }
}
