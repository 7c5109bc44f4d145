/*
 * Singleton holder of the one SectionList the track uses.
 */
namespace SolbeTro
{
    /// <summary>
    /// 赛道管理：CurSectionList 是当前在用的赛段
    /// </summary>
    public class SectionMgr : MonoSingletonBase<SectionMgr>
    {
        public SectionList CurSectionList = new SectionList();
    }
}
