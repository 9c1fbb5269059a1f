/*
 * Fills the game-over screen in two steps. UpdateUI0 compares the round's score with the stored
 * best, saves a new best, chooses the title, reports the best score and writes the score text.
 * UpdateUI1, invoked by the camera's OnResuleDone animation event, plays the chosen title
 * animation and sets the ad flag. isNewHigh and cacheScore carry UpdateUI0's results forward, so
 * it must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour {
    public static GameOverUI instance;

    public GameObject textObj;
    public GameObject newHighEffect;
    public GameObject hint;

    public GameObject overTitle;
    public GameObject newRecordTitle;

    private bool isNewHigh;
    private int cacheScore;

    public static bool shouldShowAd;

    void Awake() {
        instance = this;
    }


    public void UpdateUI0() {
        isNewHigh = false;
        // Strictly greater, so equalling the best is not a new record.
        if (Game.instance.score > GameManager.instance.bestScore) {
            isNewHigh = true;
            GameManager.instance.bestScore = Game.instance.score;

            overTitle.SetActive(false);
            newRecordTitle.SetActive(true);
        }
        else {
            overTitle.SetActive(true);
            newRecordTitle.SetActive(false);
        }

        // report
        Functions_Native.ReportScore(GameManager.instance.bestScore);

        cacheScore = Game.instance.score;
        string str = "最终得分\n";
        str += Game.instance.score + "\n\n";

        str += "最高得分\n";
        str += GameManager.instance.bestScore;

        textObj.GetComponent<Text>().text = str;

    }

    int tempScore { get; set; }

    public void UpdateUI1() {
        if (isNewHigh) {
            PlayNewHighEffect();
            newRecordTitle.GetComponent<Animator>().SetTrigger("PlayRecord");
        }
        else {
            overTitle.GetComponent<Animator>().SetTrigger("Play");
        }

        // Only rounds scoring 5 or more read shouldReview, so only those advance its five-read
        // counter.
        if (cacheScore >= 5) {
            shouldShowAd = true;

            if (GameManager.instance.shouldReview) {
                Functions_Native.Review();
            }
        }
        else {
            shouldShowAd = false;
        }
    }


    public void PlayNewHighEffect() {
        newHighEffect.SetActive(true);
        // Stopping before playing restarts the particles from the start even if a previous burst
        // is still running.
        newHighEffect.GetComponent<ParticleSystem>().Stop();
        newHighEffect.GetComponent<ParticleSystem>().Play();
    }
}
