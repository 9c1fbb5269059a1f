/*
 * In-game UI singleton that hides itself on Awake and fades in and out through Animator triggers.
 */
using UnityEngine;

public class GameUIScript : MonoBehaviour {

    public static GameUIScript instance;

    void Awake() {
        // The object must start active so that Awake runs and sets instance.
        this.gameObject.SetActive(false);
        instance = this;
    }

    public void FadeIn() {
        GetComponent<Animator>().SetTrigger("In");
    }

    public void FadeOut() {
        GetComponent<Animator>().SetTrigger("Out");
    }
}
