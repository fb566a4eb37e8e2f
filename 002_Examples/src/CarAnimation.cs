/*
 * On entering its animator state, sets the shared steer direction that CarAnim reads.
 */
using UnityEngine;

public class CarAnimation : StateMachineBehaviour
{
    public SteerDestination destination;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        CarAnim.destination_static = destination;
    }
}
