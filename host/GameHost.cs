/*
 * Drives the game from text commands. Start clears engine and menu statics, points persistent data
 * at a folder, seeds UnityEngine.Random, roots Resources at the folder holding Game.csproj, starts
 * the promotion server if none runs, registers the scenes and loads the menu. Execute splits a
 * line into a command word and arguments and hands them to Click, Drag, key presses, timed runs,
 * scene loads or Screen. Each command that acts ends with Engine.Step or Engine.Run, so its effect
 * shows before the next line. Screen only reads the live objects.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PromoServer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: starts the game at the Menu scene and turns typed commands into input and frames.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Null until the first Start and again after StopServer; while set, later Start calls reuse
    /// it.
    /// </summary>
    static PromoServerHost s_pServer;
    /// <summary>
    /// Scenes.BuildMenu copies this into the cross-promotion setting, so it has to be set before
    /// the menu scene is built.
    /// </summary>
    public static string PromoUrl;

    public static string RepoRoot
    {
        get
        {
            // Walks up from the build folder until one holds Game.csproj: from bin/Debug it checks
            // bin/Debug, then bin, then their parent.
            DirectoryInfo pDir = new DirectoryInfo(AppContext.BaseDirectory);
            while (pDir != null && !File.Exists(Path.Combine(pDir.FullName, "Game.csproj")))
                pDir = pDir.Parent;
            // Reaching the filesystem root without a match falls back to the current directory.
            return pDir == null ? Directory.GetCurrentDirectory() : pDir.FullName;
        }
    }

    /// <summary>
    /// A fresh run: new data folder, seed, the promotion server stand-in, the scenes, then the menu.
    /// </summary>
    public static void Start(string sDataPath, int nSeed)
    {
        Engine.Reset();
        // These statics are not cleared by Engine.Reset here, so a second Start in the same
        // process resets them itself.
        Menu.s_blsLoadedData = false;
        Menu.m_bJustUnlockNewWorld = false;
        Directory.CreateDirectory(sDataPath);
        Application.persistentDataPath = sDataPath;
        UnityEngine.Random.InitState(nSeed);
        Resources.Root = Path.Combine(RepoRoot, "Resources");
        if (s_pServer == null)
        {
            s_pServer = PromoServerHost.Start(Path.Combine(RepoRoot, "stubs", "PromoServer", "apps.json"));
            PromoUrl = s_pServer.BaseUrl;
        }
        // Register also rebuilds every prefab, so it follows Engine.Reset and must come before the
        // menu load.
        Scenes.Register();
        Engine.LoadSceneNow(TheButtonsManager.s_strMENU);
        Engine.Step();
    }

    /// <summary>
    /// Stops the promotion server; the setting still points at its address, which then refuses.
    /// </summary>
    public static void StopServer()
    {
        if (s_pServer != null) s_pServer.Dispose();
        s_pServer = null;
    }

    public static string Execute(string sLine)
    {
        string[] arrWords = sLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (arrWords.Length == 0) return "";
        // Every argument is parsed as an invariant-culture float, and an unparseable one becomes
        // 0: "drag 10 20 x 40" gives 10, 20, 0, 40.
        float[] arrNum = arrWords.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).ToArray();
        string sArg = string.Join(" ", arrWords.Skip(1));
        switch (arrWords[0])
        {
            case "click": return Click(sArg) ? "" : "No active button " + sArg + "\n";
            // Equal start and end points make Drag stop after one pressed frame.
            case "tap": Drag(arrNum[0], arrNum[1], arrNum[0], arrNum[1]); return "";
            case "drag": Drag(arrNum[0], arrNum[1], arrNum[2], arrNum[3]); return "";
            case "key":
                // The match ignores case, so "key space" finds KeyCode.Space.
                if (!Enum.TryParse(sArg, true, out KeyCode eKey)) return "Unknown key " + sArg + "\n";
                Input.PressKey(eKey);
                Engine.Step();
                return "";
            case "wait": Engine.Run(arrNum[0]); return "";
            case "scene": UnityEngine.SceneManagement.SceneManager.LoadScene(sArg); Engine.Step(); return "";
            case "screen": return Screen();
            // quit never gets here, because Program stops reading when it sees it.
            default: return "Commands: click NAME, tap X Y, drag X1 Y1 X2 Y2, key NAME, wait S, scene NAME, screen, quit\n";
        }
    }

    /// <summary>
    /// Presses the active UI button on the object of that name, as the event system would.
    /// </summary>
    public static bool Click(string sName)
    {
        // Takes the first object in LiveObjects order that matches the name, is active in the
        // hierarchy and has an active, enabled Button. Any later duplicates are ignored.
        Button pButton = Engine.LiveObjects.Where(g => g.name == sName && g.activeInHierarchy)
            .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.isActiveAndEnabled);
        if (pButton == null) return false;
        // Invokes the listeners directly, so no pointer position is involved.
        pButton.onClick.Invoke();
        Engine.Step();
        return true;
    }

    /// <summary>
    /// Presses at one pixel, moves over some frames and releases at another (a tap when both are the same).
    /// </summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        const int nSteps = 10;
        // Eleven pressed frames at fractions 0, 0.1, …, 1: a drag from 0,0 to 100,0 presses at x
        // 0, 10, …, 100.
        for (int i = 0; i <= nSteps; i++)
        {
            Input.SetMouse(x1 + (x2 - x1) * i / nSteps, y1 + (y2 - y1) * i / nSteps, true);
            Engine.Step();
            if (x1 == x2 && y1 == y2) break;
        }
        // The release is its own frame at the end point, after the last pressed frame.
        Input.SetMouse(x2, y2, false);
        Engine.Step();
    }

    public static string Screen()
    {
        StringBuilder pOut = new StringBuilder("Scene: " + Engine.SceneName + "\n");
        Camera pCam = Camera.main;
        foreach (GameObject g in Engine.LiveObjects.Where(g => g.activeInHierarchy))
        {
            // The first non-null text among UI Text, TextMesh and TextMeshPro is the one listed.
            string sText = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text ?? g.GetComponent<TMPro.TextMeshPro>()?.text;
            if (sText != null) pOut.Append("Text ").Append(g.name).Append(": ").Append(sText).Append('\n');
            if (g.GetComponent<Button>() is Button pButton && pButton.isActiveAndEnabled) pOut.Append("Button ").Append(g.name).Append('\n');
            Renderer pRenderer = g.GetComponent<Renderer>();
            // Objects with no enabled renderer list only their text and buttons. When there is no
            // main camera, every object is listed that way.
            if (pRenderer == null || !pRenderer.enabled || pCam == null) continue;
            // Uses the sprite name for sprite renderers and the material name for any other
            // renderer.
            string sArt = (pRenderer as SpriteRenderer)?.sprite?.name ?? pRenderer.material?.name;
            Vector3 vPos = pCam.WorldToScreenPoint(g.transform.position);
            pOut.Append("Sprite ").Append(g.name).Append(" (").Append(Mathf.RoundToInt(vPos.x)).Append(", ")
                .Append(Mathf.RoundToInt(vPos.y)).Append(") ").Append(sArt).Append('\n');
        }
        return pOut.ToString();
    }
}
