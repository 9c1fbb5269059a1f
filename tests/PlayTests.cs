/*
 * Drives the game from launch to game over through the Play helper and checks the screen text, log
 * lines, scene objects, saved prefs and the cache file after each step. Each test builds its own
 * Play on a new temporary folder, then feeds it clicks, key presses and simulated waits in order.
 * The waits decide what the screen shows, such as the pause before a round starts or the delay
 * before the next word. Some tests write cache.txt or set prefs between the constructor's launch
 * and a second Launch, so that only the relaunched scene sees the change.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Play, from the example's start.
/// </summary>
public class PlayTests {

    [Fact]
    public void LaunchLoadsQuestionsAndProgressThenFadesTheMask() {
        var play = new Play();
        // Written after the constructor has already launched, so only the relaunch below reads
        // this cache.
        File.WriteAllText(Path.Combine(play.data, "cache.txt"), "游戏短腿好听");
        play.Launch();

        Assert.Contains("Progress: 已完成2/12词", play.screen);
        Assert.Contains("[audio] MainMusic plays main", play.Log);
        // The mask is present right after launch and is gone after one second of simulated time.
        Assert.NotNull(GameObject.Find("Mask"));
        play.Do("wait 1");
        Assert.Null(GameObject.Find("Mask"));
    }

    [Fact]
    public void TutorialGuidesTheFirstLaunchOnly() {
        // Without tutorialDone the constructor sets neither the Tutorial pref nor the data path,
        // so the scene opens in its guided first run.
        var play = new Play(tutorialDone: false);
        // B is not the guided first tap, so it puts nothing in the input; A, C, B, D then
        // completes the first word.
        play.Do("click Start", "wait 4", "click WordBtnB");
        Assert.Equal("", Play.Text("Input"));

        play.Do("click WordBtnA", "click WordBtnC", "click WordBtnB", "click WordBtnD", "wait 3");
        Assert.Contains("Word: 游戏", play.screen);
        Assert.Contains("Score: 1", play.screen);

        // Two correct taps, then a full answer begun again from the first component: the input
        // stays as the two taps left it.
        play.Answer(2);
        var input = Play.Text("Input");
        play.Answer();
        Assert.Equal(input, Play.Text("Input"));
        play.Do("click Clear");
        Assert.Equal("", Play.Text("Input"));

        play.Answer();
        play.Do("wait 2.5");
        Assert.Contains("Score: 2", play.screen);
        // The second score shows the Hint6 text and starts the game music; the banner appears only
        // 3 s later.
        Assert.Contains("Hint6: ", play.screen);
        Assert.Contains("[audio] GameMusic plays game", play.Log);
        Assert.EndsWith("shown: ", play.screen);
        Assert.EndsWith("shown: Banner", play.Do("wait 3"));

        // Relaunching on the same data repeats neither the hints nor the guided word.
        play.Launch();
        play.Do("click Start", "wait 1.5");
        Assert.DoesNotContain("Hint", play.screen);
        Assert.DoesNotContain("妹妹", play.screen);
    }

    [Fact]
    public void RoundTakesComponentsInWritingOrder() {
        var play = new Play();
        play.Do("click Start", "wait 1.5");
        var word = Play.Text("Word");
        // Reads the component that a button carries.
        string Label(char button) => GameObject.Find("WordBtn" + button).GetComponent<GameButtonScript>().word;
        var letters = GameManager.instance.database.First(q => q.result == word).letters;
        // Both sides are sorted, so this checks only that the four buttons hold the word's
        // components, not their order.
        Assert.Equal(letters.OrderBy(l => l), "ABCD".Select(Label).OrderBy(l => l));

        play.Do("click WordBtnA");
        Assert.Equal(Label('A'), Play.Text("Input"));
        // After A, tapping B and then A leaves only B's component in the input.
        play.Do("click WordBtnB", "click WordBtnA");
        Assert.Equal(Label('B'), Play.Text("Input"));
        play.Do("click Clear");
        Assert.Equal("", Play.Text("Input"));

        // Components in reverse order shake Place instead of scoring.
        play.Answer(reversed: true);
        Assert.Contains("[anim] Place Shake", play.Log);
        play.Do("click Clear");
        play.Answer();
        // A correct answer scores within 1.7 s, plays the particles and appends the word to
        // cache.txt.
        Assert.Contains("Score: 1", play.Do("wait 1.7"));
        Assert.Contains("[particles] Particle", play.Log);
        Assert.Contains(word, File.ReadAllText(Path.Combine(play.data, "cache.txt")));
        // The solved word is still shown at 1.7 s and has been replaced by 2.3 s.
        Assert.Equal(word, Play.Text("Word"));
        play.Do("wait 0.6");
        Assert.NotEqual(word, Play.Text("Word"));
    }

    [Fact]
    public void CountdownEndsTheGameWithScoresAndEveryFifthGoodGameAsksForReview() {
        var play = new Play();
        // GoCount starts at 4. The first game, with score 1, opens no store page; the next, with
        // score 5, does.
        PlayerPrefs.SetInt("GoCount", 4);
        play.Game(1);
        // The countdown animates blocks from Block10 down to Block0.
        Assert.Contains("[anim] Block10 Go", play.Log);
        Assert.Contains("[anim] Block0 Go", play.Log);
        play.Do("click AdNo", "wait 1");
        Assert.Contains("NewRecord: 新纪录！", play.screen);
        Assert.Contains("ResultText: 最终得分 1  最高得分 1", play.screen);
        Assert.Contains("Answer: 正确答案", play.screen);
        Assert.Contains("[social] score 1 on com.momo.five", play.Log);
        Assert.DoesNotContain("[open]", play.Log);

        play.Do("click Again");
        Assert.EndsWith("shown: ", play.screen);
        play.Game(5);
        play.Do("click AdNo", "wait 1");
        Assert.Contains("[open] market://details?id=com.momo.five", play.Log);

        play.Do("click Again");
        // A score-0 game leaves the best score at 5 on the game-over screen.
        play.Game(0);
        play.Do("click AdNo");
        Assert.Contains("Title: 游戏结束", play.screen);
        Assert.Contains("最高得分 5", play.screen);
    }

    [Fact]
    public void RewardedVideoRevivesOncePerGame() {
        var play = new Play();
        // Thirteen seconds without an answer end the countdown, and the video offer appears.
        play.Do("click Start", "wait 13");
        Assert.Contains("VideoOffer", play.screen);
        play.Do("click AdYes", "wait 10.5");
        Assert.Contains("[ads] rewardedVideo played", play.Log);
        Assert.Contains("Word: ", play.screen);

        // 1.5 s later the timer runs out again; this time there is no offer and the results show.
        play.Do("wait 1.5");
        Assert.DoesNotContain("VideoOffer", play.screen);
        Assert.Contains("ResultText", play.screen);
    }

    [Fact]
    public void PauseResumeAndRestartFillTheProgressAndReportAchievements() {
        var play = new Play();
        // Before the relaunch, 400 distinct characters from U+4E00 upward fill the cache.
        File.WriteAllText(Path.Combine(play.data, "cache.txt"), string.Concat(Enumerable.Range(0, 400).Select(i => (char)(0x4E00 + i))));
        play.Launch();
        play.Do("click Start", "wait 1.5");
        for (int i = 0; i < 5; i++) {
            play.Answer();
            play.Do("wait 2.5");
        }
        Assert.Contains("[social] achievement com.momo.five.t5", play.Log);

        // After 20 s of pause the text shows score 5 with a best record still at 0.
        play.Do("click Pause", "wait 20");
        Assert.Contains("PauseText: 当前得分: 5 最高纪录: 0", play.screen);
        // Resume keeps the game paused for a short delay: it is still paused at 0.4 s and running
        // by 0.6 s.
        play.Do("click Resume", "wait 0.4");
        Assert.True(Game.instance.isPaused);
        play.Do("wait 0.2");
        Assert.False(Game.instance.isPaused);

        // After Restart and 1.2 s, progress reads 205/12 and the bar width is 205 / 12 * 110,
        // about 1879.17, checked to two decimals; the 200 achievement is reported and the score is
        // back to 0.
        play.Do("click Pause", "click Restart", "wait 1.2");
        Assert.Contains("Progress: 已完成205/12词", play.screen);
        Assert.Equal(205 / 12f * 110, GameObject.Find("ProgressBar").GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.Contains("[social] achievement ACHIEVEMENT_ID_200", play.Log);
        Assert.Equal("0", Play.Text("Score"));
    }

    [Fact]
    public void SetupSwitchesAreRememberedAndRestoreIsForIOS() {
        var play = new Play();
        // The Linux player has no Restore button; switching Sound and Music off sets both mixer
        // volumes to -100.
        play.Do("click Setup", "click Restore", "click Sound", "click Music");
        Assert.DoesNotContain("Progress", play.screen);
        Assert.Contains("(no Restore to press)", play.Log);
        Assert.Contains("[mixer] sfxVolume -100", play.Log);
        Assert.Contains("[mixer] musicVolume -100", play.Log);
        Assert.Contains("Progress", play.Do("click SetupBack"));

        // Relaunching as iPhone keeps both switches off and gives the Restore label the text 更多游戏.
        play.Launch(RuntimePlatform.IPhonePlayer);
        Assert.False(GameManager.instance.isSoundOn);
        Assert.False(GameManager.instance.isMusicOn);
        Assert.Contains("RestoreLabel: 更多游戏", play.Do("click Setup"));
    }

    [Fact]
    public void AlertClosesAndEscapeQuits() {
        var play = new Play();
        // The alert shows after one zero-length wait and closes with DialogClose.
        GameManager.instance.Alert("网络错误");
        Assert.Contains("DialogText: 网络错误", play.Do("wait 0"));
        Assert.EndsWith("shown: Dialog", play.screen);
        Assert.EndsWith("shown: ", play.Do("click DialogClose"));

        // Escape sets Application.quitting.
        play.Do("key Escape");
        Assert.True(Application.quitting);
    }
}
