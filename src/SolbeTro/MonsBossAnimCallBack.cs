/*
 * Animator state callback that counts how many times in a row the boss enters a Show2 state and
 * writes that count to the Show2Times parameter. The count resets to 0 when a run state starts.
 */
using UnityEngine;

namespace SolbeTro
{
    public class MonsBossAnimCallBack : StateMachineBehaviour
    {
        [HideInInspector]
        public MonsterBossObs monsBoss;

        // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Relies on MonsterBossObs.Init having set monsBoss.
            if (stateInfo.IsName("Show2")|| stateInfo.IsName("Show2Temp"))
            {
                monsBoss.Show2AnimPlayTimes++;
                animator.SetInteger("Show2Times", monsBoss.Show2AnimPlayTimes);
            }
            else if (stateInfo.IsName("Run_forward") || stateInfo.IsName("Run_back"))
            {
                monsBoss.Show2AnimPlayTimes = 0;
                animator.SetInteger("Show2Times", monsBoss.Show2AnimPlayTimes);
            }
        }
    }
}
