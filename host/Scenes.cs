/*
 * Builds in code the scenes and prefabs that the game's components expect. Register first makes
 * the shared prefabs, sound managers, effects and every level prefab, registering some of them
 * under resource paths. It then gives Engine a builder for each scene name. Each builder creates a
 * camera and the scene's objects, and wires game components to them and to the static prefabs, so
 * the prefabs must exist before any scene loads. Prefabs are made through Prefab, which turns
 * Engine.AssetMode on for the build. The art consists of empty sprites and materials that carry
 * only names, and Screen reports those names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The scenes and prefabs Unity's editor would hold, built in code from the game's classes with
/// blank placeholder art (sprites and materials named after what they show).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// BuildPrefabs fills these on each Register, and the scene builders read them whenever a scene
    /// is built. GameHost.Start calls Register on every run, so they are rebuilt after each
    /// Engine.Reset.
    /// </summary>
    static GameObject s_prefabDoor, s_prefabMusic, s_prefabSound, s_prefabAppContent, s_prefabZumaBall, s_prefabSupporter,
        s_prefabThunder, s_prefabArrow, s_prefabScore, s_prefabNewLevel, s_prefabFlame, s_prefabDangerLight, s_prefabWaypointBall;
    /// <summary>
    /// The explode and bomb effects, in that order, handed to EffectManager in the gameplay scene.
    /// </summary>
    static List<GameObject> s_listEffects;

    /// <summary>
    /// BuildMenu loads these in this order into Menu.m_textAssetData: first the Classic level
    /// design, then four worlds of level design, then four worlds of user data.
    /// </summary>
    public static readonly string[] s_arrDataAssets = {
        "Data/LevelDesign_Classic", "Data/LevelDesign_World_1", "Data/LevelDesign_World_2", "Data/LevelDesign_World_3",
        "Data/LevelDesign_World_4", "Data/UserData_World_1", "Data/UserData_World_2", "Data/UserData_World_3", "Data/UserData_World_4" };

    /// <summary>Level paths: a short U and a long spiral around the player's base at the centre.</summary>
    static readonly float[][] s_arrPaths = {
        new float[] { -6.3f, 3.6f, 0f, 3.6f, 6f, 3.6f, 6f, 0f, 6f, -3.6f, 0f, -3.6f, -3.5f, -3.6f },
        new float[] { -6.3f, 4.3f, 6.2f, 4.3f, 6.2f, -4.2f, -6.2f, -4.2f, -6.2f, 2f, 4.2f, 2f, 4.2f, -2f, -2.5f, -2f } };

    /// <summary>
    /// Prefabs are built first, so the static fields are set before Engine can run any builder.
    /// Three scene names reuse TheButtonsManager's constants; Waypoints is a literal.
    /// </summary>
    public static void Register()
    {
        BuildPrefabs();
        Engine.RegisterScene(TheButtonsManager.s_strMENU, BuildMenu);
        Engine.RegisterScene(TheButtonsManager.s_strLEVELSELECTION, BuildLevelSelection);
        Engine.RegisterScene(TheButtonsManager.s_strGAMEPLAY, BuildGameplay);
        Engine.RegisterScene("Waypoints", BuildWaypoints);
    }

    // ---------- helpers ----------
    static GameObject Obj(string sName, Transform pParent = null, float x = 0f, float y = 0f, string sTag = null)
    {
        GameObject g = new GameObject(sName);
        // Passing false keeps local coordinates, so the x and y below are relative to the parent.
        if (pParent != null) g.transform.SetParent(pParent, false);
        // Every object starts at z 0. Camera and the door set their own z afterwards.
        g.transform.localPosition = new Vector3(x, y, 0f);
        if (sTag != null) g.tag = sTag;
        return g;
    }

    /// <summary>
    /// A sprite that carries only a name, which Screen prints for sprite renderers.
    /// </summary>
    static Sprite Art(string sName) { return new Sprite { name = sName }; }

    static GameObject SpriteObj(string sName, Transform pParent = null, float x = 0f, float y = 0f, string sTag = null)
    {
        GameObject g = Obj(sName, pParent, x, y, sTag);
        // The sprite is named after the object; callers replace it when the art name differs.
        g.AddComponent<SpriteRenderer>().sprite = Art(sName);
        return g;
    }

    static Button Btn(string sName, Transform pParent, UnityAction pAction = null)
    {
        GameObject g = Obj(sName, pParent);
        g.AddComponent<Image>().sprite = Art(sName);
        Button pButton = g.AddComponent<Button>();
        // Without an action, this code adds no listener, so clicking the button does only what
        // other code attaches.
        if (pAction != null) pButton.onClick.AddListener(pAction);
        return pButton;
    }

    static Text Txt(string sName, Transform pParent, string sText = "")
    {
        Text pText = Obj(sName, pParent).AddComponent<Text>();
        pText.text = sText;
        return pText;
    }

    static Image Img(string sName, Transform pParent)
    {
        Image pImage = Obj(sName, pParent).AddComponent<Image>();
        pImage.sprite = Art(sName);
        return pImage;
    }

    static TextMeshPro Tmp(string sName, Transform pParent, bool bActive = true)
    {
        GameObject g = Obj(sName, pParent);
        // The active state is set before the component is added, so the score-effect texts start
        // out inactive.
        g.SetActive(bActive);
        return g.AddComponent<TextMeshPro>();
    }

    static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }

    static GameObject Prefab(string sName, Action<GameObject> pBuild)
    {
        // The previous mode is restored in finally. A build that throws, or a Prefab call nested
        // in another, therefore leaves the outer mode as it was.
        bool bWas = Engine.AssetMode;
        Engine.AssetMode = true;
        try { GameObject g = new GameObject(sName); pBuild(g); return g; }
        finally { Engine.AssetMode = bWas; }
    }

    static CircleCollider2D Circle(GameObject g, float fRadius)
    {
        CircleCollider2D c = g.AddComponent<CircleCollider2D>();
        c.radius = fRadius;
        // Every collider made through this helper is a trigger.
        c.isTrigger = true;
        return c;
    }

    static GameObject Camera(string sName = "Main Camera")
    {
        // Camera.main looks up the MainCamera tag, and Screen needs Camera.main to give sprite
        // positions.
        GameObject g = Obj(sName, null, 0f, 0f, "MainCamera");
        // Placed at z -10, behind the z 0 plane where Obj puts everything.
        g.transform.position = new Vector3(0f, 0f, -10f);
        g.AddComponent<Camera>();
        return g;
    }

    static GameObject Timed(GameObject g, float fTime)
    {
        // The lifetime in seconds: 1 for the score effect, 2 for the new-level effect, 0.5 for the
        // explosions.
        g.AddComponent<EffectDestroyer>().m_fDestroyTime = fTime;
        return g;
    }

    static GameObject SoundPrefab(string sName, string sTag)
    {
        return Prefab(sName, g =>
        {
            g.tag = sTag;
            g.AddComponent<AudioSource>();
            TheMusicAndSoundManager pManager = g.AddComponent<TheMusicAndSoundManager>();
            // Each public AudioClip field of the manager gets a clip named after the field with
            // m_clip removed, so a field m_clipX gets a clip named X.
            foreach (System.Reflection.FieldInfo f in typeof(TheMusicAndSoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                f.SetValue(pManager, new AudioClip(f.Name.Replace("m_clip", "")));
        });
    }

    // ---------- prefabs and resources ----------
    static void BuildPrefabs()
    {
        s_prefabDoor = Prefab("Door", g =>
        {
            g.tag = "isDoor";
            // z -7 puts the door between the z 0 scene objects and the camera at -10.
            g.transform.position = new Vector3(0f, 0f, -7f);
            g.AddComponent<SpriteRenderer>().sprite = Art("Door");
            g.AddComponent<Animator>();
            g.AddComponent<EffOpenOrCloseScene>();
        });
        s_prefabMusic = SoundPrefab("Music", "isMusic");
        s_prefabSound = SoundPrefab("Sound", "isSound");
        s_prefabAppContent = Prefab("AppContent", g =>
        {
            g.AddComponent<Image>();
            g.AddComponent<Button>();
            DHAppContent pContent = g.AddComponent<DHAppContent>();
            // The four child views the content component shows.
            pContent.m_pImgAppIcon = Img("AppIcon", g.transform);
            pContent.m_pImgPlayNowIcon = Img("AppPlayNow", g.transform);
            pContent.m_pTxtAppTitle = Txt("AppTitle", g.transform);
            pContent.m_pTxtShortTitle = Txt("AppDescription", g.transform);
        });

        // One material per BallColor name, in the order Enum.GetNames returns them. Every ball
        // shares these materials.
        List<Material> listMaterials = Enum.GetNames(typeof(BallColor)).Select(n => new Material("Ball_" + n)).ToList();
        // One skill prefab per BallType, each with a child sprite renamed to Skill_ plus the type.
        List<GameObject> listSkills = Enum.GetValues(typeof(BallType)).Cast<BallType>().Select(t => Prefab("Skill_" + t, g =>
        {
            g.AddComponent<BallSkill>().m_eBallType = t;
            SpriteObj("spriteSkill", g.transform).GetComponent<SpriteRenderer>().sprite = Art("Skill_" + t);
        })).ToList();
        s_prefabZumaBall = Prefab("ZumaBall", g =>
        {
            Circle(g, 0.35f);
            GameObject objRender = Obj("BallRender", g.transform);
            // The render child starts on the White material.
            objRender.AddComponent<Renderer>().material = listMaterials[(int)BallColor.White];
            ZumaBall pBall = g.AddComponent<ZumaBall>();
            pBall.m_objBallRender = objRender;
            // Every ball prefab instance is given these same list objects.
            pBall.m_listBallMaterials = listMaterials;
            pBall.m_listZumaSkills = listSkills;
        });

        GameObject prefabBullet = Prefab("SupporterBullet", g =>
        {
            g.tag = "FrongBullet";
            g.AddComponent<SpriteRenderer>().sprite = Art("SupporterBullet");
            Circle(g, 0.15f);
        });
        s_prefabSupporter = Prefab("Supporter", g =>
        {
            g.AddComponent<SpriteRenderer>().sprite = Art("Supporter");
            // The bullet prefab is reachable only through the supporter, not through a static
            // field.
            g.AddComponent<SupporterControl>().m_prefabBullet = prefabBullet;
        });
        // Thunder and arrow differ only in tag and art name, and both get MoveAhead at speed 12.
        s_prefabThunder = Prefab("ThunderBolt", g => Bolt(g, "isThunder"));
        s_prefabArrow = Prefab("Arrow", g => Bolt(g, "isArrow"));

        s_prefabScore = Prefab("ScoreEffect", g =>
        {
            EffectScore pScore = g.AddComponent<EffectScore>();
            pScore.m_pTextScore2 = Tmp("TextScore", g.transform, false);
            pScore.m_objStrComChain2 = Tmp("TextComboChain", g.transform, false);
            Timed(g, 1f);
        });
        s_prefabNewLevel = Prefab("EffectNewLevel", g =>
        {
            g.AddComponent<EffectNewLevel>().m_TMPNumberOfLevel = Tmp("TextNewLevel", g.transform);
            Timed(g, 2f);
        });
        s_prefabFlame = Prefab("Flame", g => g.AddComponent<SpriteRenderer>().sprite = Art("Flame"));
        s_prefabDangerLight = Prefab("DangerLight", g => g.AddComponent<SpriteRenderer>().sprite = Art("DangerLight"));
        s_listEffects = new List<GameObject> {
            Prefab("EffectExplode", g => Timed(g, 0.5f).AddComponent<SpriteRenderer>().sprite = Art("Explode")),
            Prefab("EffectBomb", g => Timed(g, 0.5f).AddComponent<SpriteRenderer>().sprite = Art("BombExplode")) };
        // Registered under this path, so loading Effect/PathEff through Resources returns this
        // prefab.
        Resources.Register("Effect/PathEff", Prefab("PathEff", g =>
        {
            g.AddComponent<SpriteRenderer>().sprite = Art("PathLight");
            g.AddComponent<TheTimeLife>();
        }));

        // Six sprites for BallColor values 0 to 5, each named Ball_ plus its color.
        Sprite[] arrBallSprites = Enumerable.Range(0, 6).Select(i => Art("Ball_" + (BallColor)i)).ToArray();
        s_prefabWaypointBall = Prefab("Ball", g =>
        {
            g.tag = "isBall";
            g.AddComponent<SpriteRenderer>();
            Circle(g, 0.3f);
            // Waypoint balls carry a sprite array, not the material lists that ZumaBall uses.
            g.AddComponent<Ball>().m_ArrSpriteOfBall = arrBallSprites;
        });

        // Classic draws World_0..3/Level_0..44, Arcade loads World_1..4/Level_1..45.
        for (int w = 0; w <= 4; w++)
            for (int l = 0; l <= 45; l++)
                Resources.Register("Data/LevelPrefabs/World_" + w + "/Level_" + l, LevelPrefab(w, l));
    }

    static void Bolt(GameObject g, string sTag)
    {
        g.tag = sTag;
        // The art is named after the prefab object, either ThunderBolt or Arrow.
        g.AddComponent<SpriteRenderer>().sprite = Art(g.name);
        Circle(g, 0.3f);
        g.AddComponent<MoveAhead>().m_fSpeed = 12f;
    }

    /// <summary>
    /// Odd levels take the short path, even ones the long; every fifth level from 3 has a second base,
    /// every fifth from 4 a supporter.
    /// </summary>
    static GameObject LevelPrefab(int w, int l)
    {
        // Level l has the same layout in every world; only the background art depends on w.
        return Prefab("Level_" + l, g =>
        {
            SpriteObj("Background", g.transform).GetComponent<SpriteRenderer>().sprite = Art("Background_World_" + w);
            GameObject objSpline = Obj("Spline", g.transform);
            // Corners joined by points about a unit apart, so the curve keeps close to the straight runs.
            float[] arrPath = s_arrPaths[l % 2 == 1 ? 0 : 1];
            // Walks pairs of corners. The short path has seven corners, so i takes 0, 2, …, 10,
            // giving six segments.
            for (int i = 0; i + 2 < arrPath.Length; i += 2)
            {
                Vector2 a = new Vector2(arrPath[i], arrPath[i + 1]), b = new Vector2(arrPath[i + 2], arrPath[i + 3]);
                // One point per started unit of length, and at least one. The first short-path
                // segment, from (-6.3, 3.6) to (0, 3.6), is 6.3 long, so n is 7.
                int n = Mathf.Max(1, (int)Math.Ceiling(Vector2.Distance(a, b)));
                // Each segment adds the points k/n for k below n and leaves its end to the next
                // segment's start. Only the last segment, where i + 4 reaches the array length,
                // also adds k = n, so the final corner is kept.
                for (int k = 0; k < n || (k == n && i + 4 >= arrPath.Length); k++)
                    Obj("CP", objSpline.transform).transform.localPosition = Vector2.Lerp(a, b, (float)k / n);
            }
            // The spline component is added only after its CP children exist.
            objSpline.AddComponent<CurvySpline>();
            // Base 1 is always at the centre.
            Base(g, 1, 0f, 0f);
            // Levels 3, 8, 13 and so on add base 2 at x -3. Levels 4, 9, 14 and so on get a
            // supporter spot at x 3.5.
            if (l % 5 == 3) Base(g, 2, -3f, 0f);
            if (l % 5 == 4) Obj("SupporterPosition", g.transform, 3.5f, 0f);
        });
    }

    static void Base(GameObject pLevel, int nIndex, float x, float y)
    {
        GameObject g = SpriteObj("PlayerPosition_" + nIndex, pLevel.transform, x, y);
        Circle(g, 0.6f);
        g.AddComponent<ThePlayerPositionControl>().m_nPosIndex = nIndex;
    }

    // ---------- Menu ----------
    static void BuildMenu()
    {
        Camera();
        // Canvas is a plain parent object for the popups and buttons.
        Transform pCanvas = Obj("Canvas").transform;
        Menu pMenu = Obj("Menu").AddComponent<Menu>();
        // All four popups start hidden, and the show and close buttons toggle them through Menu.
        GameObject objSetting = Hidden(Obj("ScreenSetting", pCanvas));
        GameObject objAbout = Hidden(Obj("ScreenAbout", pCanvas));
        GameObject objWorlds = Hidden(Obj("ScreenWorldSelection", pCanvas));
        GameObject objIAP = Hidden(Obj("ScreenPurchase", pCanvas));
        pMenu.m_objSettingPopup = objSetting;
        pMenu.m_objAboutPopup = objAbout;
        pMenu.m_objWorldSelection = objWorlds;
        pMenu.m_objIAP = objIAP;
        pMenu.m_objMusic = s_prefabMusic;
        pMenu.m_objSound = s_prefabSound;
        pMenu.m_objDoor = s_prefabDoor;
        pMenu.m_objButtonMusic = Btn("ButtonMusic", objSetting.transform, pMenu.F_TurnOnOffMute_Music).gameObject;
        pMenu.m_objButtonSound = Btn("ButtonSound", objSetting.transform, pMenu.F_TurnOnOffMute_Sound).gameObject;
        pMenu.m_txtMusicStatus = Txt("TextMusicStatus", objSetting.transform);
        pMenu.m_txtSoundStatus = Txt("TextSoundStatus", objSetting.transform);
        pMenu.m_listLockOfWorld = new List<GameObject>();
        // Indexed by world number minus one and filled in the loop below.
        pMenu.m_txtShowInfoStarToWold = new Text[4];
        for (int w = 1; w <= 4; w++)
        {
            // Copied because the lambda would otherwise capture the single for-loop variable and
            // read 5 once the loop ends.
            int nWorld = w;
            Transform pButton = Btn("ButtonWorld" + w, objWorlds.transform, () => pMenu.F_btWorldSelection(nWorld)).transform;
            // Each world button holds its lock image and its star text as children.
            pMenu.m_listLockOfWorld.Add(Img("LockWorld" + w, pButton).gameObject);
            pMenu.m_txtShowInfoStarToWold[w - 1] = Txt("TextStarWorld" + w, pButton);
        }
        pMenu.m_textAssetData = s_arrDataAssets.Select(Resources.Load<TextAsset>).ToArray();
        // Handed to Menu with no listener added by this code.
        pMenu.m_pBtnMoreGame = Btn("ButtonMoreGames", pCanvas);
        pMenu.m_pBtnRate = Btn("ButtonRate", pCanvas);
        Btn("ButtonPlayClassic", pCanvas, () => pMenu.F_OpenScenes(TheButtonsManager.s_strGAMEPLAY));
        Btn("ButtonPlayArcade", pCanvas, () => pMenu.F_ShowPupUp(objWorlds));
        Btn("ButtonSetting", pCanvas, () => pMenu.F_ShowPupUp(objSetting));
        Btn("ButtonAbout", pCanvas, () => pMenu.F_ShowPupUp(objAbout));
        Btn("ButtonShare", pCanvas, pMenu.ButtonShare);
        Btn("ButtonLike", pCanvas, pMenu.ButtonLike);
        Btn("ButtonBuy", objIAP.transform, pMenu.OnPurchaseForWorldSelect);
        foreach (GameObject objPopup in new[] { objSetting, objAbout, objWorlds, objIAP })
        {
            GameObject objClose = objPopup;
            // Close-button names drop the word Screen, so ScreenSetting gets ButtonCloseSetting.
            Btn("ButtonClose" + objPopup.name.Replace("Screen", ""), objPopup.transform, () => pMenu.F_ClosePupUp(objClose));
        }

        // Kept across scenes; the copies made by later menu loads remove themselves.
        Obj("Player").AddComponent<Player>();
        Obj("UserStorage").AddComponent<UserStorage>();
        Obj("AdmobManager").AddComponent<AdmobManager>();
        Obj("GameConfig").AddComponent<GameConfig>();
        DHCrossPromotionSetting pSetting = Obj("DHCrossPromotionSetting").AddComponent<DHCrossPromotionSetting>();
        // Read from GameHost each time the menu is built. Start sets it before the first menu
        // load.
        pSetting.m_sHostURL = GameHost.PromoUrl;
        pSetting.m_nCategoryID = 1;
        Obj("DHCrossPromotion").AddComponent<DHCrossPromotion>();
        // The promotion views are built as hidden children of the manager object.
        BuildPromotionViews(Obj("DHCrossPromotionManager"));
        Obj("UnityRewardVideoManager").AddComponent<UnityRewardVideoManager>();
        Obj("SceneNavigationManager").AddComponent<SceneNavigationManager>();
    }

    static void BuildPromotionViews(GameObject objManager)
    {
        DHCrossPromotionManager pManager = objManager.AddComponent<DHCrossPromotionManager>();
        Transform t = objManager.transform;

        GameObject objBanner = Hidden(Obj("PromoBanner", t));
        objBanner.AddComponent<Button>();
        DHPromoteBanner pBanner = objBanner.AddComponent<DHPromoteBanner>();
        pBanner.m_pImgAppIcon = Img("BannerIcon", objBanner.transform);
        pBanner.m_pImgPlayNowIcon = Img("BannerPlayNow", objBanner.transform);
        pBanner.m_pTxtAppTitle = Txt("BannerTitle", objBanner.transform);
        pBanner.m_pTxtShortTitle = Txt("BannerDescription", objBanner.transform);
        pBanner.m_pBtnInstall = Btn("BannerInstall", objBanner.transform);
        pManager.m_objBanner = objBanner;

        GameObject objInterstitial = Hidden(Obj("PromoInterstitial", t));
        objInterstitial.AddComponent<Button>();
        DHPromoteInterstitial pInterstitial = objInterstitial.AddComponent<DHPromoteInterstitial>();
        pInterstitial.m_pImgAppInterstitial = Img("InterstitialImage", objInterstitial.transform);
        pInterstitial.m_pImgAppIcon = Img("InterstitialIcon", objInterstitial.transform);
        pInterstitial.m_pImgPlayNowIcon = Img("InterstitialPlayNow", objInterstitial.transform);
        pInterstitial.m_pTxtAppTitle = Txt("InterstitialTitle", objInterstitial.transform);
        pInterstitial.m_pTxtShortTitle = Txt("InterstitialDescription", objInterstitial.transform);
        pInterstitial.m_pBtnClose = Btn("InterstitialClose", objInterstitial.transform);
        pManager.m_objInterstitial = objInterstitial;

        GameObject objIcons = Hidden(Obj("PromoIcons", t));
        DHPromoteIcons pIcons = objIcons.AddComponent<DHPromoteIcons>();
        // Three icon buttons, named PromoIcon1 to PromoIcon3.
        pIcons.m_listBtnIcons = Enumerable.Range(1, 3).Select(i => Btn("PromoIcon" + i, objIcons.transform)).ToList();
        pIcons.m_pTxtShortTitle = Txt("PromoIconsTitle", objIcons.transform);
        pManager.m_objIconButtons = objIcons;

        GameObject objList = Hidden(Obj("PromoListApps", t));
        DHPromoteListApps pList = objList.AddComponent<DHPromoteListApps>();
        pList.m_prefabAppContentVertical = s_prefabAppContent;
        pList.m_pScrollRectAppList = objList.AddComponent<ScrollRect>();
        // Made with typeof(RectTransform), so its transform can be cast to RectTransform for the
        // scroll content.
        pList.m_pScrollRectAppList.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        pList.m_pScrollRectAppList.content.SetParent(objList.transform, false);
        pList.m_pBtnClose = Btn("ButtonCloseMoreGames", objList.transform);
        pManager.m_objListMoreGame = objList;
    }

    // ---------- LevelSelection ----------
    static void BuildLevelSelection()
    {
        GameObject objCamera = Camera();
        MoveCamera pMoveCamera = objCamera.AddComponent<MoveCamera>();
        LevelSelection pSelection = Obj("Code").AddComponent<LevelSelection>();
        // Tile sprites in this order: locked, one star, two stars, three stars, open.
        pSelection.m_spriteLevelButton = new[] { "Tile_Locked", "Tile_1Star", "Tile_2Star", "Tile_3Star", "Tile_Open" }.Select(Art).ToArray();
        // The camera stops at x 0, 20 and 40, matching the three 15-level groups placed below.
        pSelection.m_vPoisionCam1 = new Vector3(0f, 0f, -10f);
        pSelection.m_vPoisionCam2 = new Vector3(20f, 0f, -10f);
        pSelection.m_vPoisionCam3 = new Vector3(40f, 0f, -10f);
        pSelection.m_MoveCamera = pMoveCamera;
        pSelection.m_objGroupLevel = new GameObject[3];
        for (int p = 0; p < 3; p++)
        {
            GameObject objGroup = Obj("GroupLevel" + (p + 1), null, 20f * p, 0f);
            for (int i = 0; i < 15; i++)
            {
                // Five columns 2.4 apart and three rows 2.5 apart, numbered on across groups. For
                // example, i = 7 in group 1 is Tile23 at (0, 0).
                GameObject objTile = SpriteObj("Tile" + (15 * p + i + 1), objGroup.transform, -4.8f + 2.4f * (i % 5), 2.5f - 2.5f * (i / 5));
                objTile.GetComponent<SpriteRenderer>().sprite = Art("Tile_Locked");
                Circle(objTile, 0.9f);
                objTile.AddComponent<Animator>();
                objTile.AddComponent<LevelButton>();
                Obj("Number", objTile.transform).AddComponent<TextMesh>();
            }
            pSelection.m_objGroupLevel[p] = objGroup;
        }
        // The dots sit at x -1, 0 and 1 as children of the camera, so they move with it.
        pSelection.m_listDot = Enumerable.Range(1, 3).Select(i => SpriteObj("Dot" + i, objCamera.transform, i - 2f, -4.4f)).ToList();
        // With a null parent, these text objects sit at the scene root rather than under a canvas.
        pSelection.m_txtTotalStar = Txt("TextTotalStar", null);
        pSelection.m_btBack = Btn("ButtonBack", null, pSelection.ButtonBack);
        Obj("WorldName").AddComponent<Fontsize_LevelSelection>().m_txtNameWorld = Txt("TextWorldName", null);
    }

    // ---------- Gameplay ----------
    static GameObject MenuObj(string sName, Transform pCanvas, out Image pCover)
    {
        // The cover name drops the word Menu, so MenuPause gets CoverPause. The cover and the menu
        // both start hidden.
        pCover = Img("Cover" + sName.Replace("Menu", ""), pCanvas);
        pCover.gameObject.SetActive(false);
        return Hidden(Obj(sName, pCanvas));
    }

    static void BuildGameplay()
    {
        Camera();
        Transform pCanvas = Obj("Canvas").transform;
        GamePlayManager pManager = Obj("GamePlayManager").AddComponent<GamePlayManager>();
        LevelManager pLevel = Obj("LevelManager").AddComponent<LevelManager>();
        pLevel.m_scriptGamePlayManager = pManager;
        pLevel.m_objSupporterContainer = Obj("SupporterContainer");
        pLevel.m_prefabSupporter = s_prefabSupporter;
        EffectManager pEffects = Obj("EffectManager").AddComponent<EffectManager>();
        pEffects.m_listPrefabEffects = s_listEffects;
        pEffects.m_pPrefabScoreEffect = s_prefabScore;
        Obj("SkillManager").AddComponent<SkillManager>();

        GameObject objPlayer = SpriteObj("Frog", null, 0f, 0f, "isPlayer");
        PlayerControl pPlayer = objPlayer.AddComponent<PlayerControl>();
        pPlayer.m_aniPlayerAnimator = objPlayer.AddComponent<Animator>();
        pPlayer.m_prefabThunder = s_prefabThunder;
        pPlayer.m_prefabArrow = s_prefabArrow;
        // A hidden aiming arrow three units above the frog.
        pPlayer.m_objArrowNav = Hidden(SpriteObj("ArrowNav", objPlayer.transform, 0f, 3f));
        pPlayer.m_vGoalPosition = Obj("GoalPosition").transform;

        pManager.m_listCurrentBallColors = new List<BallColor>();
        pManager.m_prefabZumaBall = s_prefabZumaBall;
        pManager.m_objZumaBallsContainer = Obj("ZumaBalls");
        pManager.m_objPrefabFlame = s_prefabFlame;
        pManager.m_ObjImgFreeze = SpriteObj("ImgFreeze", null);
        pManager.m_prefEffectNewLevel = s_prefabNewLevel;
        pManager.m_objDangerLight = s_prefabDangerLight;

        Image pCover;
        // Each MenuObj call overwrites pCover; only the menus given m_pImgCover keep theirs.
        GameObject objInGame = MenuObj("MenuInGame", pCanvas, out pCover);
        MenuInGame pInGame = objInGame.AddComponent<MenuInGame>();
        pInGame.m_pBtnPause = Btn("ButtonPause", objInGame.transform);
        pInGame.m_pTextPlayerScore = Txt("TextScore", objInGame.transform);
        pInGame.m_pTextLevel = Txt("TextLevel", objInGame.transform);
        pManager.m_sliderShowBallCount = Obj("SliderBallCount", objInGame.transform).AddComponent<Slider>();
        pManager.m_objMenuInGame = objInGame;

        GameObject objInGameClassic = MenuObj("MenuInGameClassic", pCanvas, out pCover);
        MenuInGameClassic pInGameClassic = objInGameClassic.AddComponent<MenuInGameClassic>();
        pInGameClassic.m_pBtnPause = Btn("ButtonPauseClassic", objInGameClassic.transform);
        pInGameClassic.m_pTextPlayerBestScore = Txt("TextBestScoreClassic", objInGameClassic.transform);
        pInGameClassic.m_pTextPlayerScore = Txt("TextScoreClassic", objInGameClassic.transform);
        pInGameClassic.m_pTextLevel = Txt("TextLevelClassic", objInGameClassic.transform);
        pManager.m_sliderShowBallCount_Classic = Obj("SliderBallCountClassic", objInGameClassic.transform).AddComponent<Slider>();
        pManager.m_objMenuInGameClassic = objInGameClassic;

        GameObject objPause = MenuObj("MenuPause", pCanvas, out pCover);
        MenuPause pPause = objPause.AddComponent<MenuPause>();
        pPause.m_pBtnResume = Btn("ButtonResume", objPause.transform);
        pPause.m_pBtnReplay = Btn("ButtonReplay", objPause.transform);
        pPause.m_pBtnHome = Btn("ButtonHome", objPause.transform);
        pPause.m_pImgCover = pCover;
        pManager.m_objMenuPause = objPause;

        GameObject objLose = MenuObj("MenuLose", pCanvas, out pCover);
        MenuLose pLose = objLose.AddComponent<MenuLose>();
        pLose.m_pBtnReplay = Btn("ButtonReplayLose", objLose.transform);
        pLose.m_pBtnHome = Btn("ButtonHomeLose", objLose.transform);
        pLose.m_pImgCover = pCover;
        pManager.m_objMenuLose = objLose;

        GameObject objWin = MenuObj("MenuWin", pCanvas, out pCover);
        MenuWin pWin = objWin.AddComponent<MenuWin>();
        pWin.m_pBtnContinue = Btn("ButtonContinue", objWin.transform);
        pWin.m_pBtnReplay = Btn("ButtonReplayWin", objWin.transform);
        pWin.m_pBtnHome = Btn("ButtonHomeWin", objWin.transform);
        pWin.m_pTxtBestScore = Txt("TextBestScoreWin", objWin.transform);
        pWin.m_pTxtPlayerScore = Txt("TextScoreWin", objWin.transform);
        pWin.m_pImgCover = pCover;
        // Three win stars, each with its own Animator.
        pManager.m_arrayStarWinner = Enumerable.Range(1, 3).Select(i =>
        {
            Image pStar = Img("StarWinner" + i, objWin.transform);
            pStar.gameObject.AddComponent<Animator>();
            return pStar.gameObject;
        }).ToArray();
        pManager.m_objMenuWin = objWin;

        GameObject objRevive = MenuObj("MenuRevive", pCanvas, out pCover);
        MenuRevive pRevive = objRevive.AddComponent<MenuRevive>();
        pRevive.m_pBtnWatch = Btn("ButtonWatch", objRevive.transform);
        pRevive.m_pBtnNo = Btn("ButtonNo", objRevive.transform);
        pRevive.m_pImgCover = pCover;
        pManager.m_objMenuRevive = objRevive;

        GameObject objClassicWin = MenuObj("MenuClassicWin", pCanvas, out pCover);
        MenuClassicWin pClassicWin = objClassicWin.AddComponent<MenuClassicWin>();
        pClassicWin.m_pBtnReplay = Btn("ButtonReplayClassic", objClassicWin.transform);
        pClassicWin.m_pBtnHome = Btn("ButtonHomeClassic", objClassicWin.transform);
        pClassicWin.m_pTxtBestScore = Txt("TextBestScoreClassicWin", objClassicWin.transform);
        pClassicWin.m_pTxtPlayerScore = Txt("TextScoreClassicWin", objClassicWin.transform);
        pClassicWin.m_pImgCover = pCover;
        pManager.m_objMenuClassicWin = objClassicWin;

        GameObject objNewWorld = Hidden(Obj("MenuUnlockNewWorld", pCanvas));
        // Goes back to the menu scene through GamePlayManager.
        Btn("ButtonNewWorld", objNewWorld.transform, () => pManager.OnOpenScene(TheButtonsManager.s_strMENU));
        pManager.m_objMenuUnlockNewWorld = objNewWorld;
    }

    // ---------- Waypoints ----------
    static void BuildWaypoints()
    {
        Camera();
        Gameplay pGameplay = Obj("Code").AddComponent<Gameplay>();
        pGameplay.g_ListPath = new List<Transform>();
        pGameplay.g_ListBall = new List<GameObject>();
        pGameplay.m_objBall = s_prefabWaypointBall;
        // The level has ten balls.
        pGameplay.m_iTotalBallOfLevel = 10;
        float[] arrPath = s_arrPaths[0];
        // One object per short-path corner, named Poin (0) to Poin (6).
        for (int i = 0; i < arrPath.Length / 2; i++) Obj("Poin (" + i + ")", null, arrPath[2 * i], arrPath[2 * i + 1]);
        // The born point is 0.3 left of the first corner (-6.3, 3.6). The dead point is 0.5 past
        // the last corner (-3.5, -3.6) and shows a sprite.
        pGameplay.m_TranBorn = Obj("BornPoint", null, -6.6f, 3.6f).transform;
        pGameplay.m_TranDead = SpriteObj("DeadPoint", null, -4f, -3.6f).transform;
    }
}
