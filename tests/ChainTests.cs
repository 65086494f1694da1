/*
 * Plays world 1 arcade levels through the shared GameTest harness and checks the ball chain. Each
 * test starts a level, aims with Shoot or TapBase (both turn world positions into taps), lets time
 * pass with Wait or WaitUntil, and then asserts on GamePlayManager.Instance's balls and groups, on
 * the ready balls under PlayerControl.Instance's transform, and on the text and sprites listed by
 * Screen(). Every helper reads that live singleton state, so its values come from whichever level
 * is running. Restart is called before a second level is played in the same test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The chain in play: generation, shots and matches, the bases, skill balls and the supporter.</summary>
public class ChainTests : GameTest
{
    static GamePlayManager G { get { return GamePlayManager.Instance; } }
    static List<ZumaBall> Balls { get { return G.m_listBalls; } }
    /// <summary>
    /// The ball at index 0 is taken as the front, and its m_fDistance is a distance along the path,
    /// which the first test checks against the spline.
    /// </summary>
    static float Front() { return Balls[0].m_fDistance; }
    /// <summary>
    /// Builds one letter per ball, front first, from the first character of its colour's enum name;
    /// the level 2 check compares this with a fixed string.
    /// </summary>
    static string Colours() { return string.Concat(Balls.Select(b => b.m_eColor.ToString()[0])); }

    /// <summary>World 1 at this level, its earlier levels already won.</summary>
    static void Play(int nLevel)
    {
        // For nLevel 3 this writes entries 0 and 1; for nLevel 1 it writes nothing.
        for (int i = 0; i < nLevel - 1; i++) Menu.m_TheWorld[0].s_ListUserData_Star[i] = "1";
        PlayArcade(1, nLevel);
        // The tests start only once the opening effect is over and the level is in
        // GameEffect.None.
        Assert.True(WaitUntil(() => G.m_eGameEffect == GameEffect.None));
    }

    /// <summary>The ready ball in the frog's mouth, or the one behind it.</summary>
    static ZumaBall Ready(bool bNext = false)
    {
        // Searches the frog's children; a child without a ZumaBall gives null, which the implicit
        // bool of b skips.
        Transform p = PlayerControl.Instance.transform;
        for (int i = 0; i < p.childCount; i++)
        {
            ZumaBall b = p.GetChild(i).GetComponent<ZumaBall>();
            // The ready ball sits above the frog's origin (local y > 0) and the next ball at or
            // below it. With bNext true, a child at y -0.2 gives false != true, so that child is
            // returned.
            if (b && b.transform.localPosition.y > 0 != bNext) return b;
        }
        return null;
    }

    static void Shoot(Vector3 vWorld) { Vector3 p = Pixel(vWorld); Tap(p.x, p.y); }
    /// <summary>
    /// Taps a point 0.45 units along the frog's right axis from its centre, which the swap test
    /// uses to exchange the two balls.
    /// </summary>
    static void TapBase() { Transform t = PlayerControl.Instance.transform; Shoot(t.position + t.right * 0.45f); }
    /// <summary>
    /// Counts only groups whose nEndIndex is not -1; the tests read this as the number of separate
    /// parts of the chain.
    /// </summary>
    static int Groups() { return G.m_listZumaBallGroups.Count(g => g.nEndIndex != -1); }

    [Fact]
    public void ChainRollsOutAlongThePathFastThenSlow()
    {
        PlayArcade(1, 1);
        Assert.True(WaitUntil(() => Balls.Count > 0));
        float d = Front();
        Wait(1f);
        // Just after the balls appear, the chain moves 3.5 to 4.5 units in one second, against
        // 0.25 to 0.31 once the effect has ended.
        Assert.InRange(Front() - d, 3.5f, 4.5f);
        Assert.True(WaitUntil(() => G.m_eGameEffect == GameEffect.None, 5f));
        Assert.Equal(16, G.m_nGenBallCount);
        d = Front();
        Wait(1f);
        Assert.InRange(Front() - d, 0.25f, 0.31f);
        // The slider shows the generated balls out of 25, so 16 balls give 0.64.
        Assert.Equal(G.m_nGenBallCount / 25f, G.m_sliderShowBallCount.value, 3);
        // nRun counts the current run of one colour and nLongest keeps its maximum: colours R, R,
        // G, G, G give runs 1, 2, 1, 2, 3, so nLongest ends at 3.
        int nRun = 1, nLongest = 1;
        for (int i = 1; i < Balls.Count; i++)
        {
            // Neighbours must be 0.6 to 0.75 apart, and each ball must lie within 0.05 of the
            // spline point at its own m_fDistance.
            Assert.InRange(Vector3.Distance(Balls[i - 1].transform.position, Balls[i].transform.position), 0.6f, 0.75f);
            Assert.True(Vector3.Distance(Balls[i].transform.position, G.m_pSpline.InterpolateByDistance(Balls[i].m_fDistance)) < 0.05f);
            nRun = Balls[i].m_eColor == Balls[i - 1].m_eColor ? nRun + 1 : 1;
            nLongest = Mathf.Max(nRun, nLongest);
        }
        Assert.InRange(nLongest, 2, 6);
        Assert.All(Balls, b => Assert.True(b.m_eColor < BallColor.Color7));

        Restart();
        Play(2);
        Assert.Equal("OOVVBBBRWWGGGVVBBOOOWGGRRRBBOO", Colours());
        Assert.Equal(1f, G.m_sliderShowBallCount.value);
    }

    /// <summary>The rear ball of the first two touching balls of this colour.</summary>
    static ZumaBall Pair(BallColor eColor)
    {
        // Where passes each ball's index, so i > 0 lets the lambda look at Balls[i - 1]; the ball
        // returned is the later one, Balls[i], and First fails the test when there is no pair.
        return Balls.Where((b, i) => i > 0 && b.m_eColor == eColor && Balls[i - 1].m_eColor == eColor).First();
    }

    [Fact]
    public void ShotJoinsTheChainThreeVanishAndASplitRollsBack()
    {
        Play(1);
        ZumaBall pShot = Ready();
        BallColor eX = pShot.m_eColor, eY = Ready(true).m_eColor;
        // The ready colour goes behind a pair of the next colour that has the ready colour in front: X, Y, Y, X.
        int k = Enumerable.Range(1, Balls.Count - 1).First(i =>
        {
            // a walks back from i - 1 over the run of eY balls, so i - a > 2 means the run holds
            // at least two. For colours X, Y, Y, Z at indices 3 to 6, i = 6 gives a = 3, so k = 6,
            // pY = Balls[5] and pX = Balls[3].
            int a = i - 1;
            while (a >= 0 && Balls[a].m_eColor == eY) a--;
            return i - a > 2 && a >= 0 && Balls[a].m_eColor == eX && Balls[i].m_eColor != eY;
        });
        ZumaBall pY = Balls[k - 1], pX = Balls[k - 3];
        // Aiming halfway between pY and Balls[k] puts the shot just behind the pair, so it should
        // end up at index k.
        Shoot((pY.transform.position + Balls[k].transform.position) / 2);
        Wait(1.5f);
        Assert.Equal(k, Balls.IndexOf(pShot));
        Assert.Equal(1, Groups());

        // The ready ball is now the former next one, of colour eY, so hitting pY makes three eY in
        // a row: they vanish for 300 points and the chain splits into two groups.
        Shoot(pY.transform.position);
        Assert.True(WaitUntil(() => !pY, 2f));
        Assert.Contains("Text TextScore: 300", Screen());
        Assert.Equal(2, Groups());
        // The front part then rolls back, so pX's distance must drop within 0.1 seconds, and pX
        // must be matched soon after for a score of 400.
        float d = pX.m_fDistance;
        Wait(0.1f);
        Assert.True(pX.m_fDistance < d);
        Assert.True(WaitUntil(() => !pX, 1f));
        Assert.Contains("Text TextScore: 400", Screen());

        // Two quick matches make a combo; the rear part then catches up with the front.
        Restart();
        Play(1);
        // pFirst matches the ready colour and pSecond the next colour; hitting both 0.3 seconds
        // apart gives the COMBOx01 text and 1000 points.
        ZumaBall pFirst = Pair(Ready().m_eColor), pSecond = Pair(Ready(true).m_eColor);
        Shoot(pFirst.transform.position);
        Wait(0.3f);
        Shoot(pSecond.transform.position);
        Assert.True(WaitUntil(() => !pFirst && !pSecond, 2f));
        Assert.Contains("Text TextComboChain: COMBOx01", Screen());
        Wait(0.1f);
        Assert.Contains("Text TextScore: 1000", Screen());
        Assert.Equal(2, Groups());
        Assert.True(WaitUntil(() => Groups() == 1, 15f));
    }

    [Fact]
    public void BaseTapSwapsBallsAndOtherBaseMovesTheFrog()
    {
        Play(3);
        ZumaBall pA = Ready(), pB = Ready(true);
        // A base tap makes the next ball the ready one, drawn at pixel (400, 336) with its
        // colour's sprite.
        TapBase();
        Assert.Same(pB, Ready());
        Assert.Contains("Sprite BallRender (400, 336) Ball_" + pB.m_eColor, Screen());
        // A tap at (400, 300) swaps the balls back, and the second tap there swaps them again.
        Tap(400, 300);
        Assert.Same(pA, Ready());
        Assert.Same(pB, Ready(true));
        Tap(400, 300);
        // Shooting at world (-3.45, 0) moves the frog to pixel (220, 300); the asserts after it
        // show that nothing was fired, since pB is still ready and pA next.
        Shoot(new Vector3(-3.45f, 0f));
        Assert.Contains("Sprite Frog (220, 300) Frog", Screen());
        Assert.Same(pB, Ready());
        Assert.Same(pA, Ready(true));
        // A real shot: pB loses its parent and ends up within 2 units of (-3, 0).
        Shoot(Balls[0].transform.position);
        Assert.Null(pB.transform.parent);
        Assert.True(Vector3.Distance(pB.transform.position, new Vector3(-3f, 0f)) < 2f);
    }

    /// <summary>A skill ball of this kind, as SkillManager makes them, on the plain ball nearest the frog.</summary>
    static ZumaBall Place(BallType eType)
    {
        // Only Normal balls more than 2 along the path qualify, and the one nearest the world
        // origin is chosen.
        ZumaBall pBall = Balls.Where(b => b.m_eType == BallType.Normal && b.m_fDistance > 2f).OrderBy(b => b.transform.position.magnitude).First();
        pBall.SetSkill(eType);
        return pBall;
    }

    [Fact]
    public void SkillBallsAppearExpireAndWorkWhenEaten()
    {
        Play(2);
        // A skill ball must appear by itself; 10.5 seconds later it must be Normal again and have
        // no BallSkill child.
        Assert.True(WaitUntil(() => Balls.Any(b => b.m_eType != BallType.Normal), 9f));
        ZumaBall pSkill = Balls.First(b => b.m_eType != BallType.Normal);
        Assert.Contains("Sprite spriteSkill", Screen());
        Wait(10.5f);
        Assert.Equal(BallType.Normal, pSkill.m_eType);
        Assert.Null(pSkill.GetComponentInChildren<BallSkill>());

        // An arrow ball eaten by a match: the next shots are arrows, the ready balls stay.
        ZumaBall pBall = Place(BallType.Arrow);
        // Runs up to ten rounds. If only the next ball has pBall's colour, a base tap swaps it in.
        // A ready ball of that colour is then shot at pBall, and any other ready ball is shot away
        // at (-7, 3.5). The loop stops once pBall is destroyed.
        for (int i = 0; i < 10 && pBall; i++)
        {
            if (Ready().m_eColor != pBall.m_eColor && Ready(true).m_eColor == pBall.m_eColor) TapBase();
            Shoot(Ready().m_eColor == pBall.m_eColor ? pBall.transform.position : new Vector3(-7f, 3.5f));
            Wait(1.5f);
        }
        ZumaBall pReady = Ready();
        int n = Balls.Count;
        // With the arrow active, the shot spawns Arrow(Clone) and leaves pReady in the frog; the
        // bomb then removes 4 to 7 balls.
        Shoot((pBall = Place(BallType.Bomb)).transform.position);
        Assert.NotNull(Find("Arrow(Clone)"));
        Assert.Same(pReady, Ready());
        Assert.True(WaitUntil(() => !pBall, 1f));
        Assert.InRange(n - Balls.Count, 4, 7);
        Assert.Contains("BombExplode", Screen());

        Shoot((pBall = Place(BallType.FreezeAll)).transform.position);
        Assert.True(WaitUntil(() => !pBall, 1f));
        Wait(0.1f);
        Assert.Equal(GameEffect.Freeze, G.m_eGameEffect);
        // Under Freeze, the last ball does not move at all for half a second.
        float d = Balls.Last().m_fDistance;
        Wait(0.5f);
        Assert.Equal(d, Balls.Last().m_fDistance);
        Assert.True(Find("ImgFreeze").GetComponent<SpriteRenderer>().color.a > 0.5f);

        Shoot((pBall = Place(BallType.SlowDown)).transform.position);
        Assert.True(WaitUntil(() => !pBall, 1f));
        Assert.Equal(GameEffect.Slowdown, G.m_eGameEffect);
        d = Balls.Last().m_fDistance;
        Wait(1f);
        // Slowdown moves the last ball 0.15 to 0.25 in a second, less than the 0.25 to 0.31 that
        // the first test checks at normal speed.
        Assert.InRange(Balls.Last().m_fDistance - d, 0.15f, 0.25f);

        Shoot((pBall = Place(BallType.GoBack)).transform.position);
        Assert.True(WaitUntil(() => !pBall, 1f));
        Assert.Equal(GameEffect.RollBack, G.m_eGameEffect);
        d = Balls.Last().m_fDistance;
        Wait(0.2f);
        // GoBack makes the last ball's distance shrink, and the effect must then give way to
        // another.
        Assert.True(Balls.Last().m_fDistance < d);
        Assert.True(WaitUntil(() => G.m_eGameEffect != GameEffect.RollBack, 3f));

        Shoot((pBall = Place(BallType.SevenColor)).transform.position);
        Assert.True(WaitUntil(() => !pBall, 1f));
        Shoot(Place(BallType.Laser).transform.position);
        // The ball kept in the frog since the arrow shots is now Color7, and the player skill must
        // then become SkillThunder.
        Assert.Equal(BallColor.Color7, pReady.m_eColor);
        Assert.True(WaitUntil(() => PlayerControl.Instance.m_ePlayerSkill == PlayerSkill.SkillThunder, 2f));

        pReady = Ready();
        // Waits until no group is rolling back; the thunder shot then spawns a bolt and leaves the
        // ready ball in place.
        Assert.True(WaitUntil(() => G.m_listZumaBallGroups.All(g => g.eGroupStatus != ZumaGroupStatus.RollBack), 5f));
        Shoot((pBall = Place(BallType.Thunder)).transform.position);
        Assert.NotNull(Find("ThunderBolt(Clone)"));
        Assert.Same(pReady, Ready());
        Assert.True(WaitUntil(() => !pBall, 1f));

        Shoot((pBall = Place(BallType.AimTool)).transform.position);
        // The aim tool turns the ready ball into BoomColor; once pBall is gone, no ball of its
        // colour may remain and the ArrowNav sprite must be drawn.
        Assert.Equal(BallColor.BoomColor, pReady.m_eColor);
        BallColor eColor = pBall.m_eColor;
        Assert.True(WaitUntil(() => !pBall, 1f));
        Assert.DoesNotContain(Balls, b => b.m_eColor == eColor);
        Wait(0.1f);
        Assert.Contains("Sprite ArrowNav", Screen());
    }

    [Fact]
    public void SupporterShootsNearBalls()
    {
        // Marks levels 1 to 3 as won and starts level 4 without Play, so there is no wait for the
        // opening effect.
        for (int i = 0; i < 3; i++) Menu.m_TheWorld[0].s_ListUserData_Star[i] = "1";
        PlayArcade(1, 4);
        Vector3 vSupporter = new Vector3(3.5f, 0f);
        Assert.Contains("Sprite Supporter(Clone) (610, 300) Supporter", Screen());
        for (int n = 1; n <= 3; n++)
        {
            Assert.True(WaitUntil(() => Find("SupporterBullet(Clone)") != null, 20f));
            // The supporter stands at world (3.5, 0), drawn at pixel (610, 300). Among balls at
            // distance 1.5 or more, the nearest one must be within 4 units and must vanish
            // together with the bullet.
            ZumaBall pNear = Balls.Where(b => b.m_fDistance >= 1.5f).OrderBy(b => Vector3.Distance(b.transform.position, vSupporter)).First();
            Assert.True(Vector3.Distance(pNear.transform.position, vSupporter) <= 4f);
            Assert.True(WaitUntil(() => !pNear && Find("SupporterBullet(Clone)") == null, 1f));
            Wait(0.1f);
            // Each supporter hit adds 100, so after n hits the score reads n * 100.
            Assert.Contains("Text TextScore: " + n * 100, Screen());
        }
        // After three hits, no further bullet may appear in the following 5.
        Assert.False(WaitUntil(() => Find("SupporterBullet(Clone)") != null, 5f));
    }
}
