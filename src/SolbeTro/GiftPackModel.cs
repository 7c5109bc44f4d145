/*
 * Caches one GiftPackContext per gift-pack id, binds each to its popup window and builds pay
 * codes. The GiftPack table is fetched from DBMgr on every access.
 */
using System.Collections.Generic;

namespace SolbeTro
{
    /// <summary>
    /// 礼包数据：GiftPack 表；每个礼包一个共用的弹窗数据集
    /// </summary>
    public class GiftPackModel : Singleton<GiftPackModel>
    {
        private readonly Dictionary<int, GiftPackContext> contexts = new Dictionary<int, GiftPackContext>();

        /// <summary>
        /// GiftPack 表，按 Id
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> infos
        {
            get { return Singleton<DBMgr>.Instance.GetConfigDic("GiftPack"); }
        }

        /// <summary>
        /// 礼包的弹窗数据集，窗口为 PopWinManager.GiftPacks[id - 1]
        /// </summary>
        public GiftPackContext GetContext(int id)
        {
            GiftPackContext context;
            // A destroyed window compares equal to null in Unity. The context is then rebuilt,
            // which drops any pending paidCallBack and guide-hand state.
            if (!contexts.TryGetValue(id, out context) || context.window == null)
            {
                context = new GiftPackContext();
                context.id = id;
                // Ids are 1-based, so id 3 uses GiftPacks[2].
                context.window = MonoSingletonBase<PopWinManager>.Instance.GiftPacks[id - 1];
                contexts[id] = context;
            }
            return context;
        }

        /// <summary>
        /// 渠道计费点：新支付入口 "01" + 两位礼包序号
        /// </summary>
        public string GetPayCode(int index)
        {
            // The "00" format pads to at least two digits: index 5 gives "0105" and index 123
            // gives "01123".
            return "01" + index.ToString("00");
        }
    }
}
