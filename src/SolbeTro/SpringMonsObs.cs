/*
 * A monster the role bounces off. Being trodden makes it a tread kill and kills it, then launches
 * the role toward targetPosition along an arc set by curveValue over springTime.
 */
using UnityEngine;

namespace SolbeTro
{
    //弹跳怪物障碍
    public class SpringMonsObs : MonsterObs
    {
        public Transform targetPosition;//目标位置
        public float curveValue = 0.6f;//弧线值
        public float springTime = 0.2f;//弹射时间

        public override void BeTread()
        {
            base.BeTread();
            // Set before BeKill, so the kill is graded Prefect and takes the tread exit.
            isTreadMons = true;
            BeKill();
            RoleController.Instance.GoToTarget(targetPosition.position, curveValue, springTime, RoleController.SpringType.Persistent, true);
        }
    }
}
