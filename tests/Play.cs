using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the example's scene on a fresh data folder and plays typed commands on it, as the start does.
/// </summary>
class Play {
    public readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter log = new StringWriter();
    public Scene scene;
    public string screen;

    public Play(bool tutorialDone = true, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, TargetMarket market = TargetMarket.GooglePlay, string config = null) {
        Console.SetOut(log);
        if (tutorialDone) {
            Application.persistentDataPath = data;
            PlayerPrefs.SetInt("Tutorial", 1);
        }
        Launch(platform, market, config);
    }

    public void Launch(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, TargetMarket market = TargetMarket.GooglePlay, string config = null) {
        scene = new Scene(data, platform, market, config);
        screen = scene.Screen();
    }

    public string Log => log.ToString();

    public static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    public string Do(params string[] commands) {
        foreach (var command in commands) {
            screen = scene.Do(command);
        }
        return screen;
    }

    /// <summary>
    /// Taps the first components of the shown word in writing order, or all of them reversed.
    /// </summary>
    public void Answer(int count = 4, bool reversed = false) {
        var letters = GameManager.instance.database.First(q => q.result == Text("Word")).letters.Take(count).ToList();
        if (reversed) {
            letters.Reverse();
        }
        var left = "ABCD".Select(c => "WordBtn" + c).ToList();
        foreach (var letter in letters) {
            var button = left.First(b => GameObject.Find(b).GetComponent<GameButtonScript>().word == letter);
            left.Remove(button);
            Do("click " + button);
        }
    }

    /// <summary>
    /// From the main menu: a game of the given score, then the countdown runs out.
    /// </summary>
    public void Game(int score) {
        Do("click Start", "wait 1.5");
        for (int i = 0; i < score; i++) {
            Answer();
            Do("wait 2.5");
        }
        Do("wait 11");
    }
}
