using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// Marks a monster as attacking during the Attack state and holds its movement tweens.
    /// </summary>
    public class MonsterAniCallBack : StateMachineBehaviour
    {
        [HideInInspector]
        public MonsterObs mons;

        // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The monster is filled in elsewhere; until then the callbacks do nothing.
            if (mons == null)
                return;
            if (stateInfo.IsName("Attack"))
            {
                mons.isAttacking = true;
                mons.SetAnimPauseState(true);
            }
        }

        // OnStateExit is called before OnStateExit is called on any state inside this state machine
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (mons == null)
                return;
            if (stateInfo.IsName("Attack"))
            {
                mons.isAttacking = false;
                mons.SetAnimPauseState(false);
            }
        }
    }
}
