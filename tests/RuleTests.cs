using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Grouped rules: eating and ball groups, level data and stars, score bonuses, promoted apps.
/// </summary>
public class RuleTests : GameTest
{
    const string Letters = "BGORVW";

    /// <summary>Pauses a running level and paints its chain from the front ball, one letter of
    /// BGORVW per ball; the balls past the letters alternate V and W.</summary>
    static GamePlayManager Chain(string sColours)
    {
        PlayArcade(1, 1);
        Wait(4f);
        Click("ButtonPause");
        GamePlayManager g = GamePlayManager.Instance;
        Assert.True(g.m_listBalls.Count >= 14);
        for (int i = 0; i < g.m_listBalls.Count; i++)
            g.m_listBalls[i].SetColor(i < sColours.Length ? (BallColor)Letters.IndexOf(sColours[i]) : (BallColor)(4 + i % 2));
        return g;
    }

    static string Colours()
    {
        return string.Concat(GamePlayManager.Instance.m_listBalls.Select(b => Letters[(int)b.m_eColor]));
    }

    /// <summary>Groups in list order, e.g. "5-12 Rolling, 0-4 Stopped".</summary>
    static string Groups()
    {
        return string.Join(", ", GamePlayManager.Instance.m_listZumaBallGroups.Select(p => p.nStartIndex + "-" + p.nEndIndex + " " + p.eGroupStatus));
    }

    [Fact]
    public void CheckCanCollect_EatsThreesBombsAndSevenColourButNotAPair()
    {
        GamePlayManager g = Chain("RRRGGBOBOBOBOG");
        int n = g.m_listBalls.Count;

        g.CheckCanCollect(g.m_listBalls[1]);
        Assert.StartsWith("GGBOBOBOBOG", Colours());
        Assert.Equal("0-" + (n - 4) + " Rolling", Groups());
        Assert.Equal(300, Player.Instance.m_nScore);

        g.CheckCanCollect(g.m_listBalls[0]);
        Assert.StartsWith("GGBOB", Colours());
        Assert.Equal(n - 3, g.m_listBalls.Count);

        // A bomb takes three balls on each side: 6 normal balls and the bomb itself.
        g.m_listBalls[5].SetSkill(BallType.Bomb);
        g.CheckCanCollect(g.m_listBalls[5]);
        Assert.StartsWith("GGOGVW", Colours());
        Assert.Equal(300 + 800, Player.Instance.m_nScore);

        // A seven-colour ball goes alone and gives its skill; no frame has passed, so it is a combo.
        g.m_listBalls[3].SetSkill(BallType.SevenColor);
        g.CheckCanCollect(g.m_listBalls[3]);
        Assert.StartsWith("GGOVW", Colours());
        Assert.Equal(n - 11, g.m_listBalls.Count);
        Assert.Equal(PlayerSkill.Skill7Color, PlayerControl.Instance.m_ePlayerSkill);
        Assert.Equal(1100 + 200 * 2, Player.Instance.m_nScore);
    }

    [Fact]
    public void Groups_SplitRollBackJoinShiftAndVanish()
    {
        GamePlayManager g = Chain("RRRBBGGGBOGO");
        int n = g.m_listBalls.Count;

        // Eating the middle splits the chain; the front piece stops, and as its last ball matches
        // the rear piece's first, it rolls back.
        g.CheckCanCollect(g.m_listBalls[6]);
        Assert.StartsWith("RRRBBBOGO", Colours());
        Assert.Equal("5-" + (n - 4) + " Rolling, 0-4 RollBack", Groups());

        // Joining eats the three at the seam, which splits the chain again.
        g.JoinGroup(0, 1);
        Assert.StartsWith("RRROGO", Colours());
        Assert.Equal("3-" + (n - 7) + " Rolling, 0-2 Stopped", Groups());

        // A shot into the front group moves the group behind it up by one.
        ZumaBall pHit = g.m_listBalls[1];
        ZumaBall pShot = Object.Instantiate(g.m_prefabZumaBall).GetComponent<ZumaBall>();
        pShot.SetColor(BallColor.Red);
        pShot.transform.position = pHit.transform.position + pHit.transform.right * 0.7f;
        g.AnalyzeNewBall(pShot, pHit);
        Assert.Same(pShot, g.m_listBalls[1]);
        Assert.Equal("4-" + (n - 6) + " Rolling, 0-3 Stopped", Groups());

        // Eating a whole group removes it and moves the group behind it down.
        g.CheckCanCollect(pShot);
        Assert.StartsWith("OGO", Colours());
        Assert.Equal("0-" + (n - 10) + " Rolling", Groups());
        Assert.Equal(n - 9, g.m_listBalls.Count);

        // Eating every ball left, a go-back ball among them, starts the rollback on an empty track.
        foreach (ZumaBall pBall in g.m_listBalls) pBall.SetColor(BallColor.Red);
        g.m_listBalls[1].SetSkill(BallType.GoBack);
        g.CheckCanCollect(g.m_listBalls[0]);
        Assert.Empty(g.m_listBalls);
        Assert.Equal(GameEffect.RollBack, g.m_eGameEffect);
    }

    [Fact]
    public void LevelData_StarBoundsArrangedRandomAndClassicPastItsData()
    {
        PlayClassic();
        LevelManager pLevel = LevelManager.Instance;
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3 }, new[] { 0, 5000, 5001, 7000, 7001, 8300, 8301 }.Select(s => pLevel.F_CalStarForThisLevel(s, 10000)));

        // Classic level 45 is the last with data; later levels add 30 balls each.
        int[] arrCounts = new[] { 45, 46, 47 }.Select(nLevel =>
        {
            Player.Instance.m_nCurrentLevel = nLevel;
            pLevel.LoadFromXML();
            return pLevel.m_nBallCount;
        }).ToArray();
        Assert.Equal(new[] { 60, 80, 110 }, arrCounts);
        Assert.Equal(LevelGenType.Random, pLevel.m_eLevelGenType);
        Assert.Equal(TheEffectConfig.M_FSPEED_OF_CLASSIC_MODE_DEFAULT, pLevel.m_fLevelSpeed);

        Restart();
        PlayArcade(1, 1);
        pLevel = LevelManager.Instance;
        Assert.Equal(LevelGenType.Random, pLevel.m_eLevelGenType);
        Assert.Equal(25, pLevel.m_nBallCount);

        // Level 2 is arranged: its line of colour ids sets the count.
        TheGameModes.global_iIndexOfLevel = 2;
        pLevel.LoadFromXML();
        Assert.Equal(LevelGenType.Arrange, pLevel.m_eLevelGenType);
        Assert.Equal(30, pLevel.m_nBallCount);
        Assert.Equal(new[] { 2, 2, 4, 4, 0, 0, 0, 3 }, pLevel.m_arrayLevelBalls.Take(8));
    }

    /// <summary>Shows one score effect and returns the points the player gained and the effect's texts.</summary>
    static string ShowScore(int nCombo, int nChain)
    {
        int nBefore = Player.Instance.m_nScore;
        EffectManager.Instance.ShowScoreEffect(Vector3.zero, 300, BallColor.Green, nCombo, nChain);
        Engine.Step();
        string sTexts = string.Join(" ", Screen().Split('\n').Where(l => l.StartsWith("Text TextScore:") || l.StartsWith("Text TextComboChain:")));
        Wait(1.1f);
        return (Player.Instance.m_nScore - nBefore) + " " + sTexts;
    }

    [Fact]
    public void ScoreEffect_ComboMultipliesChainAddsFromFive()
    {
        PlayClassic();
        Assert.Equal("300 Text TextScore: 300", ShowScore(0, 4));
        Assert.Equal("350 Text TextScore: 350 Text TextComboChain: CHAINx05", ShowScore(0, 5));
        Assert.Equal("900 Text TextScore: 900 Text TextComboChain: COMBOx02", ShowScore(2, 6));
        Assert.Equal("3300 Text TextScore: 3300 Text TextComboChain: COMBOx10", ShowScore(10, 0));
        Assert.Contains("Text TextScoreClassic: 4850", Screen());
    }

    [Fact]
    public void CrossPromotion_GetRandomAppPicksDistinctApps()
    {
        DHCrossPromotion pPromotion = DHCrossPromotion.Instance;
        // The download runs in wall time; a long game-time limit gives it more of that.
        Assert.True(WaitUntil(() => pPromotion.m_bIsDataReady, 60f));
        int n = pPromotion.m_listPromoteApps.Count;
        Assert.True(n >= 3);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(n, pPromotion.GetRandomApp(n).Select(a => a.nID).Distinct().Count());
            Assert.Equal(2, pPromotion.GetRandomApp(2).Distinct().Count());
        }
    }
}
