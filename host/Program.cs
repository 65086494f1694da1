using System;
using System.IO;

/// <summary>
/// The start: plays Unity's part for the game's scripts and takes one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string sDataPath = Environment.GetEnvironmentVariable("MARBLE_DATA_PATH");
        if (string.IsNullOrEmpty(sDataPath))
            sDataPath = Path.Combine(Path.GetTempPath(), "marble-shooter");
        string sSeed = Environment.GetEnvironmentVariable("MARBLE_SEED");
        GameHost.Start(sDataPath, string.IsNullOrEmpty(sSeed) ? Environment.TickCount : int.Parse(sSeed));
        string sLine;
        while ((sLine = Console.ReadLine()) != null && sLine.Trim() != "quit")
            Console.Write(GameHost.Execute(sLine));
        GameHost.StopServer();
    }
}
