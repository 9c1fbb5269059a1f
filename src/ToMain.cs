/*
 * Animator state behaviour that refreshes the main UI every time its state is entered.
 */
using UnityEngine;

public class ToMain : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		MainInWorld.instance.UpdateUI();
    }

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
