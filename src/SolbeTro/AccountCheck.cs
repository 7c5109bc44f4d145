namespace SolbeTro
{
    /// <summary>
    /// 本局结算数值
    /// </summary>
    public class AccountCheck
    {
        /// <summary> 当前分数 </summary>
        public int CurScore;
        /// <summary> 当前获得的金币 </summary>
        public int CurCoin;
        /// <summary> 杀怪获得的分数 </summary>
        public int KillMonsScore;
    }
}
