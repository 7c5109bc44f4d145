/*
 * Tracks the role's runtime stats. HP is split into base and extra parts, MP is capped, and attack
 * is derived from a base plus a percent bonus, with a timed double-attack flag. Init and
 * ResetRoleInfo take max HP from the context role's Life, or 5 when there is no role, and reread
 * extra HP. Init also refills HP, zeroes MP and clears double attack, while ResetRoleInfo leaves
 * current HP alone. The HP and MP setters raise their change events.
 */
using UnityEngine;


namespace SolbeTro {
    public class RoleRTInfo {
        #region property
        public delegate void DataChangeHandle<T>(T curNum);
        public event DataChangeHandle<float> RoleHpChangeEvent;
        public event DataChangeHandle<float> RoleMpChangeEvent;
        private float _curHp;
        /// <summary> 额外的HP,只有使用周星星被击中时有，机体损坏后消失 </summary>
        public float extraHp;

        private float _curMp;
        /// <summary> 主角hp最大上限</summary>
        public float maxHp;
        /// <summary> mp最大上限，一般为3 </summary>
        public float maxMp = 3;
        /// <summary> 攻击力基数，即普通攻击打出来的伤害值 </summary>
        private float basicAtk = 100;

        /// <summary> 是否有添加天神符 </summary>
        public bool IsTianshenFuti;
        /// <summary> 是否有添加雷电符 </summary>
        public bool IsLeidianFuti;
        /// <summary>
        /// Read by CurAtk; switched on and off by the callbacks in SetDoubleAtk.
        /// </summary>
        private bool isDoubleAtk;
        private IEnumeratorUtil DoubleAtkIE;

        #endregion

        public RoleRTInfo Init() {
            if (ContextMgr.Instance.Role != null) {
                maxHp = ContextMgr.Instance.Role.Life;
            } else {
                maxHp = 5;
            }
            _curHp = maxHp;
            extraHp = GameInfo.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Addition_hp);
            _curMp = 0;
            isDoubleAtk = false;
            return this;
        }

        public void ResetRoleInfo() {
            if (ContextMgr.Instance.Role != null) {
                maxHp = ContextMgr.Instance.Role.Life;
            } else {
                maxHp = 5;
            }
            extraHp = GameInfo.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Addition_hp);
        }

        public float CurHp {
            get {
                return _curHp + extraHp;
            }
            set {
                // Take maxHp 5, base 5 and extra 2 (total 7). Setting 6 gives base 5 and extra 1;
                // setting 4 gives base 4 and extra 0. A value at or above the total only raises
                // base, up to maxHp, and leaves extra as it is.
                if (value < extraHp + _curHp) {
                    if (value < maxHp) {
                        extraHp = 0;
                        _curHp = value;
                    } else {
                        _curHp = maxHp;
                        extraHp = value - maxHp;
                    }
                } else {
                    _curHp = value > maxHp ? maxHp : value;
                }
                if (null != RoleHpChangeEvent) {
                    // Listeners get the total, base plus extra.
                    RoleHpChangeEvent(CurHp);
                }
            }
        }

        public float CurMp {
            get {
                return _curMp;
            }
            set {
                _curMp = value;
                // Only the upper bound is applied.
                if (_curMp > maxMp) {
                    _curMp = maxMp;
                }
                if (null != RoleMpChangeEvent) {
                    RoleMpChangeEvent(_curMp);
                }
            }
        }

        /// <summary>
        /// 当前攻击力，基础攻击力（双倍吃子状态下的1p,2p）加上攻击力加成，
        /// 注意：此处攻击力加成只计算百分比加成，数值加成应在子弹发出后给出
        /// </summary>
        public float CurAtk {
            get {
                // With basicAtk 100 and GetPercentAdd returning 0.2, the result is 120, or 220
                // while double attack is on.
                float ret = isDoubleAtk ? basicAtk : 0; //基础伤害
                ret += basicAtk * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Adition_atk));
                return ret;
            }
        }

        public void SetDoubleAtk(float duration = 10) {
            // The helper component is added to the GameInfo object once and reused by later calls.
            // One callback sets isDoubleAtk and another clears it. The duration defaults to 10.
            if (DoubleAtkIE == null) {
                DoubleAtkIE = GameInfo.Instance.gameObject.AddComponent<IEnumeratorUtil>();
            }
            DoubleAtkIE.StartUtilCoroutine(duration, 0, () => {
                isDoubleAtk = true;
            }, null, () => {
                isDoubleAtk = false;
            }, false);
        }

    }

}
