/*
 * When the player enters this monster's trigger, it throws a burst of FlyCutter obstacles from the
 * ItemsPool. This happens at most once per Init and never in boss space. SetData reads the cutter
 * damage from MonsterData, and each spawned cutter gets that damage before Launch starts it
 * moving.
 */
using System.Collections;
using CustomET;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class AiLeiMonsterObs : MonsterObs
    {
        public int flyCutterHurt;
        public int cutterCount = 4;

        private bool isFired;
        private float timeRate = 10000;

        public override void Init()
        {
            base.Init();
            isFired = false;
        }

        public override void SetData()
        {
            base.SetData();
            flyCutterHurt = CsvDataBase<MonsterData>.Instance.GetCutterHurt(itemDataId);
        }

        /// <summary>
        /// Fetches the pool before the first IERunCutter uses it, then starts one cutter every 0.5
        /// s. With cutterCount 4, the cutters spawn at about 0.3, 0.8, 1.3 and 1.8 s after the
        /// trigger.
        /// </summary>
        IEnumerator LuanchFlyCutter()
        {
            if (pool == null) {
                pool = PoolManager.Pools["ItemsPool"];
            }
            for (int i = 0; i < cutterCount; i++) {
                StartCoroutine(IERunCutter());
                yield return new WaitForSeconds(.5f);
            }
        }

        IEnumerator IERunCutter()
        {
            monsterAnimator.Attack();
            yield return new WaitForSeconds(0.3f);
            Transform cutterTran = pool.Spawn("FlyCutter");
            cutterTran.parent = transform.parent;
            cutterTran.position = transform.position + new Vector3(-1, 3, 0);
            FlyCutterObs flyCut = cutterTran.GetComponent<FlyCutterObs>();
            flyCut.hurt = flyCutterHurt;
            flyCut.Launch();
        }


        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Player")) {
                if (MonoSingletonBase<GameInfo>.Instance.isBossSpace || isFired) {
                    return;
                }
                StartCoroutine("LuanchFlyCutter");
                isFired = true;
            }
        }
    }
}
