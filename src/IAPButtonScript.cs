/*
 * Hides this button and its container at startup when the target market is Amazon.
 */
using UnityEngine;

public class IAPButtonScript : MonoBehaviour {

    public GameObject container;

    private void Start() {
        if(Settings.instance.target == TargetMarket.Amazon) {
            gameObject.SetActive(false);
            container.SetActive(false);
        }
    }
}
