/*
 * Breakable helper that reacts the same way to a hit, a kill or a final hit. It plays its
 * animation, counts a snowman break for missions and adds coin and score bonuses. It then asks
 * KillHelperCheck for an area kill, shows an effect and recycles itself 0.55 s later.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class KillHelperObs : ObstacleBase
    {
		private Animator anim;
		/// <summary>砍倒的持续时间</summary>
		public float KillDuration = 0.2f;
		/// <summary>砍倒的范围</summary>
		public float killDistanse = 3;
		
        public override void Init()
		{
			base.Init();
			Transform model = ExtensionTool.FindChildByName(this.transform, "Model");
			if (model != null)
			{
				anim = model.GetChild(0).GetComponent<Animator>();
				Animator holderAnim = model.GetComponent<Animator>();
				if (holderAnim != null)
				{
					anim.runtimeAnimatorController = holderAnim.runtimeAnimatorController;
					Destroy(holderAnim);
				}				
			}
			if(anim != null)
				anim.ResetTrigger("Play");
        }

		public override KillType BeKill()
		{
            GetItem();
			return KillType.None;
		}
		public override void FinalHit()
        {
            GetItem();
		}
        public override void GetItem()
		{
			base.GetItem();
            if(anim != null)
				anim.SetTrigger("Play");
			MonoSingletonBase<GameInfo>.Instance.MissionCheck.BreakSnowmanCounts++;
            // Bonus amounts come from PropertyAdd and are cut to whole numbers before being added.
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_coin_snowman);
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_snowman);

			// A killDistanse of 0 falls back to 0.3 s over a range of 4; otherwise the inspector
			// values are passed. Both calls pass a zero vector.
			if (killDistanse == 0) {
                KillHelperCheck.Instance.KillHelperTrriger(0.3f, 4, new Vector3());
			}
			else {
                KillHelperCheck.Instance.KillHelperTrriger(KillDuration, killDistanse, new Vector3());
			}
            ItemEffect.Instance.PlayItemEffect(this.transform.position, "Sw_Xueren", 4, false);
            Invoke("Recycle", 0.55f);
            
        }
    }
}
