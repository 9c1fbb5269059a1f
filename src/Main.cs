/*
 * Runs the main menu. Awake reveals the scene by fading a full-screen mask to transparent over 0.5
 * s after a 0.5 s delay, then disables it. Start sets the leaderboard icon, and each enable hides
 * the banner ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main : MonoBehaviour {
    public static Main instance;

    public GameObject leaderboardBtn;
    public GameObject leaderboardIcon;
    public GameObject soundBtn;

    public Sprite gameCenterIcon;
    public Sprite googleGameIcon;


    public GameObject startText;

    public GameObject mask;


    void Awake() {

        instance = this;

        mask.SetActive(true);
        Color c = mask.GetComponent<Image>().color;
        c.a = 0;
        // The tween target is a copy of the mask color with alpha 0; disabling the mask on
        // completion stops it covering the menu.
        Go.to(mask.GetComponent<Image>(), 0.5f, new GoTweenConfig().setDelay(0.5f).colorProp("color", c).onComplete((obj) => {
            mask.SetActive(false);
        }));
    }

    void Start() {
        leaderboardBtn.SetActive(false);
        leaderboardIcon.GetComponent<Image>().sprite = googleGameIcon;
        leaderboardBtn.SetActive(true);
    }


    void OnEnable() {
        Functions_Native.HideBannerAD();
    }

}
