/*
 * Runs as a behaviour on the character's Animator states. It forwards each state enter and exit to
 * the AnimatorManager that AnimatorManager.Init assigned, and handles the sound and reset for
 * shows driven by the ShowType parameter.
 */
using System;
using UnityEngine;

namespace SolbeTro
{
    public class AnimatorStateCallBack : StateMachineBehaviour
    {
        [HideInInspector]
        public AnimatorManager animatorController;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animatorController != null)
            {
                animatorController.MotionEnterHandler(stateInfo.shortNameHash);
            }
            // During a show, the sound is chosen by the name of the next clip on this layer. A
            // name matching a SoundName member plays that sound, an unmatched name falls back to
            // G_Jump, and G_Null plays nothing.
            if (animator.GetInteger("ShowType") > 0)
            {
                AnimatorClipInfo[] clipInfos = animator.GetNextAnimatorClipInfo(layerIndex);
                string animName = clipInfos[0].clip.name;
                AudioManger.SoundName soundName;
                try
                {
                    soundName = (AudioManger.SoundName)Enum.Parse(typeof(AudioManger.SoundName), animName);
                }
                catch (Exception)
                {
                    soundName = AudioManger.SoundName.G_Jump;
                }
                if (soundName != AudioManger.SoundName.G_Null)
                {
                    AudioManger.Instance.PlaySound(soundName);
                }
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animatorController != null)
            {
                animatorController.MotionExitHandler(stateInfo.shortNameHash);
            }
            // Any state exit during a show clears ShowType, so RandomShow can pick again.
            // Otherwise, leaving the Start state begins forward movement, which stops the idle
            // fidgets.
            if (animator.GetInteger("ShowType") > 0)
            {
                animator.SetInteger("ShowType", 0);
            }
            else if (stateInfo.IsName("Start") && animatorController != null)
                animatorController.IsMoveForward = true;
        }
    }
}
