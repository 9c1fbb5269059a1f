/*
 * Panel singleton that hides itself on Awake; it must start active for instance to be set.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetupScript : MonoBehaviour {

    public static SetupScript instance;

    void Awake() {
        this.gameObject.SetActive(false);
        instance = this;
    }
}
