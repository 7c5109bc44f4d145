/*
 * Drives a pooled monster obstacle. Init resets the kill state and loads HP from the current
 * level, and collider callbacks parry, attack or hurt the role. BeKill grades the kill, drops
 * items, plays effects and chooses how the monster leaves the scene. Each death-animation path
 * tweens the monster, waits 0.3 s, plays a burst and despawns it to the pool. SuccessKillAddValue
 * turns killType into score and clears isActive, so a monster scores at most once per Init. Pause
 * events pause and resume this transform's tweens and the shared BeAttackTween id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using CustomET;

namespace SolbeTro
{
    //怪物障碍
    public class MonsterObs : ObstacleBase
    {
        /// <summary>
        /// Small and Big read different HP sources in Init. In BeAttack, Small gets the short push
        /// and every other form gets the long one.
        /// </summary>
        public FormType formType;//形态
        public MonsterAnimator monsterAnimator;
        /// <summary>
        /// Only SLM and Cactus get a death sound and a mission counter in BeKill, and only SLM gets
        /// the tread bonus.
        /// </summary>
        public MonsterType monsterType = MonsterType.SLM;//怪物类型
        /// <summary>
        /// Init overwrites this for Small and Big forms, so the inspector value lasts only for
        /// other forms.
        /// </summary>
        public float MonsHP = 100f;//怪物血量

        public ParticleSystem findEffect, fightEffect;//发现特效，战斗中特效
        public Transform monsterBody;
        public Vector3 beAttackPos;//本身被攻击的位置点
        /// <summary>
        /// Not read in this class; the PauseEvent of MoveMonsObs and StandMonsObs returns early
        /// while it is set.
        /// </summary>
        public bool isAttacking;//是否正在被攻击   

        /// <summary>
        /// Init clears it; when it is true, BeKill grades the kill as Prefect.
        /// </summary>
        [HideInInspector]
        public bool isHelperKilled = false;//是否被QTE杀死

        /// <summary>
        /// In this class, BeKill only ever raises it to Prefect and Init resets it to None;
        /// SuccessKillAddValue reads it to choose the scoring rule.
        /// </summary>
        public KillType killType;//敌人被杀死的类型

        public ParticleSystem attackParticle;//被攻击受伤特效

        private void OnEnable()
        {
            // Subscribing on enable and unsubscribing on disable keeps a despawned monster out of
            // pause handling and stops a reused one from subscribing twice.
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        private void PauseEvent(bool isPuase)
        {
            if (isPuase)
            {
                // DOPause reaches the tweens that target this transform, while the id call pauses
                // every tween tagged BeAttackTween, on any monster.
                this.transform.DOPause();
                DOTween.Pause("BeAttackTween");
            }
            else
            {
                this.transform.DOPlay();
                DOTween.Play("BeAttackTween");
            }
        }

        /// <summary>
        /// 怪物出现的特效
        /// </summary>
        private void PlayFindEffect()
        {
            // Effects are optional on the prefab, so a missing one is skipped.
            if(findEffect == null)
                return;
            findEffect.gameObject.SetActive(true);   
            findEffect.Play();
        }

        /// <summary>
        /// 战斗环绕特效
        /// </summary>
        public void PlayFightEffect()
        {
            if(fightEffect == null)
                return;
            fightEffect.gameObject.SetActive(true);
            fightEffect.Play();
        }

        /// <summary>
        /// 停止战斗环绕特效
        /// </summary>
        private void StopFightEffect()
        {
            if(fightEffect == null)
                return;
            fightEffect.gameObject.SetActive(false);
            fightEffect.Stop();
        }

        /// <summary>
        /// 重新初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            //重置状态
            this.gameObject.SetActive(true);
            this.transform.localScale = Vector3.one;
            // Re-arms the monster, so collider callbacks, BeKill and scoring act on it again after
            // SuccessKillAddValue cleared the flag.
            isActive = true;
            // A pooled monster comes back ungraded, whatever killed it last time.
            killType = KillType.None;
            isHelperKilled = false;
            isTreadMons = false;

            if (monsterAnimator == null)
                monsterAnimator = GetComponentInChildren<MonsterAnimator>();

            //显示血条
            if (formType == FormType.Small)
            {
                // In common fights, HP is the first '|'-separated number of the level's Monster1
                // string, so "150|3" gives 150; other fight types use a fixed 100.
                MonsHP = (GlobalVarMgr.CurFightType == FightType.common) 
                            ? MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster1.ToArray<float>('|')[0] 
                            : 100;
            }
            else if (formType == FormType.Big)
            {
                // Big forms read Monster2 the same way, or use 200 outside common fights.
                MonsHP = (GlobalVarMgr.CurFightType == FightType.common) 
                            ? MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster2.ToArray<float>('|')[0] 
                            : 200;
            }

            // All three effects stay hidden until something triggers them: the find and fight
            // effects through their Play methods, and the hit particle through AttackCollider.
            if (findEffect != null)
                findEffect.gameObject.SetActive(false);
            if(fightEffect != null)
                fightEffect.gameObject.SetActive(false);
            if (attackParticle != null)
                attackParticle.gameObject.SetActive(false);
        }

        public virtual void StartAnimation()
        {
            
        }

        public virtual void SetAnimPauseState(bool pause)
        {

        }

        /// <summary>
        /// 监听怪物发现碰撞器
        /// </summary>
        public override void FindCollider()
        {
            // Once isActive is cleared, the collider does nothing.
            if (isActive == false)
                return;

            if (monsterAnimator != null)
                monsterAnimator.ParryAction();
            else
                Debug.LogWarning("monsterAnimator == null");
        }

        /// <summary>
        /// 监听怪物攻击碰撞器
        /// </summary>
        public override void AttackCollider()
        {
            if (isActive == false)
                return;
            // The monster does not react with an attack while KillHelperCheck reports its helper
            // state.
            if(KillHelperCheck.Instance.KillHelperState)
                return;

            monsterAnimator.Attack();

            // Shows the WanMeiTiShi effect at the monster, then the hit particle if the prefab has
            // one.
            ItemEffect.Instance.PlayItemEffect(this.transform.position,"WanMeiTiShi",0f);

            if(attackParticle != null)
            {
                attackParticle.gameObject.SetActive(true);
                attackParticle.Play();
            }
        }

        /// <summary>
        /// 监听怪物大跳被触发的碰撞器
        /// </summary>
        public virtual void GetGreatCollider()
        {

        }

        /// <summary>
        /// 监听角色获取碰撞器
        /// </summary>
        public override void GetItem()
        {
            // Runs when the role touches the monster: the role loses hurt HP and gets
            // TouchObstacle(true), unless the monster is inactive.
            if(isActive == false)
                return;

            StopFightEffect();

            AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_BeHurt);//角色受伤语音
            //受伤减少血量直接处理，不使用事件分发
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= hurt;
            RoleController.Instance.TouchObstacle(true);
        }

        //被角色攻击
        public void BeAttack()
        {
            // Kills any running BeAttackTween without completing it. The id is shared, so this
            // reaches every monster; a repeated hit restarts the push instead of stacking it.
            DOTween.Kill("BeAttackTween", false);
            if (formType == FormType.Small)
            {
                // Small forms are pushed 2 units along world x in 0.3 s and others 2.5 units; the
                // blendable move adds to any other move tween on the transform.
                transform.DOBlendableMoveBy(new Vector3(2, 0, 0), 0.3f).SetEase(Ease.Linear).SetId("BeAttackTween");
            }
            else
            {
                transform.DOBlendableMoveBy(new Vector3(2.5f, 0, 0), 0.3f).SetEase(Ease.Linear).SetId("BeAttackTween");
            }
        }

        //被杀
        public override KillType BeKill()
        {
            if (isActive == false)
                return KillType.None;
            //被QTE杀或者在踩怪状态下杀怪为完美杀死
            if (isHelperKilled || isTreadMons || MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsTianshenFuti || MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti)
            {
                // Only upgrades the grade: when none of these conditions holds, killType keeps
                // what it already holds.
                killType = KillType.Prefect;
            }

            DropItemMgr.Instance.DropItem_killMons(this);

            // Requires a child named BoxCollider that has a Collider; that child gives the spot
            // where the kill effects play.
            Collider col = transform.FindChild("BoxCollider").GetComponent<Collider>();
            beAttackPos = CalculationAttackPos(col);
            //注 天神下凡与雷电符咒消除怪物障碍时，会有特效
            if (MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsTianshenFuti)
            {
                ItemEffect.Instance.PlayItemEffect(beAttackPos + new Vector3(0.8f, 0, 0), "JN_tianshenxiafang",0f);
            }
            // A perfect kill in boss space plays the large effect and counts toward the boss-space
            // mission; every other kill plays Role_BaoDian.
            if (MonoSingletonBase<GameInfo>.Instance.isBossSpace && killType == KillType.Prefect)
            {
                ItemEffect.Instance.PlayItemEffect(beAttackPos, "JN_bossshouji_da",0f);
                MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCountsInBossSpace++;
            }
            else
            {
                ItemEffect.Instance.PlayItemEffect(beAttackPos, "Role_BaoDian",0f);
            }
            StopFightEffect();

            //力量符结合语音包音效打击特效
            if (monsterType == MonsterType.SLM)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Slm_Die);//移动怪死亡语音
                // A tread kill of an SLM adds the tread score and coin bonuses, counts the tread
                // and lets the role's skill check for HP recovery.
                if (isTreadMons)
                {
                    int bonusScore = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_tread);
                    int bonusCoin = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_coin_tread);
                    GameUIControl.Instance.ShowScoreAndCoin(bonusScore, bonusCoin);
                    MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += bonusScore;
                    MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += bonusCoin;

                    MonoSingletonBase<GameInfo>.Instance.MissionCheck.TreadSLMCounts ++;
                    
                    RoleController.Instance.roleSkill.TreadMonsRecoverHpCheck();
                }
            }
            else if (monsterType == MonsterType.Cactus)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Xrz_Die);//仙人掌死亡语音
                MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillCactusCounts++;
            }

            // Order of exits: boss space comes first, where Prefect flies toward the boss and
            // other grades fly to the side. Next, tread kills recycle at once, and a shielded role
            // that is not attacking knocks the monster away. Otherwise the monster flies off, so a
            // shielded but attacking role outside boss space gives DeadMoveXYAction.
            var isAttack = RoleController.Instance.isAttacking;
            var isShield = RoleController.Instance.isShield || RoleController.Instance.isOneceShield;
            if (MonoSingletonBase<GameInfo>.Instance.isBossSpace) //boss空间中的行为
            {
                if (killType == KillType.Prefect)
                {
                    DeadMoveToBoss();  
                }
                else
                {
                    DeadMoveToSide();
                }
            }
            else if (isTreadMons)
            {
                Recycle();
            }
            else if (!isAttack && isShield)
            {
                AttackAway();
            }
            else
            {
                DeadMoveXYAction();
            }

            // Returns None unless this kill was graded Prefect or killType was set before the
            // call.
            return killType;
        }

        private Vector3 CalculationAttackPos(Collider col)
        {
            // The transform position shifted right by half the collider's world-bounds width: a
            // collider at x 10 that is 2 wide gives x 11.
            return col.transform.position + Vector3.right * col.bounds.size.x / 2;
        }

        #region 死亡动画

        /// <summary>
        /// 怪播放死亡动画 并往Boss方向移动
        /// </summary>
        private void DeadMoveToBoss()
        {
            monsterAnimator.Dead();
            // StartCoroutine cannot run on an inactive object, so the coroutine starts only while
            // the monster is in the hierarchy.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("DeadMoveToBossRecycle");
            }
        }

        IEnumerator DeadMoveToBossRecycle()
        {
            // The y offset lands the monster between local y 0 and 1: from local y 3 it moves by
            // -3 to -2.
            Vector3 moveBy = new Vector3(5.8f, Random.Range(-this.transform.localPosition.y, 1f - this.transform.localPosition.y), 0);
            this.transform.DOBlendableLocalMoveBy(moveBy, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
            ItemEffect.Instance.PlayItemEffect(monsterBody.position + new Vector3(1f, 0f, 0f), "Sw_xiaoguai",0f);
            // Despawns only while still active, so a monster that was already removed is not
            // despawned again.
            if (this.transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(this.transform);
            }
        }

        /// <summary>
        /// 怪播放死亡动画 并往侧面移动
        /// </summary>
        private void DeadMoveToSide()
        {
            monsterAnimator.Dead();
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("DeadMoveToSideRecycle");
            }
        }

        IEnumerator DeadMoveToSideRecycle()
        {
            Vector3 moveBy = new Vector3(Random.Range(3f, 4f), Random.Range(3f, 4f), 0);
            this.transform.DOBlendableLocalMoveBy(moveBy, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
            ItemEffect.Instance.PlayItemEffect(monsterBody.position + new Vector3(1f, 0f, 0f), "Sw_xiaoguai",0f);
            if (this.transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(this.transform);
            }
        }

        /// <summary>
        /// 怪物死亡移动
        /// </summary>
        private void DeadMoveXYAction()
        {
            monsterAnimator.Dead();
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("DeadActionMoveXYRecycle");
            }
        }

        IEnumerator DeadActionMoveXYRecycle()
        {
            // Flies a fixed 4.6 units right and 1 to 3 units up.
            Vector3 moveBy = new Vector3(4.6f, Random.Range(1f, 3f), 0);
            this.transform.DOBlendableLocalMoveBy(moveBy, 0.3f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
            ItemEffect.Instance.PlayItemEffect(monsterBody.position + new Vector3(1f, 0f, 0f), "Sw_xiaoguai",0f);
            if (this.transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(this.transform);
            }
        }
        #endregion

        /// <summary>
        /// 成功杀死敌人所增加的分数,并把该敌人从有效状态设置为无效状态
        /// </summary>
        public void SuccessKillAddValue()
        {
            // A monster with propertyId 0 gives no score and stays active; an inactive one has
            // already been scored.
            if (propertyId == 0)
                return;
            if (isActive == false)
                return;
            
            //如果可以杀死则修改成不可杀状态
            isActive = false;
            // Kill types other than Normal and Prefect add 0 but still deactivate the monster.
            int scoreAdd = 0;
            switch (killType)
            {
                case KillType.Normal:
                    //Boss空间中不记分
                    if (MonoSingletonBase<GameInfo>.Instance.isBossSpace == false)
                    {
                        scoreAdd = Singleton<MonsterModel>.Instance.GetMonsScore(propertyId);
                    }
                    break;
                case KillType.Prefect:
                    // Perfect score grows by 10 per streak step: prefectTime 1 gives 50 and 5
                    // gives 90, and from 36 on the cap of 400 holds. In boss space the monster's
                    // table score is used instead.
                    int basePerfectScore = 50 + (MonsterCheck.Instance.prefectTime - 1) * 10;
                    if (MonoSingletonBase<GameInfo>.Instance.isBossSpace == false)//不是boss空间的加分机制
                    {
                        scoreAdd = basePerfectScore > 400 ? 400 : basePerfectScore;
                        GameUIControl.Instance.ShowPerfect(MonsterCheck.Instance.prefectTime, scoreAdd);
                        GameUIControl.Instance.Speak(MonsterCheck.Instance.prefectTime);
                    }
                    else//boss空间的加分机制
                    {
                        scoreAdd = Singleton<MonsterModel>.Instance.GetMonsScore(propertyId);
                    }

                    // The perfect score and coin bonuses are added and shown in both spaces, apart
                    // from scoreAdd.
                    int bonusScore = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_perfect);
                    int bonusCoin = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_coin_perfect);

                    MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += bonusScore;
                    MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += bonusCoin;

                    GameUIControl.Instance.ShowScoreAndCoin(bonusScore, bonusCoin);

                    break;
            }

            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += scoreAdd;
            // KillMonsScore gets only scoreAdd; the perfect bonus goes to CurScore alone.
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.KillMonsScore += scoreAdd; //记录杀怪获得的分
        }

    }
}
