/*
 * A trigger point that, on entry, starts the animation of the TieciObs on its grandparent and then
 * disables itself, so it fires once.
 */
using UnityEngine;

namespace SolbeTro
{
    public class TieciAnimTrrigerPoint : ItemTrrigerPoint
    {
        private TieciObs tieciObs;

        public override void TrrigerEnter()
        {
            base.TrrigerEnter();
            // If no TieciObs sits two levels up, the point stays active and can fire again.
            if ((tieciObs = this.transform.parent.parent.GetComponent<TieciObs>()) != null)
            {
                tieciObs.StartTieciAnim();
                gameObject.SetActive(false);//触发一次之后就关掉触发点
            }
        }

    }
}
