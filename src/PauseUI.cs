/*
 * Writes the current score and the best score into the pause panel's text each time UpdateUI is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour {
    public static PauseUI instance;

    public GameObject textObj;

    void Awake() {
        instance = this;
    }

    public void UpdateUI() {

        string str = "当前得分: " + Game.instance.score + "\n";

        str += "最高纪录: " + GameManager.instance.bestScore;

        textObj.GetComponent<Text>().text = str;
    }
}
