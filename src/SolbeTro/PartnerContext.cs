/*
 * Data-bound context for the partner screen. The collection object is created once and only
 * cleared and refilled, so bindings to partnerItems stay valid.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// 伙伴界面数据集：构造时登记到 ContextMgr，由 PartnerModel 填充伙伴列表
    /// </summary>
    public class PartnerContext : Context
    {
        private readonly Collection<PartnerItemContext> partnerItemList = new Collection<PartnerItemContext>();

        public PartnerContext()
        {
            // Registering replaces any earlier instance, so PartnerModel.Init fills whichever
            // context was constructed last.
            MonoSingletonBase<ContextMgr>.Instance.Partner = this;
        }

        public Collection<PartnerItemContext> partnerItems
        {
            get { return partnerItemList; }
        }
    }
}
