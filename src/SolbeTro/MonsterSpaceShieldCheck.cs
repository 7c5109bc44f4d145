/*
 * In boss space, destroys what touches this trigger: a monster gets a perfect kill with its
 * rewards, and an obstacle is knocked away. Outside boss space it does nothing.
 */
using UnityEngine;

namespace SolbeTro
{
	public class MonsterSpaceShieldCheck : MonoBehaviour
    {
        ObstacleBase obstacle;
        MonsterObs monster;
        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Item"))
            {
                // Both lookups use only the collider's direct parent. The monster lookup comes
                // first, so an object with a MonsterObs is never treated as an obstacle, even
                // outside boss space.
                if ((monster = col.transform.parent.GetComponent<MonsterObs>()) != null)
                {
                    if (MonoSingletonBase<GameInfo>.Instance.isBossSpace)
                    {
                        monster.killType = KillType.Prefect;
                        monster.BeKill();
                        monster.SuccessKillAddValue();
                    }
                }
                else if((obstacle = col.transform.parent.GetComponent<ObstacleBase>())!=null)
                {
                    if (MonoSingletonBase<GameInfo>.Instance.isBossSpace)
                        obstacle.AttackAway();
                }
            }
        }
    }
}
