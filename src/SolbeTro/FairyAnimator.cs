/*
 * Plays a victory animation by setting a trigger on an Animator found among its children.
 */
using UnityEngine;

namespace SolbeTro
{
    public class FairyAnimator : MonoBehaviour
    {
        Animator anim;

        void Awake()
        {
            anim = GetComponentInChildren<Animator>();
        }

        public void Victory()
        {
            anim.SetTrigger("VictoryTrriger");
        }
    }
}
