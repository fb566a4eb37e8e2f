/*
 * Forwards animator state entry and exit to static Fighter calls, picking the call from flags set
 * on each state. On entry, specialPistol, upElevator, downElevator and Shoot are checked in that
 * order, and the first flag that is set wins. If none is set, the state value goes to the enemy
 * entry call or the player entry call. On exit, elevator states only end the elevator, while
 * exitSpecials and exitCombo can both act.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class FighterAnimations : StateMachineBehaviour
{
    public BeatingPart state;
    public bool isEnemy;
    public bool disableDamageAnimation;
    public bool disableBodyParts;
    public bool exitSpecials;
    public bool exitCombo;
    public bool Shoot;
    public bool EnemyWalking;
    public bool endElevator;
    public bool upElevator;
    public bool downElevator;
    public bool specialPistol;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (specialPistol)
        {
            Fighter.Special_Pistol();
            return;
        }

        if (upElevator)
        {
            Fighter.UpElevator();
            return;
        }

        if (downElevator)
        {
            Fighter.DownElevator();
            return;
        }

        if (Shoot)
        {
            Fighter.Shoot();
            return;
        }

        if (isEnemy)
        {
            // For enemy walking states, only the walking flag is set, and state and both disable
            // flags are ignored.
            if (EnemyWalking)
            {
                Fighter.enemyWalking = true;
            }
            else
            {
                Fighter.EnterEnemyState(state, disableBodyParts, disableDamageAnimation);
            }
        }
        else
        {
            Fighter.EnterState(state);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (upElevator || downElevator)
        {
            Fighter.EndElevator();

            return;
        }

        if (exitSpecials)
        {
            Fighter.ExitSpecials();
        }

        if (exitCombo)
        {

            Fighter.haveToChangeEnemyState = true;
        }
    }
}
