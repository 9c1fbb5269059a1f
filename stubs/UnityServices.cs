// Stand-ins for the services the host hands the game, which are not rebuilt: sign-in (Social, Game Center),
// the device plugin reached through AndroidJavaClass, and Unity Ads. Each prints what it is asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class LocalUser {
        public bool authenticated;

        public void Authenticate(Action<bool> callback) {
            authenticated = true;
            Debug.Log("[social] signed in");
            callback(true);
        }
    }

    /// <summary>
    /// Records the scores and achievements reported to it.
    /// </summary>
    public static class Social {
        public static LocalUser localUser = new LocalUser();
        public static Dictionary<string, long> scores = new Dictionary<string, long>();
        public static Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Debug.Log("[social] score " + score + " on " + board);
            scores[board] = score;
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("[social] achievement " + achievementID + " " + progress);
            achievements[achievementID] = progress;
            callback(true);
        }

        public static void ShowLeaderboardUI() => Debug.Log("[social] leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
    }

    /// <summary>
    /// The device's Java plugin: prints each call and answers the type's default.
    /// </summary>
    public class AndroidJavaClass : IDisposable {
        readonly string className;

        public AndroidJavaClass(string className) {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args) => Debug.Log("[plugin] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");

        public T CallStatic<T>(string methodName, params object[] args) {
            CallStatic(methodName, args);
            return default(T);
        }

        public void Dispose() {
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {
    public static class GameCenterPlatform {
        public static void ResetAllAchievements(Action<bool> callback) {
            Debug.Log("[social] achievements reset");
            Social.achievements.Clear();
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// Initialized, with the rewarded video always ready; a shown video plays to its end.
    /// </summary>
    public static class Advertisement {
        public static bool isInitialized => true;
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options) {
            Debug.Log("[ads] " + placementId + " played");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
