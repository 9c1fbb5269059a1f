/*
 * When enabled, moves this element to newPos if Core reports the player is banner-free; otherwise
 * its position is left as it is.
 */
using UnityEngine;

public class Placement : MonoBehaviour {

    public Vector2 newPos;

    void OnEnable() {
        if (Core.instance.isBannerFree) {
            GetComponent<RectTransform>().anchoredPosition = newPos;
        }
    }

}
