using UnityEngine;

/// <summary>
/// Animator state exit hook that runs Fighter actions, picked per state by flags.
/// </summary>
public class CameraAnimationEvents : StateMachineBehaviour
{
    public bool resetTimeScale; 
    public bool backgroundSlide;
    public bool ZoomBack; 

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
       
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Each flag runs on its own, so a state can trigger several Fighter actions in this order.
        if (backgroundSlide) Fighter.SlideDone();
        if (resetTimeScale) Fighter.ResetTimescale();
        if (ZoomBack) Fighter.ZoomBack();
    }
 }
