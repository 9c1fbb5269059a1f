/*
 * Sets a fixed label on this object's Text at Awake, replacing any text set in the editor.
 */
using UnityEngine;

public class RestoreScript : MonoBehaviour {

    void Awake() {
        GetComponent<UnityEngine.UI.Text>().text = "更多游戏";
    }
}
