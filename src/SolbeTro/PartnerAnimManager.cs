/*
 * Drives the partner's Animator with triggers, so Init must run first to find the Animator. Enter
 * starts a loop that fires ShowTrigger, waits a random 6 to 8 seconds and restarts itself. Each
 * restart stops the previous run, so only one loop is active at a time.
 */
using UnityEngine;
using System.Collections;

namespace SolbeTro
{
	public class PartnerAnimManager : MonoBehaviour
	{
		Animator anim;

		public void Init()
		{
			anim = GetComponentInChildren<Animator>();
		}

		public void Enter()
		{
			ShowRepeat();
		}

        void ShowRepeat()
        {
            StopCoroutine("ShowAnimRepeatIE");
            StartCoroutine("ShowAnimRepeatIE");
        }

        IEnumerator ShowAnimRepeatIE()
        {
            anim.SetTrigger("ShowTrigger");
            yield return new WaitForSeconds(Random.Range(6f, 8f));
            ShowRepeat();
        }

        public void Fly()
		{
			anim.SetTrigger("FlyTrigger");
        }

		public void Attack()
		{
			anim.SetTrigger("AttackTrigger");
        }

		public void Help()
		{
			anim.SetTrigger("HelpTrigger");
        }
    }
}
