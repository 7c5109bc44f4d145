/*
 * A monster that stays put: Init starts its move animation, and its find and attack colliders do
 * nothing, so no parry or attack reaction plays.
 */
using UnityEngine;

namespace SolbeTro
{
    //静止怪物障碍
    public class StayMonsterObs : MonsterObs
    {
        public override void Init()
        {
            base.Init();
            monsterAnimator.Move();
        }

        //被发现
        public override void FindCollider()
        {

        }

        //攻击碰撞
        public override void AttackCollider()
        {

        }

    }
}
