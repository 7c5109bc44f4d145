/*
 * Singleton holding one run's state, which other systems read and change directly. Init wipes it
 * at the start of each run. IsPause tells subscribers through IsPauseChangeEvent, but only when
 * the value really changes.
 */
using System;

namespace SolbeTro
{
    /// <summary>
    /// 一局跑酷的运行时数据：角色血量能量（RoleInfo）、结算、任务计数、属性加成、特殊空间和暂停状态。
    /// Init 在每局开始时重置这些数据。
    /// </summary>
    public class GameInfo : MonoSingletonBase<GameInfo>
    {
        /// <summary> 暂停状态改变时发出，参数为新的状态 </summary>
        public event Action<bool> IsPauseChangeEvent;

        /// <summary>
        /// Init replaces this with a new object, so a reference kept from an earlier run points at
        /// stale totals.
        /// </summary>
        public AccountCheck AccountCheck = new AccountCheck();
        public MissionCheck MissionCheck = new MissionCheck();
        public PropertyAdd PropertyAdd = new PropertyAdd();
        /// <summary> 是否在boss空间中 </summary>
        public bool isBossSpace;
        /// <summary> 是否在放大空间（小行星）中 </summary>
        public bool isEnlargeSpace;

        private bool isPause;
        private RoleRTInfo roleInfo;

        /// <summary>
        /// 角色运行时信息，第一次取时创建并 Init（满血）
        /// </summary>
        public RoleRTInfo RoleInfo
        {
            get
            {
                if (roleInfo == null)
                {
                    roleInfo = new RoleRTInfo();
                    // A role read before the first GameInfo.Init is therefore already at full
                    // health, and Init resets it again later.
                    roleInfo.Init();
                }
                return roleInfo;
            }
        }

        /// <summary>
        /// 只在值改变时发出 IsPauseChangeEvent
        /// </summary>
        public bool IsPause
        {
            get { return isPause; }
            set
            {
                // Setting the same value again raises no event, so listeners see each change once.
                if (isPause == value)
                {
                    return;
                }
                isPause = value;
                if (IsPauseChangeEvent != null)
                {
                    IsPauseChangeEvent(value);
                }
            }
        }

        /// <summary>
        /// 新的一局：重读怪物表，清空结算和任务计数，离开特殊空间，取消暂停，角色满血。
        /// 同一个 RoleInfo 和 MissionCheck 对象被重置，已注册的事件保留。
        /// </summary>
        public override void Init()
        {
            MonsterModel.Instance.Init();
            AccountCheck = new AccountCheck();
            MissionCheck.Reset();
            isBossSpace = false;
            isEnlargeSpace = false;
            // Goes through the setter, so subscribers hear about an unpause only if the run was
            // actually paused.
            IsPause = false;
            RoleInfo.Init();
        }
    }
}
