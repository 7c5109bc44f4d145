/*
 * Holds a one-way flag that SetCanGuide turns on; nothing here turns it off.
 */
namespace SolbeTro
{
    /// <summary>
    /// 新手引导是否可以开始：界面切换后（排在弹窗之后）才允许
    /// </summary>
    public class CanGuide : MonoSingletonBase<CanGuide>
    {
        public bool canGuide;

        public void SetCanGuide()
        {
            canGuide = true;
        }
    }
}
