/*
 * Shows the restore button only when running on an iPhone player, checked each time the help panel
 * is enabled.
 */
using UnityEngine;


public class Help : MonoBehaviour {

    public GameObject backText;
    public GameObject restoreText;
    public GameObject soundText;
    public GameObject restoreBtn;

    void OnEnable() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            restoreBtn.SetActive(true);
        }
        else {
            restoreBtn.SetActive(false);
        }
    }
}
