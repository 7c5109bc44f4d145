namespace SolbeTro
{
    /// <summary>
    /// 账户道具的物品id（Item表）：1 金币，2 宝石，3 体力
    /// </summary>
    public enum PropType
    {
        Gold = 1,
        Gem = 2,
        Power = 3,
    }
}
