/*
 * Draws the main-menu progress bar as archived words out of the database total. UpdateUI switches
 * to main music and sizes the bar as that fraction of 110 units. When GameManager's flag is set,
 * it animates once from zero over 1.2 s with a running count and reports an achievement; otherwise
 * it sets the bar and text directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainInWorld : MonoBehaviour {
    public static MainInWorld instance;

    public GameObject startText;
    public GameObject progressBar;
    public GameObject progressText1;
    public GameObject progressText2;
    float progressWidth = 110;

    void Awake() {
        instance = this;
    }


    void Start() {
        UpdateUI();
    }

    public int wordCount { get; set; }

    public void UpdateUI() {

        GameManager.instance.PlayMusic(Music.Main);

        // Example: 300 characters are 150 words; with 600 questions that gives 0.25, so newWidth
        // becomes 27.5.
        float wordPercent = GameManager.instance.playerProgressFileContent.Length / 2f / GameManager.instance.database.Count;

        float newWidth = wordPercent * progressWidth;

        if (GameManager.instance.shouldPlayProgressBar) {

            GameManager.instance.shouldPlayProgressBar = false;
            SetProgressText("已完成0/ " + GameManager.instance.database.Count + "词");
            progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 28);

            wordCount = 0;

            int thisWordCount = GameManager.instance.playerProgressFileContent.Length / 2;

            float time = 1.2f;
            Go.to(progressBar.GetComponent<RectTransform>(), time, new GoTweenConfig().sizeDelta(new Vector2(newWidth, 28)));

            // Only the highest threshold reached is reported: 650 words reports the 600
            // achievement, and under 200 reports none.
            if (thisWordCount >= 1000) {
                Functions_Native.ReportAchievement("ACHIEVEMENT_ID_1000");
            } else if (thisWordCount >= 800) {
                Functions_Native.ReportAchievement("ACHIEVEMENT_ID_800");
            }
            else if (thisWordCount >= 600) {
                Functions_Native.ReportAchievement("ACHIEVEMENT_ID_600");
            }
            else if (thisWordCount >= 400) {
                Functions_Native.ReportAchievement("ACHIEVEMENT_ID_400");
            }
            else if (thisWordCount >= 200) {
                Functions_Native.ReportAchievement("ACHIEVEMENT_ID_200");
            }


            // intProp drives the wordCount property by name, and onUpdate rewrites the text at
            // each step, ending at thisWordCount.
            Go.to(this, time, new GoTweenConfig()
                .intProp("wordCount", thisWordCount).onUpdate((obj) => {
                    SetProgressText("已完成" + wordCount + "/" + GameManager.instance.database.Count + "词");
                }));
        }
        else {
            // With no progress the bar is still drawn 1 unit wide.
            if (newWidth == 0) {
                newWidth = 1;
            }

            string text = "已完成" + GameManager.instance.playerProgressFileContent.Length / 2 + "/" + GameManager.instance.database.Count + "词";
            progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, 28);

            SetProgressText(text);
        }
    }


    /// <summary>
    /// Both Text objects always show the same string.
    /// </summary>
    void SetProgressText(string text) {
        progressText1.GetComponent<Text>().text = text;
        progressText2.GetComponent<Text>().text = text;
    }

}
