using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game and takes typed commands, one a line: click NAME, wait SECONDS, key Escape.
/// Options: --platform NAME (a RuntimePlatform), --market NAME (a TargetMarket), --config URL.
/// </summary>
public static class Program {

    public static void Main(string[] args) {
        var platform = RuntimePlatform.LinuxPlayer;
        var market = TargetMarket.GooglePlay;
        string config = null;
        for (int i = 0; i + 1 < args.Length; i += 2) {
            switch (args[i]) {
                case "--platform": platform = Enum.Parse<RuntimePlatform>(args[i + 1]); break;
                case "--market": market = Enum.Parse<TargetMarket>(args[i + 1]); break;
                case "--config": config = args[i + 1]; break;
            }
        }

        var dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/momo/five");
        var scene = new Scene(dataPath, platform, market, config);
        Console.WriteLine(scene.Screen());

        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null) {
            if (line.Trim() != "") {
                Console.WriteLine(scene.Do(line.Trim()));
            }
        }
    }
}
