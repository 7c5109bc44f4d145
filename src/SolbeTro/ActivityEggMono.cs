/*
 * The static check opens the panel instance held by UIControllerMono only while the UI context's
 * Luck count is positive. At zero or below it does nothing.
 */
namespace SolbeTro
{
    /// <summary>
    /// 彩蛋（幸运转盘）面板
    /// </summary>
    public class ActivityEggMono : UIBoxMono
    {
        /// <summary>
        /// 有转盘次数（UIContext.Luck）时打开彩蛋面板
        /// </summary>
        public static void CheckShow()
        {
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Luck > 0)
            {
                MonoSingletonBase<UIControllerMono>.Instance.ActivityEggMono.Show();
            }
        }
    }
}
