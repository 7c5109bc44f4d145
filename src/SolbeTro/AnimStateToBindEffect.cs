/*
 * An animator state behaviour: when a state it is attached to exits, it finds AnimBindEffect on
 * the animator's object and hides its effects. Entering a state does nothing.
 */
using UnityEngine;

namespace SolbeTro
{
    public class AnimStateToBindEffect : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var bind = animator.GetComponent<AnimBindEffect>();
            if (bind)
            {
                bind.HideAnimEffect();
            }
        }
    }
}
