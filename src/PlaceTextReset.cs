/*
 * Attached to an animator state. Entering it resets the game timer and sends the game canvas its
 * Out trigger; leaving it resets the game and sends In, so the reset falls between the two
 * triggers.
 */
using UnityEngine;

public class PlaceTextReset : StateMachineBehaviour {

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        GameManager.instance.game.GetComponent<Game>().ResetTimer();
        GameCanvasAnimationController.instance.GetComponent<Animator>().SetTrigger("Out");
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        GameManager.instance.game.GetComponent<Game>().Reset();
        GameCanvasAnimationController.instance.GetComponent<Animator>().SetTrigger("In");
    }
}
