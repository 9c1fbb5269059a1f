/*
 * Checks banners, remote config, in-app purchase, restore, leaderboard, share, market choice and
 * native messages through the stubbed services, reading their printed log lines and the positions
 * of scene objects. Most tests build a Play on a chosen platform or market and click through
 * menus. One test starts a local Python HTTP server to serve the remote config. Static state that
 * a test changes, the paid flag and the fetched remote config, is set back in finally blocks so
 * that later tests start from the defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The platform services, through their stand-ins.
/// </summary>
public class ServiceTests {

    /// <summary>
    /// Vertical anchored position of a named UI object, used to compare layouts with and without a
    /// banner.
    /// </summary>
    static float Y(string name) => GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition.y;

    [Fact]
    public void BannerShowsInPlayUnlessBannerFreeOnDesktop() {
        var play = new Play();
        Assert.EndsWith("shown: Banner", play.Do("click Start", "wait 1.5"));
        Assert.EndsWith("shown: ", play.Do("click Pause", "click Restart"));
        Assert.Equal(0, Y("Timer"));

        // The Windows player shows no banner in play, and Timer, WordBtnA and Clear sit at -19,
        // -26 and -300.
        var desktop = new Play(platform: RuntimePlatform.WindowsPlayer);
        Assert.EndsWith("shown: ", desktop.Do("click Start", "wait 1.5"));
        Assert.Equal(-19, Y("Timer"));
        Assert.Equal(-26, Y("WordBtnA"));
        Assert.Equal(-300, Y("Clear"));
    }

    [Fact]
    public void RemoteConfigShowsTheInHouseAdEveryAdCountGoodGame() {
        // The served folder is stubs/config, reached by going up four folders from the test
        // binary.
        var folder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/config"));
        var server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1 --directory " + folder) { RedirectStandardError = true });
        try {
            // Polls 50 times at 100 ms, about 5 s, until the server accepts a connection; the test
            // goes on either way.
            for (int i = 0; i < 50 && !Listening(8765); i++) {
                Thread.Sleep(100);
            }
            var play = new Play(config: "http://127.0.0.1:8765/app.json");
            for (int game = 1; game <= 4; game++) {
                play.Game(5);
                play.Do("click AdNo", "wait 1", "click Again");
                // With this config the in-house ad shows after games 2 and 4 but not after games 1
                // and 3.
                Assert.Equal(game % 2 == 0, play.screen.Contains("AdText: 试试我们的另一款游戏"));
                if (game == 2) {
                    // After 0.1 s the ad icon has been loaded from the server as an 8-pixel-wide
                    // texture; Download hides the ad and opens the developer page.
                    play.Do("wait 0.1");
                    Assert.Equal(8, GameObject.Find("AdIcon").GetComponent<Image>().sprite.texture.width);
                    Assert.EndsWith("shown: ", play.Do("click AdDownload"));
                    Assert.Contains("[open] https://play.google.com/store/apps/developer?id=Sample+Studio", play.Log);
                }
            }
            Assert.EndsWith("shown: ", play.Do("click AdClose"));
        } finally {
            server.Kill();
            // The fetched config lives in a static field, so it is reset here for the tests that
            // follow.
            Functions_Native.remoteConfig = new RemoteConfig();
        }
    }

    /// <summary>
    /// A port counts as listening when a TCP connect succeeds; a refused connect throws
    /// SocketException.
    /// </summary>
    static bool Listening(int port) {
        try {
            new TcpClient("127.0.0.1", port).Dispose();
            return true;
        } catch (SocketException) {
            return false;
        }
    }

    [Fact]
    public void NoAdsPurchaseFailsUnpaidAndFreesTheGameOncePaid() {
        var play = new Play();
        // Unpaid, the purchase ends in the not-completed dialog, and the banner still shows in
        // play.
        Assert.Contains("DialogText: 购买未完成", play.Do("click BuyNoAd"));
        Assert.EndsWith("shown: Banner", play.Do("click DialogClose", "click Start", "wait 1.5"));

        // The paid flag is static, so it is cleared in finally and no other test inherits it.
        UnityPurchasing.paid = true;
        try {
            play.Do("click Pause", "click Restart", "click BuyNoAd");
        } finally {
            UnityPurchasing.paid = false;
        }
        // The paid purchase saves both free flags and gives the layout without a banner, as on
        // desktop.
        Assert.True(PlayerPrefs.HasKey("isBannerFree") && PlayerPrefs.HasKey("isInterstitialFree"));
        Assert.Equal(-19, Y("Timer"));
        Assert.EndsWith("shown: ", play.Do("click Start", "wait 1.5"));
    }

    [Fact]
    public void RestoreAsksTheStoreOnIOSAndOpensTheDeveloperPageOnAndroid() {
        var ios = new Play(platform: RuntimePlatform.IPhonePlayer);
        ios.Do("click Setup", "click Restore");
        // On iOS, Restore asks the store, which owns nothing, so isBannerFree stays false.
        Assert.Contains("[store] restore: nothing owned", ios.Log);
        Assert.False(Core.instance.isBannerFree);

        var android = new Play(platform: RuntimePlatform.Android);
        android.Do("click Setup");
        // On Android the handler's Restore is called directly and opens the developer page.
        GameObject.Find("Setup").GetComponent<ButtonHandler>().Restore();
        Assert.Contains("[open] https://play.google.com/store/apps/developer?id=Sample+Studio", android.Log);
    }

    [Fact]
    public void LeaderboardShowsTheBoardOrTellsTheUserToSignIn() {
        var ios = new Play(platform: RuntimePlatform.IPhonePlayer);
        // On iOS the user is signed in at launch, and the score-1 result shows on the leaderboard.
        Assert.Contains("[social] signed in", ios.Log);
        ios.Game(1);
        ios.Do("click AdNo", "wait 1", "click Again", "click Leaderboard");
        Assert.Contains("[social] leaderboard: com.momo.five 1", ios.Log);
        // Once signed out, Leaderboard shows the Game Center dialog instead.
        Social.localUser.authenticated = false;
        Assert.Contains("DialogText: 你尚未登陆Game Center", ios.Do("click Leaderboard"));

        var android = new Play(platform: RuntimePlatform.Android);
        // On Android the plugin call is logged and the not-signed-in dialog is shown.
        android.Do("click Leaderboard");
        Assert.Contains("[plugin] com.momo.Functions.ShowLeadboardUI()", android.Log);
        Assert.Contains("DialogText: You're not signed in", android.screen);
    }

    [Fact]
    public void ShareHandsTheBestScoreToThePlatform() {
        var play = new Play();
        play.Game(1);
        play.Do("click AdNo", "wait 1", "click Share");
        // Share hands the best-score text to the plugin's Share call.
        Assert.Contains("[plugin] com.momo.Functions.Share(我的最高得分: 1)", play.Log);
    }

    [Fact]
    public void AmazonHidesTheIAPButton() {
        var play = new Play(market: TargetMarket.Amazon);
        // Targeting Amazon logs a warning and removes the IAP object, so there is no BuyNoAd to
        // press.
        Assert.Contains("Warning: Is targeting Amazon", play.Log);
        Assert.Null(GameObject.Find("IAP"));
        play.Do("click BuyNoAd");
        Assert.Contains("(no BuyNoAd to press)", play.Log);
    }

    [Fact]
    public void NativeMessagesMuteTheMusicOnlyWhileItIsOn() {
        var play = new Play();
        var core = GameObject.Find("Core");
        // MuteMusic and UnmuteMusic each end the log with the new music volume.
        core.SendMessage("MuteMusic", "");
        Assert.EndsWith("[mixer] musicVolume -100", play.Log.TrimEnd());
        core.SendMessage("UnmuteMusic", "");
        Assert.EndsWith("[mixer] musicVolume 0", play.Log.TrimEnd());

        // Once Music is switched off in setup, UnmuteMusic adds nothing to the log.
        play.Do("click Setup", "click Music");
        var log = play.Log;
        core.SendMessage("UnmuteMusic", "");
        Assert.Equal(log, play.Log);
    }
}
