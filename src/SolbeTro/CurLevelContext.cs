using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// 当前关卡：SelectLevel 表的一行
    /// </summary>
    public class CurLevelContext : Context
    {
        /// <summary>
        /// 关卡 Id（SelectLevel 表）
        /// </summary>
        public int Id;

        /// <summary>
        /// 章节内的关卡序号，从 1 开始（每章 20 关）
        /// </summary>
        public int Level;

        /// <summary>
        /// 怪物参数，"血量|..." 格式
        /// </summary>
        public string Monster1;
        public string Monster2;
        public string Monster3;

        private readonly Property<bool> isUseSuggestProperty = new Property<bool>();
        private readonly Property<bool> isDisplayBuyCostProperty = new Property<bool>();

        /// <summary>
        /// 本关推荐开局道具
        /// </summary>
        public bool isUseSuggest
        {
            get { return isUseSuggestProperty.Value; }
            set { isUseSuggestProperty.Value = value; }
        }

        /// <summary>
        /// 推荐道具没有库存，显示购买价格
        /// </summary>
        public bool isDisplayBuyCost
        {
            get { return isDisplayBuyCostProperty.Value; }
            set { isDisplayBuyCostProperty.Value = value; }
        }
    }
}
