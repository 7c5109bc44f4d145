namespace SolbeTro
{
    /// <summary>
    /// 一个角色：Role 表的一行加上保存的等级（0 表示未拥有）
    /// </summary>
    public class RoleInfo
    {
        public int Id;
        public int Level;
        public string Name;
        /// <summary>
        /// 购买说明，{0} 为 BuyLevel
        /// </summary>
        public string BuyDec;
        public int BuyLevel;
        public int GoldCost;
        /// <summary>
        /// 宝石价格；ZhaohuanCostType 不为 2 时是礼包 Id
        /// </summary>
        public int ZhaohuanCost;
        public int ZhaohuanCostType;
        public string SkillDec;
        public int Gift1;
        public int Gift1Count;
        public int Gift2;
        public int Gift2Count;
        public string PrefabName;
        public string SoundShow;
        /// <summary>
        /// 1 级的生命
        /// </summary>
        public int BaseLife;
        /// <summary>
        /// 每升一级增加的生命
        /// </summary>
        public int LifeUp;

        /// <summary>
        /// 当前等级的生命
        /// </summary>
        public int Life
        {
            get { return BaseLife + LifeUp * (Level > 1 ? Level - 1 : 0); }
        }
    }
}
