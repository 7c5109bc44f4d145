/*
 * One of several kill zones around the role. Each stamps its own killTypeCheck on a monster whose
 * Item-tagged collider enters and queues it in MonsterCheck. On exit it sets the monster back to
 * KillType.None and unqueues it. The kill type used later is therefore the one of the zone last
 * entered or exited.
 */
using UnityEngine;

namespace SolbeTro
{
    public class MonsterColliderCheck : MonoBehaviour
	{
		public KillType killTypeCheck;

		public MonsterCheck monsterCheck;
       
        void OnTriggerEnter(Collider col)
        {
			if (col.CompareTag("Item"))
			{
                MonsterObs monsterObs = null;
                // The monster is searched on the collider's object and its ancestors.
                if ((monsterObs = col.transform.GetComponentInParent<MonsterObs>())!=null)
                {
                    monsterObs.killType = killTypeCheck;
					monsterCheck.AddMonsterToKill(monsterObs);
					monsterObs.PlayFightEffect();
					
                }
			}
        }

		void OnTriggerExit(Collider col)
		{
			if (col.CompareTag("Item"))
			{
                MonsterObs monsterObs = null;
                if ((monsterObs = col.transform.GetComponentInParent<MonsterObs>()) != null)
				{
					monsterObs.killType = KillType.None;
					monsterCheck.RemoveMonsterFromList(monsterObs);
                }
			}
		}
    }
}
