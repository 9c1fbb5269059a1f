/*
 * Handles camera animation events: OnStartEnd starts the game's second phase and OnResuleDone runs
 * the game-over screen's second UI step, while the other handlers do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainCameraScript : MonoBehaviour {

    public static MainCameraScript instance;

    void Awake() {
    }

    void OnStartBegin() {
    }

    void OnStartEnd() {
        Game.instance.StartPhase2();
    }

    void EnableMainStartText() {
    }
    void DisableMainStartText() {
    }
    void OnResuleDone() {

        GameOverUI.instance.UpdateUI1();
    }
}
