/*
 * Tests drive whole rounds through the game host as a player would: they click named buttons, tap
 * world positions converted to pixels and advance game time, then check the screen dump, the log,
 * saved files and live game state. The helpers at the top read the frog's ready balls and pick a
 * target with a clear line of fire. ClearLevel builds on them to play a level out, which the win
 * tests rely on. LoseRound instead waits for the chain to reach the hole. Each test carries on
 * within one host run, and Restart reuses the same data folder, so saved stars and scores carry
 * over.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// How a round ends (hole, revive, win), the menus that follow, pause, the Waypoints scene and the
/// short-lived effects.
/// </summary>
public class EndStateTests : GameTest
{
    /// <summary>
    /// Read through the singleton on every use, so after a scene load or Restart it refers to the
    /// current manager.
    /// </summary>
    static GamePlayManager M { get { return GamePlayManager.Instance; } }
    static bool Shown(string sName) { return Find(sName) != null; }
    /// <summary>
    /// Distance along the path of the list's first ball; tests compare it over time to tell a
    /// halted chain from a moving one.
    /// </summary>
    static float Front() { return M.m_listBalls[0].m_fDistance; }
    /// <summary>
    /// Converts the world position to a screen pixel and taps there, which the base class sends as
    /// a drag of zero length.
    /// </summary>
    static void TapAt(Vector3 v) { Vector3 p = Pixel(v); Tap(p.x, p.y); }

    /// <summary>Waits for a menu to show, then half a second as a player would before tapping it.</summary>
    static void Await(string sMenu, float fMax = 30f)
    {
        // fMax counts game seconds, because WaitUntil steps frames by deltaTime, and the failure
        // message names the missing menu.
        Assert.True(WaitUntil(() => Shown(sMenu), fMax), sMenu + " not shown");
        Wait(0.5f);
    }

    /// <summary>Colour of the frog's ball in the mouth (offset 0.6) or behind it (-0.3).</summary>
    static BallColor Ready(float fOffset)
    {
        // Scans the frog's children for a ZumaBall whose local y lies within 0.01 of the offset;
        // White is returned when none matches, so a White result can't tell a white ball from no
        // ball.
        Transform t = PlayerControl.Instance.transform;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).GetComponent<ZumaBall>() != null && Mathf.Abs(t.GetChild(i).localPosition.y - fOffset) < 0.01f)
                return t.GetChild(i).GetComponent<ZumaBall>().m_eColor;
        return BallColor.White;
    }

    /// <summary>A ball of that colour in open line of fire, with a touching same-coloured neighbour if bPair.</summary>
    static ZumaBall Target(BallColor eColor, bool bPair)
    {
        // Keeps balls of the colour that are more than 2 units along the path and, with bPair,
        // have a same-coloured list neighbour; the first one that no other ball blocks wins, or
        // null.
        var l = M.m_listBalls;
        Vector2 o = PlayerControl.Instance.transform.position;
        // Out-of-range indices count as different, so the first and last balls are checked on one
        // side only.
        System.Func<int, bool> Same = j => j >= 0 && j < l.Count && l[j].m_eColor == eColor;
        return l.Where((b, i) => b.m_eColor == eColor && b.m_fDistance > 2f && (!bPair || Same(i - 1) || Same(i + 1))
            && l.All(c =>
            {
                // Projects each other ball c onto the frog-to-target line: k is its fraction of
                // the way there and the rest is its sideways gap. For a target at (10,0) and c at
                // (5,0.5), k is 0.5 and the gap 0.5, so c blocks. At (9,0), k is 0.9 and c is
                // ignored as part of the target's own group. Balls behind the frog (k < 0) never
                // block.
                Vector2 d = (Vector2)b.transform.position - o, v = (Vector2)c.transform.position - o;
                float k = Vector2.Dot(v, d) / d.sqrMagnitude;
                return c == b || k < 0f || k > 0.85f || (v - d * k).magnitude > 0.75f;
            })).FirstOrDefault();
    }

    /// <summary>Plays the round out as a player: shoots at same-coloured pairs, swaps on the base, else makes pairs.</summary>
    static void ClearLevel()
    {
        // Capped at 150 seconds of game time; the loop also ends as soon as the state leaves
        // Playing, and the assert below fails on both a timeout and a loss.
        float fEnd = Time.time + 150f;
        while (M.m_eGameState == GameState.Playing && Time.time < fEnd)
        {
            // With no balls in the list there is nothing to aim at, so time moves on until the
            // next chain appears or the state changes.
            if (M.m_listBalls.Count == 0) { Wait(0.2f); continue; }
            BallColor eColor = Ready(0.6f);
            ZumaBall pTarget = Target(eColor, true);
            Transform t = PlayerControl.Instance.transform;
            // When the mouth ball has no pair but the ball behind it has one, this taps half a
            // unit to the side of the frog, perpendicular to its facing. That is the base swap.
            // The loop then re-reads both balls without the usual wait.
            if (pTarget == null && Target(Ready(-0.3f), true) != null)
            {
                TapAt(t.position + new Vector3(t.up.y, -t.up.x, 0f).normalized * 0.5f);
                continue;
            }
            // With no pair in reach, any ball of the colour is used to build one; if none is
            // clear, the shot goes to the fixed point (-6,0).
            pTarget = pTarget ?? Target(eColor, false);
            TapAt(pTarget != null ? pTarget.transform.position : new Vector3(-6f, 0f, 0f));
            // Gives the shot time to land and any match to resolve before the next aim.
            Wait(1.2f);
        }
        Assert.Equal(GameState.PrepareWin, M.m_eGameState);
    }

    /// <summary>Clears the level; Continue on the win menu then leads to level 2.</summary>
    static void WinAndContinueToLevel2()
    {
        ClearLevel();
        Await("MenuWin");
        Click("ButtonContinue");
        Wait(1.5f);
        // Continue must close the win menu, and the HUD must show the next level number.
        Assert.False(Shown("MenuWin"));
        Assert.Contains("Text TextLevel: 2", Screen());
    }

    /// <summary>Lets the chain reach the hole and turns the revive down.</summary>
    static void LoseRound(string sMenu)
    {
        // The chain may need up to 300 seconds to reach the hole; ButtonNo declines the revive
        // before the result menu is awaited.
        Await("MenuRevive", 300);
        Click("ButtonNo");
        Await(sMenu, 60);
    }

    [Fact]
    public void HoleOffersReviveWatchRollsBackNoLoses()
    {
        PlayArcade(1, 1);
        Await("MenuRevive", 200);
        // While the revive is offered the chain must stand still, so its front is read twice one
        // second apart.
        float fStopped = Front();
        Wait(1f);
        Assert.Equal(fStopped, Front());
        Click("ButtonWatch");
        Assert.True(Logged("Advertisement: Video shown - rewardedVideo"));
        Assert.False(Shown("MenuRevive"));
        // The rollback runs as a game effect; the front is only read once that effect is back to
        // None.
        Assert.True(WaitUntil(() => M.m_eGameEffect == GameEffect.None, 60));
        // After the rollback the front is back in the first half of the path.
        Assert.True(Front() < M.m_fSplineLength / 2);
        // The second arrival offers nothing: the chain sinks and the lose menu shows.
        Assert.True(WaitUntil(() => Shown("MenuRevive") || Shown("MenuLose"), 300));
        // The wait above also stops on a second revive offer, so that case fails here instead of
        // timing out.
        Assert.True(Shown("MenuLose"));
        Assert.Empty(M.m_listBalls);
        Assert.True(Logged("Analytics: eventFailLevel Arcade: Level 1"));

        Restart();
        PlayClassic();
        // Classic mode also offers a revive first, and after declining it ends on the classic
        // result menu with the score of a round in which nothing was shot.
        LoseRound("MenuClassicWin");
        Assert.False(Shown("MenuRevive"));
        Assert.Contains("Text TextScoreClassicWin: 0", Screen());
        Assert.True(Logged("Analytics: eventFailLevel Classic: Level 1"));
    }

    [Fact]
    public void ClearingTheLevelWins()
    {
        // Classic: the best score is saved and the next level loads with its counter up.
        PlayClassic();
        ClearLevel();
        // A classic win moves straight on to the next level, and the completion event carries the
        // new level number.
        Assert.True(WaitUntil(() => Player.Instance.m_nCurrentLevel == 2, 30));
        int nScore = Player.Instance.m_nScore;
        Assert.Equal(nScore, PlayerPrefs.GetInt("m_nBestScore"));
        Assert.True(Logged("Analytics: eventCompleteLevel Classic: Level 2, Score " + nScore));
        Wait(1.5f);
        string sScreen = Screen();
        Assert.Contains("Text TextLevelClassic: 2", sScreen);
        Assert.Contains("Text TextBestScoreClassic: " + nScore, sScreen);
        // The round score starts again at 0 while the saved best stays.
        Assert.Contains("Text TextScoreClassic: 0", sScreen);
        Assert.True(WaitUntil(() => M.m_listBalls.Count > 0, 5));

        Restart();
        PlayArcade(1, 1);
        ClearLevel();
        // Each bonus flame on the free path adds the 100 its popup shows, then the flame's own 100.
        System.Func<int> Flames = () => Engine.LiveObjects.Count(g => g.name == "Flame(Clone)");
        // Flames still alive now are subtracted at 200 each. For example, a score of 3000 with 2
        // flames gives 2600, and 5 flames at the win menu then require a score of 3600.
        int nBefore = Player.Instance.m_nScore - 200 * Flames();
        Await("MenuWin");
        Assert.True(Flames() > 0);
        Assert.Equal(nBefore + 200 * Flames(), Player.Instance.m_nScore);
        Wait(2f);
        sScreen = Screen();
        Assert.Contains("Text TextScoreWin: " + Player.Instance.m_nScore, sScreen);
        int nStar = Player.Instance.m_nStar;
        Assert.InRange(nStar, 1, 3);
        for (int i = 1; i <= 3; i++)
            Assert.Equal(i <= nStar ? "aniStar_In" : null, Find("StarWinner" + i).GetComponent<Animator>().m_sState);
        Assert.Equal(nStar.ToString(), Menu.m_TheWorld[0].s_ListUserData_Star[0]);
        // In the saved world file, the root's second List holds the stars, one Item per level,
        // with level 1 first.
        XElement pStars = XDocument.Load(Path.Combine(m_sDataPath, "UserData_World_1.xml")).Root.Elements("List").ElementAt(1);
        Assert.Equal(nStar.ToString(), pStars.Elements("Item").First().Value);
        Assert.True(Logged("Analytics: eventCompleteLevel Arcade: Level 1, Star " + nStar));

        // After a restart, level selection reads the saved stars: level 1 starred, level 2 open.
        Restart();
        Click("ButtonPlayArcade");
        Click("ButtonWorld1");
        Wait(2.5f);
        sScreen = Screen();
        Assert.Matches("Sprite Tile1 .* Tile_" + nStar + "Star\n", sScreen);
        Assert.Matches("Sprite Tile2 .* Tile_Open\n", sScreen);
        Assert.Matches("Sprite Tile3 .* Tile_Locked\n", sScreen);
        // 135 is 45 levels times 3 stars.
        Assert.Contains("Text TextTotalStar: " + nStar + "/135", sScreen);
    }

    [Fact]
    public void PauseResumeReplayHomeWithPromoIcons()
    {
        PlayArcade(1, 1);
        // The promo icons need the cross-promotion data, which WaitUntil also gives wall time to
        // load.
        Assert.True(WaitUntil(() => DHCrossPromotion.Instance.m_bIsDataReady));
        Wait(3f);
        Click("ButtonPause");
        Assert.True(Shown("MenuPause") && Shown("PromoIcons"));
        float fFront = Front();
        Wait(2f);
        // A paused chain keeps the same front over two seconds.
        Assert.Equal(fFront, Front());
        Assert.True(WaitUntil(() => Find("PromoIcon1").GetComponent<UnityEngine.UI.Image>().sprite != null));
        Click("PromoIcon1");
        Assert.True(Logged("OpenURL: https://store.example/apps/"));

        Click("ButtonResume");
        Assert.False(Shown("MenuPause") || Shown("PromoIcons"));
        Wait(1f);
        Assert.True(Front() > fFront);

        Click("ButtonPause");
        Click("ButtonReplay");
        Assert.False(Shown("MenuPause") || Shown("PromoIcons"));
        Assert.Equal(GameState.Playing, M.m_eGameState);
        // Replay restarts the level, so the chain begins spawning again from at most one ball.
        Assert.True(M.m_listBalls.Count <= 1);
        Assert.True(Logged("Analytics: eventReplayLevel Arcade: World 1, Level 1"));

        Click("ButtonPause");
        Click("ButtonHome");
        Wait(1f);
        Assert.Equal("Menu", Engine.SceneName);
        Assert.False(Shown("PromoIcons"));
    }

    [Fact]
    public void WinLoseAndClassicMenusLeadOn()
    {
        // Lose menu: replay restarts the level, home returns to the menu.
        PlayArcade(1, 1);
        LoseRound("MenuLose");
        Click("ButtonReplayLose");
        Assert.False(Shown("MenuLose"));
        Assert.Equal(GameState.Playing, M.m_eGameState);
        Assert.True(Logged("Analytics: eventReplayLevel Arcade: World 1, Level 1"));
        LoseRound("MenuLose");
        Click("ButtonHomeLose");
        Wait(1f);
        Assert.Equal("Menu", Engine.SceneName);

        // Win menu: replay with the score back at 0, continue to level 2, home.
        PlayArcade(1, 1);
        ClearLevel();
        Await("MenuWin");
        Click("ButtonReplayWin");
        Assert.False(Shown("MenuWin"));
        Assert.Contains("Text TextScore: 0", Screen());
        WinAndContinueToLevel2();
        ClearLevel();
        Await("MenuWin");
        Click("ButtonHomeWin");
        Wait(1f);
        Assert.Equal("Menu", Engine.SceneName);

        // Classic result menu: replay the same level, then home.
        PlayClassic();
        // World and level fold into one number at 45 levels per world, so Replay must land on the
        // very same level.
        int nWorld = LevelManager.Instance.m_iIndexOfWorld, nLevel = LevelManager.Instance.m_iIndexOfLevel;
        LoseRound("MenuClassicWin");
        Click("ButtonReplayClassic");
        Assert.False(Shown("MenuClassicWin"));
        Assert.True(Shown("MenuInGameClassic"));
        Assert.Equal(nWorld * 45 + nLevel, LevelManager.Instance.m_iIndexOfWorld * 45 + LevelManager.Instance.m_iIndexOfLevel);
        Assert.True(Logged("Analytics: eventReplayLevel Classic: Level 1"));
        LoseRound("MenuClassicWin");
        Click("ButtonHomeClassic");
        Wait(1f);
        Assert.Equal("Menu", Engine.SceneName);

        // World 4, the last, has no next world to unlock: Continue goes on to level 2.
        for (int i = 1; i <= 3; i++)
            new XDocument(new XElement("Data", new[] { 0, 3 }.Select(n => new XElement("List", Enumerable.Range(0, 45).Select(_ => new XElement("Item", n))))))
                .Save(Path.Combine(m_sDataPath, "UserData_World_" + i + ".xml"));
        Restart();
        PlayArcade(4, 1);
        WinAndContinueToLevel2();
    }

    [Fact]
    public void WaypointBallsFollowTheWaypointsToTheDeadPoint()
    {
        GameHost.Execute("scene Waypoints");
        Gameplay pCode = Find("Code").GetComponent<Gameplay>();
        // Seven waypoints named Poin (0) to Poin (6) are collected, with the dead point last.
        Vector3[] arrPoints = Enumerable.Range(0, 7).Select(i => Find("Poin (" + i + ")").transform.position)
            .Append(Find("DeadPoint").transform.position).ToArray();
        Assert.True(WaitUntil(() => pCode.g_ListBall.Count > 0, 5));
        Assert.Contains("Sprite Ball(Clone)", Screen());
        GameObject objBall = pCode.g_ListBall[0];
        int nReached = 0;
        System.Collections.Generic.HashSet<int> setSprites = new System.Collections.Generic.HashSet<int>();
        Assert.True(WaitUntil(() =>
        {
            // Each frame records the sprite index of every live ball; destroyed balls test false
            // and are skipped.
            foreach (GameObject g in pCode.g_ListBall) if (g) setSprites.Add(g.GetComponent<Ball>().m_iIndex);
            if (!objBall) return true;
            // A point counts only when the first ball sits exactly on it in a checked frame, and
            // only in order; the wait ends once that ball is destroyed.
            if (objBall.transform.position == arrPoints[nReached]) nReached++;
            return false;
        }, 40));
        // Seven means every waypoint was hit in order; the dead point itself is not counted.
        Assert.Equal(7, nReached);
        // The last of the six sprites is drawn too.
        Assert.Contains(5, setSprites);
        Assert.Equal(15f, pCode.g_flSpeedBallForward);
        Assert.True(WaitUntil(() => pCode.g_ListBall.All(g => !g), 40));
        // Destroyed balls stay in the list, so its count of 10 is the number spawned.
        Assert.Equal(10, pCode.g_ListBall.Count);
        Assert.DoesNotContain("Sprite Ball(Clone)", Screen());
    }

    [Fact]
    public void NewLevelAndScorePopupsShowThenExpire()
    {
        PlayArcade(1, 1);
        Assert.True(WaitUntil(() => Shown("EffectNewLevel(Clone)"), 5));
        Assert.Contains("Text TextNewLevel: 01", Screen());
        // The new-level banner must be gone a little over two seconds after it showed.
        Wait(2.05f);
        Assert.False(Shown("EffectNewLevel(Clone)"));

        ZumaBall pTarget = null;
        // The assignment inside the lambda keeps the target that was found for the shot below.
        Assert.True(WaitUntil(() => (pTarget = Target(Ready(0.6f), true)) != null, 60));
        int nScore = Player.Instance.m_nScore;
        TapAt(pTarget.transform.position);
        Assert.True(WaitUntil(() => Shown("ScoreEffect(Clone)"), 3));
        Assert.True(Shown("EffectExplode(Clone)"));
        // The popup text is the exact score gained by this shot.
        Assert.Equal((Player.Instance.m_nScore - nScore).ToString(), Find("ScoreEffect(Clone)").GetComponentInChildren<TMPro.TextMeshPro>().text);
        Wait(0.55f);
        Assert.False(Shown("EffectExplode(Clone)"));
        // The explosion expires after about 0.55 s and the score popup within the following half
        // second.
        Wait(0.5f);
        Assert.False(Shown("ScoreEffect(Clone)"));
    }
}
