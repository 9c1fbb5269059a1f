using UnityEngine;

/// <summary>
/// The game's bridge to the platform: banner and in-house ads, leaderboard and achievements, review, share,
/// native alert and the back key.
/// </summary>
public static class Functions_Native {

    public static RemoteConfig remoteConfig = new RemoteConfig();

    static int interstitialCount;

    public static void ShowBannerAD() {
        if (!Core.instance.isBannerFree) {
            DevController.instance.ShowBanner();
        }
    }

    public static void HideBannerAD() {
        DevController.instance.HideBanner();
    }

    /// <summary>
    /// Counts the games of 5 or more points and shows the in-house ad on every adCount-th of them.
    /// </summary>
    public static void ShowInterstitialAd() {
        if (Core.instance.isInterstitialFree || !GameOverUI.shouldShowAd) {
            return;
        }

        interstitialCount++;
        if (interstitialCount % int.Parse(remoteConfig.adCount) != 0) {
            return;
        }

        Core.instance.adDialog.SetActive(true);
        var dialog = Core.instance.adDialog.GetComponent<AdDialog>();
        dialog.adURL = remoteConfig.adURL;
        dialog.SetText(remoteConfig.adDesc);
        dialog.LoadIcon(remoteConfig.adIcon);
    }

    public static void OpenAdURL(string url) {
        Application.OpenURL(url);
    }

    public static void ReportScore(int score) {
        Social.ReportScore(score, Settings.instance.sku, success => { });
    }

    public static void ReportAchievement(string id) {
        Social.ReportProgress(id, 100, success => { });
    }

    public static void Review() {
        Application.OpenURL("market://details?id=" + Settings.instance.sku);
    }

    public static void Share(string score, bool isBest) {
        string message = (isBest ? "我的最高得分: " : "我的得分: ") + score;
        using (AndroidJavaClass cls = new AndroidJavaClass("com.momo.Functions")) {
            cls.CallStatic("Share", message);
        }
    }

    public static void NativeAlert(string text) {
        GameManager.instance.Alert(text);
    }

    public static void Esc() {
        Application.Quit();
    }
}
