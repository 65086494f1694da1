/*
 * Covers the main menu: the opening door and music, the world list and its star locks, and music
 * and sound toggles that persist across reloads. It also covers the popups and their analytics
 * events, the refused purchase of a locked world, and the start of Classic mode. Further tests
 * check the more-games list fed from the promo server with its cache fallback, the share, like and
 * rate links, the persisted best score, and the interstitial ad counters. Count tallies matching
 * log lines, where the base class's Logged only tells whether any line matches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Takes the same lock the base class's log handler uses when it adds lines.
    /// </summary>
    int Count(string sPart) { lock (m_listLog) return m_listLog.Count(l => l.Contains(sPart)); }

    static AudioSource Audio(TheMusicAndSoundManager pManager) { return pManager.GetComponent<AudioSource>(); }

    [Fact]
    public void MenuStartsWithDoorMusicAndWorldLocks()
    {
        Animator pDoor = Find("Door(Clone)").GetComponent<Animator>();
        Assert.NotEqual("Ani_Door_Open", pDoor.m_sState);
        // The door opens after about a second, with its sound as the last one-shot.
        Wait(1.1f);
        Assert.Equal("Ani_Door_Open", pDoor.m_sState);
        Assert.Equal("DoorOpen", Audio(TheMusicAndSoundManager.s_TheSoundManager).m_pLastOneShot.name);
        AudioSource pMusic = Audio(TheMusicAndSoundManager.s_TheMusicManager);
        Assert.True(pMusic.isPlaying && pMusic.loop && !pMusic.mute);
        Assert.Equal("Soundtrack", pMusic.clip.name);

        Click("ButtonPlayArcade");
        string sScreen = Screen();
        Assert.Contains("Text TextStarWorld1: 0/135", sScreen);
        // Worlds 2 to 4 each ask for stars from the world before, and each shows a lock object;
        // world 1 shows its star total and no lock.
        Assert.Contains("Text TextStarWorld2: Request World 1 80 Star to unlock!", sScreen);
        Assert.Contains("Text TextStarWorld3: Request World 2 100 Star to unlock!", sScreen);
        Assert.Contains("Text TextStarWorld4: Request World 3 120 Star to unlock!", sScreen);
        Assert.Null(Find("LockWorld1"));
        Assert.All(new[] { 2, 3, 4 }, w => Assert.NotNull(Find("LockWorld" + w)));
    }

    [Fact]
    public void MusicAndSoundButtonsFlipAndHold()
    {
        Click("ButtonSetting");
        Click("ButtonMusic");
        Click("ButtonSound");
        // The checks run twice: once right after both toggles, and once after the menu has
        // reloaded in the same run and after a Restart. Both muted states must survive both
        // reloads.
        for (int nLoad = 0; nLoad < 2; nLoad++)
        {
            Assert.True(Audio(TheMusicAndSoundManager.s_TheMusicManager).mute);
            Assert.True(Audio(TheMusicAndSoundManager.s_TheSoundManager).mute);
            Assert.Equal(Color.gray, Find("ButtonMusic").GetComponent<Image>().color);
            Assert.Equal(Color.gray, Find("ButtonSound").GetComponent<Image>().color);
            Assert.Contains("Text TextMusicStatus: Music Off.", Screen());
            Assert.Contains("Text TextSoundStatus: Sound Off.", Screen());
            if (nLoad == 0)
            {
                // The menu loads again, in the same run and after a restart.
                Click("ButtonCloseSetting");
                Click("ButtonPlayArcade");
                Click("ButtonWorld1");
                Wait(2.5f);
                Click("ButtonBack");
                Wait(0.5f);
                Assert.Equal("Menu", Engine.SceneName);
                Restart();
                Click("ButtonSetting");
            }
        }
        // Turning music back on must leave sound off.
        Click("ButtonMusic");
        Assert.False(Audio(TheMusicAndSoundManager.s_TheMusicManager).mute);
        Assert.Equal(Color.white, Find("ButtonMusic").GetComponent<Image>().color);
        Assert.Contains("Text TextMusicStatus: Music On.", Screen());
        Assert.Contains("Text TextSoundStatus: Sound Off.", Screen());
    }

    [Fact]
    public void PopupsOpenAndCloseWithAnalytics()
    {
        foreach (string sPopup in new[] { "Setting", "About", "WorldSelection" })
        {
            Click(sPopup == "WorldSelection" ? "ButtonPlayArcade" : "Button" + sPopup);
            Assert.NotNull(Find("Screen" + sPopup));
            Click("ButtonClose" + sPopup);
            Assert.Null(Find("Screen" + sPopup));
        }
        Assert.Equal(1, Count("Analytics: eventOpenSetting"));
        Assert.Equal(1, Count("Analytics: eventSelectMode Arcade"));
        // Only Settings and the arcade world selection send analytics events, so the total is 2
        // and About sends none.
        Assert.Equal(2, Count("Analytics: "));
    }

    [Fact]
    public void WorldOneOpensArcadeLockedWorldRefusesPurchase()
    {
        Click("ButtonPlayArcade");
        Click("ButtonWorld2");
        Assert.NotNull(Find("ScreenPurchase"));
        // An unpaid purchase closes the purchase screen but keeps the lock, and tapping the world
        // again reopens the screen.
        Click("ButtonBuy");
        Assert.True(Logged("Purchase refused, not paid - unlockworld_2"));
        Assert.Null(Find("ScreenPurchase"));
        Assert.NotNull(Find("LockWorld2"));
        Click("ButtonWorld2");
        Assert.NotNull(Find("ScreenPurchase"));
        Click("ButtonClosePurchase");

        Click("ButtonWorld1");
        Assert.True(Logged("MODE: ARCADE"));
        Wait(2.5f);
        Assert.Equal("LevelSelection", Engine.SceneName);
        Assert.Contains("Text TextWorldName: MOUTAIN LAND", Screen());
        // Arcade is game mode 1.
        Assert.Equal(1, TheGameModes.s_iGameMode);
    }

    [Fact]
    public void PlayClassicOpensClassicLevelWithItsHud()
    {
        PlayClassic();
        Assert.True(Logged("Analytics: eventSelectMode Classic"));
        Assert.Equal(GameMode.Classic, Player.Instance.m_eCurrentMode);
        // Classic uses its own HUD, so the Arcade in-game menu is absent.
        Assert.Null(Find("MenuInGame"));
        string sScreen = Screen();
        Assert.Contains("Text TextLevelClassic: 1", sScreen);
        Assert.Contains("Text TextScoreClassic: 0", sScreen);
        Assert.Contains("Text TextBestScoreClassic: 0", sScreen);
    }

    [Fact]
    public void MoreGamesListsServerAppsOpensStoreAndCloses()
    {
        Assert.True(WaitUntil(() => DHCrossPromotion.Instance.m_bIsDataReady));
        Click("ButtonMoreGames");
        Assert.NotNull(Find("PromoListApps"));
        // Waits until exactly three app entries have loaded their info; the asserts below also
        // require one title to be left out of the list.
        Assert.True(WaitUntil(() => Engine.LiveObjects.Count(g => g.name == "AppContent(Clone)" && g.GetComponent<DHAppContent>().m_bIsLoadedInfo) == 3));
        string sScreen = Screen();
        foreach (string sTitle in new[] { "Bubble Orchard", "Tile Temple", "Rocket Garden" })
            Assert.Contains("Text AppTitle: " + sTitle, sScreen);
        Assert.DoesNotContain("Pocket Chess Club", sScreen);
        Assert.Contains("Text AppDescription: Pop fruit bubbles in a sunny orchard.", sScreen);
        Click("AppContent(Clone)");
        Assert.True(Logged("OpenURL: https://store.example/apps/bubble-orchard"));

        Click("ButtonCloseMoreGames");
        Assert.Null(Find("PromoListApps"));
        Click("ButtonMoreGames");
        Assert.NotNull(Find("PromoListApps"));
        Assert.Equal(3, Engine.LiveObjects.Count(g => g.name == "AppContent(Clone)"));
        // The Escape key closes the list as its close button does.
        GameHost.Execute("key Escape");
        Assert.Null(Find("PromoListApps"));

        // A failed request keeps the cached reply and falls back to the built-in list, which is empty.
        string sCachePath = System.IO.Path.Combine(m_sDataPath, "DHCPCached.json");
        // The cache content is kept so that it can be compared after the failed request.
        string sCache = System.IO.File.ReadAllText(sCachePath);
        string sUrl = GameHost.PromoUrl;
        // PromoUrl is held by the host, so the finally block puts it back even when the wait's
        // assert throws.
        GameHost.PromoUrl = sUrl + "missing/";
        try
        {
            Restart();
            Assert.True(WaitUntil(() => DHCrossPromotion.Instance.m_bIsDataReady));
        }
        finally { GameHost.PromoUrl = sUrl; }
        Assert.True(DHCrossPromotion.Instance.m_bIsEmptyData);
        Assert.Equal(sCache, System.IO.File.ReadAllText(sCachePath));
    }

    [Fact]
    public void ShareLikeAndRatePassTextAndLink()
    {
        Click("ButtonShare");
        Assert.True(Logged("Share (Facebook): Play with me! https://store.example/apps/marble-game"));
        Click("ButtonLike");
        // Like and Rate open the same link, so the count grows from 1 to 2.
        Assert.Equal(1, Count("OpenURL: https://store.example/apps/marble-game"));
        Click("ButtonRate");
        Assert.Equal(2, Count("OpenURL: https://store.example/apps/marble-game"));
    }

    [Fact]
    public void BestScorePersistsAcrossRestart()
    {
        PlayClassic();
        Wait(4f);
        // Shoots the ready ball at the chain, at a pair of its colour when there is one.
        for (int n = 0; n < 20 && Player.Instance.m_nScore == 0; n++)
        {
            Transform pFrog = PlayerControl.Instance.transform;
            // The ready ball is the frog child at the current ball offset.
            BallColor eColor = Enumerable.Range(0, pFrog.childCount).Select(i => pFrog.GetChild(i).GetComponent<ZumaBall>())
                .First(b => b != null && b.transform.localPosition == PlayerControl.Instance.m_vCurrentBallOffset).m_eColor;
            var listBalls = GamePlayManager.Instance.m_listBalls;
            // Prefers a ball followed by one of the same colour, then any ball of the colour, then
            // the first ball; up to 20 shots stop once the score leaves 0.
            ZumaBall pTarget = listBalls.Where((b, i) => b.m_eColor == eColor && i + 1 < listBalls.Count && listBalls[i + 1].m_eColor == eColor)
                .FirstOrDefault() ?? listBalls.FirstOrDefault(b => b.m_eColor == eColor) ?? listBalls[0];
            Vector3 vPixel = Pixel(pTarget.transform.position);
            Tap(vPixel.x, vPixel.y);
            Wait(1f);
        }
        int nScore = Player.Instance.m_nScore;
        Assert.True(nScore > 0);
        Assert.Contains("Text TextBestScoreClassic: " + nScore, Screen());
        Click("ButtonPauseClassic");
        Click("ButtonHome");
        Wait(0.5f);
        Assert.Equal("Menu", Engine.SceneName);

        Restart();
        // The player has the stored best score from the menu on, whichever Start runs first.
        Assert.Equal(nScore, Player.Instance.m_nBestScore);
        PlayClassic();
        Assert.Contains("Text TextScoreClassic: 0", Screen());
        Assert.Contains("Text TextBestScoreClassic: " + nScore, Screen());
    }

    [Fact]
    public void InterstitialOnEveryFourthMapVisitAndBannerShows()
    {
        // Integer division gives the expected count: visits 1 to 3 expect none, visits 4 to 7 one,
        // and visit 8 two.
        for (int nVisit = 1; nVisit <= 8; nVisit++)
        {
            Click("ButtonPlayArcade");
            Click("ButtonWorld1");
            Wait(2.5f);
            Assert.True(Logged("GoogleMobileAd: Banner shown"));
            Assert.Equal(nVisit / 4, Count("Show Ads: True"));
            Click("ButtonBack");
            Wait(1f);
            Assert.Equal(nVisit / 4, Count("GoogleMobileAd: Interstitial shown"));
        }
    }

    [Fact]
    public void AdmobCountersShowOnTheirOwnNthCall()
    {
        AdmobManager pAds = AdmobManager.Instance;
        // Each menu kind keeps its own counter. With Gameplay set to 3, its calls show an ad on
        // the 3rd and 6th only. Win shows on each call here, and Lose, set to 0, never does. That
        // yields "0010110001" and 4 ads.
        pAds.m_nMaxCountMenuGameplay = 3;
        pAds.m_nMaxCountMenuLose = 0;
        string sShown = "";
        foreach (ShowAdsMenu eMenu in new[] { ShowAdsMenu.Gameplay, ShowAdsMenu.Gameplay, ShowAdsMenu.Win, ShowAdsMenu.Lose,
            ShowAdsMenu.Gameplay, ShowAdsMenu.Win, ShowAdsMenu.Gameplay, ShowAdsMenu.Lose, ShowAdsMenu.Gameplay, ShowAdsMenu.Gameplay })
        {
            int nBefore = Count("Show Ads: True");
            pAds.ShowInterstitialAds(eMenu);
            Wait(1.1f);
            sShown += Count("Show Ads: True") - nBefore;
        }
        Assert.Equal("0010110001", sShown);
        Assert.Equal(4, Count("GoogleMobileAd: Interstitial shown"));

        int nLogs = Count("Show Ads:");
        // With interstitials turned off, the call logs no "Show Ads:" line at all and no further
        // ad is shown.
        pAds.m_bIsUseInterstitialAds = false;
        pAds.ShowInterstitialAds(ShowAdsMenu.Win);
        Wait(1.1f);
        Assert.Equal(nLogs, Count("Show Ads:"));
        Assert.Equal(4, Count("GoogleMobileAd: Interstitial shown"));
    }
}
