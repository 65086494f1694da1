using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from the host's start in its own data folder with a fixed seed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_sDataPath = Path.Combine(Path.GetTempPath(), "marble-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> m_listLog = new List<string>();

    protected GameTest()
    {
        UnityEngine.Debug.Logged += OnLog;
        GameHost.Start(m_sDataPath, 1234);
    }

    void OnLog(string sLine) { lock (m_listLog) m_listLog.Add(sLine); }

    public void Dispose()
    {
        UnityEngine.Debug.Logged -= OnLog;
        try { Directory.Delete(m_sDataPath, true); } catch (IOException) { }
    }

    /// <summary>Starts the host again on the same data folder, as a player restarting the game.</summary>
    protected void Restart() { GameHost.Start(m_sDataPath, 1234); }

    protected bool Logged(string sPart) { lock (m_listLog) return m_listLog.Any(l => l.Contains(sPart)); }
    protected static string Screen() { return GameHost.Screen(); }
    protected static void Click(string sName) { Assert.True(GameHost.Click(sName), "no active button " + sName); }
    protected static void Wait(float fSeconds) { Engine.Run(fSeconds); }
    protected static void Tap(float x, float y) { GameHost.Drag(x, y, x, y); }
    protected static GameObject Find(string sName) { return GameObject.Find(sName); }

    /// <summary>Screen pixel of a world position, for taps.</summary>
    protected static Vector3 Pixel(Vector3 vWorld) { return Camera.main.WorldToScreenPoint(vWorld); }

    /// <summary>Runs frames until the condition holds, giving background downloads wall time too.</summary>
    protected static bool WaitUntil(Func<bool> pCondition, float fMaxGameSeconds = 60f)
    {
        Stopwatch pWatch = Stopwatch.StartNew();
        for (int i = 0; i < fMaxGameSeconds / Time.deltaTime; i++)
        {
            if (pCondition()) return true;
            Engine.Step();
            if (pWatch.ElapsedMilliseconds < 10000) Thread.Sleep(1);
        }
        return pCondition();
    }

    /// <summary>From the menu to an Arcade level through world and level selection.</summary>
    protected static void PlayArcade(int nWorld, int nLevel)
    {
        Click("ButtonPlayArcade");
        Click("ButtonWorld" + nWorld);
        Wait(2.5f);
        GameObject objTile = Find("Tile" + nLevel);
        Vector3 vPixel = Pixel(objTile.transform.position);
        Tap(vPixel.x, vPixel.y);
        Wait(2f);
        Assert.Equal("Gameplay", Engine.SceneName);
    }

    protected static void PlayClassic()
    {
        Click("ButtonPlayClassic");
        Wait(2.5f);
        Assert.Equal("Gameplay", Engine.SceneName);
    }
}
