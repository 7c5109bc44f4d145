namespace SolbeTro
{
    /// <summary>
    /// 体力商城面板
    /// </summary>
    public class PowerShopMono : UIBoxMono
    {
    }
}
