using UnityEngine;

/// <summary>
/// Calls Fighter.QuestStart when its animator state is entered or exited, depending on mode.
/// </summary>
public class QuestTestAnimationEvent : StateMachineBehaviour {

	public AnimationStateMode mode = AnimationStateMode.Enter ;
	public FighterState damagingKind = FighterState.ToBeatDown ;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		if ( mode != AnimationStateMode.Enter ) 
			return ;

		// true on state enter; the exit call passes false.
		Fighter.QuestStart ( true , damagingKind ) ;
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		if ( mode != AnimationStateMode.Exit ) 
			return ;

		Fighter.QuestStart ( false , damagingKind ) ;

	}
}
