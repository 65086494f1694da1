/*
 * Checks the Arcade level map of world 1: tile numbers and art taken from saved progress, the star
 * total, paging by swipe with the camera and page dots, and tapping an open versus a locked tile.
 * It also checks that repeated saves keep the best score and star of a level. Progress is seeded
 * with TheDataXmlManager.F_Save, whose arguments here are world, level, score and star.
 */
using UnityEngine;
using Xunit;

public class LevelSelectionTests : GameTest
{
    static void OpenWorld1()
    {
        Click("ButtonPlayArcade");
        Click("ButtonWorld1");
        Wait(2.5f);
        Assert.Equal("LevelSelection", Engine.SceneName);
    }

    static string Art(string sName) { return Find(sName).GetComponent<SpriteRenderer>().sprite.name; }

    static void TapTile(int nLevel)
    {
        Vector3 vPixel = Pixel(Find("Tile" + nLevel).transform.position);
        Tap(vPixel.x, vPixel.y);
    }

    static void AssertPage(int nPage)
    {
        // Page n puts the camera at x = 20(n-1), e.g. 40 for page 3; only that page's dot is
        // white, the others gray.
        Assert.Equal(20f * (nPage - 1), Camera.main.transform.position.x);
        for (int i = 1; i <= 3; i++)
            Assert.Equal(i == nPage ? Color.white : Color.gray, Find("Dot" + i).GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void TilesStarsTotalsAndSwipesBetweenPages()
    {
        // Levels 1 and 2 get 3 and 1 stars, a total of 4; level 3 becomes open as the next level,
        // and later ones stay locked.
        TheDataXmlManager.F_Save(1, 1, 500, 3);
        TheDataXmlManager.F_Save(1, 2, 300, 1);
        OpenWorld1();
        for (int i = 1; i <= 45; i++)
            Assert.Equal(i.ToString(), Find("Tile" + i).transform.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Equal("Tile_3Star", Art("Tile1"));
        Assert.Equal("Tile_1Star", Art("Tile2"));
        Assert.Equal("Tile_Open", Art("Tile3"));
        Assert.Equal("Tile_Locked", Art("Tile4"));
        Assert.Equal("Tile_Locked", Art("Tile45"));
        Assert.Contains("Text TextTotalStar: 4/135", Screen());
        Assert.Contains("Text TextWorldName: MOUTAIN LAND", Screen());
        AssertPage(1);

        // A swipe that starts on an open tile moves one page and opens nothing.
        Vector3 vPixel = Pixel(Find("Tile1").transform.position);
        // A 100-pixel drag to the left that starts on tile 1 must count as a swipe, not as a tap
        // on that tile.
        GameHost.Drag(vPixel.x, vPixel.y, vPixel.x - 100f, vPixel.y);
        Wait(1.5f);
        AssertPage(2);
        GameHost.Drag(600f, 300f, 200f, 300f);
        Wait(1.5f);
        AssertPage(3);
        // A drag to the right goes back one page.
        GameHost.Drag(200f, 300f, 600f, 300f);
        Wait(1.5f);
        AssertPage(2);
        Assert.Equal("LevelSelection", Engine.SceneName);

        Click("ButtonBack");
        Wait(0.5f);
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void TapStartsAnOpenLevelAndRefusesALockedOne()
    {
        TheDataXmlManager.F_Save(1, 1, 100, 1);
        OpenWorld1();
        TapTile(3);
        // A locked tile logs a refusal, plays its button animation and the CantOpen sound, and the
        // scene stays on the map.
        Assert.True(Logged("CAN'T OPEN THIS LEVEL!!!!"));
        Assert.Equal("ani_LevelButton", Find("Tile3").GetComponent<Animator>().m_sState);
        Assert.Equal("CantOpen", TheMusicAndSoundManager.s_TheSoundManager.GetComponent<AudioSource>().m_pLastOneShot.name);
        Wait(2f);
        Assert.Equal("LevelSelection", Engine.SceneName);

        TapTile(2);
        // An open tile closes the door before the gameplay scene loads.
        Assert.Equal("Ani_Door_Close", Find("Door(Clone)").GetComponent<Animator>().m_sState);
        Wait(2f);
        Assert.Equal("Gameplay", Engine.SceneName);
        Assert.Contains("Text TextLevel: 2", Screen());
        Assert.Null(Find("MenuInGameClassic"));
    }

    [Fact]
    public void SaveKeepsTheHigherScoreAndStar()
    {
        // The three saves for level 5 differ, and the record keeps the highest score, 900, and the
        // highest star, 3, even though they come from different saves.
        TheDataXmlManager.F_Save(1, 5, 500, 2);
        TheDataXmlManager.F_Save(1, 5, 300, 3);
        TheDataXmlManager.F_Save(1, 5, 900, 1);
        // Restart makes the values come back from the saved files rather than from memory.
        Restart();
        Assert.Equal("900", Menu.m_TheWorld[0].s_ListUserData_Score[4]);
        Assert.Equal("0", Menu.m_TheWorld[0].s_ListUserData_Score[3]);
        OpenWorld1();
        Assert.Equal("Tile_3Star", Art("Tile5"));
        // Level 6 opens after level 5 has a record, while level 4, never played, stays locked.
        Assert.Equal("Tile_Open", Art("Tile6"));
        Assert.Equal("Tile_Locked", Art("Tile4"));
        Assert.Contains("Text TextTotalStar: 3/135", Screen());
    }
}
