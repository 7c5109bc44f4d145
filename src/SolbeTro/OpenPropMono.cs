namespace SolbeTro
{
    /// <summary>
    /// 开局道具面板
    /// </summary>
    public class OpenPropMono : UIBoxMono
    {
    }
}
