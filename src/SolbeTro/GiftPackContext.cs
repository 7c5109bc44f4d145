/*
 * Data-binding context behind one gift-pack popup. ClickBuy pays through PayControl; on success it
 * hides the window and fires paidCallBack once. ClickClose drops the callback so it cannot fire
 * after a later purchase.
 */
using System;
using Devdog.InventorySystem.UI;
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// 一个礼包弹窗的数据集：窗口、引导手指，购买与关闭
    /// </summary>
    public class GiftPackContext : Context
    {
        /// <summary>
        /// 礼包 Id（GiftPack 表）
        /// </summary>
        public int id;

        public UIWindow window;

        /// <summary>
        /// 购买成功后执行一次（例如资源不足时重试原来的购买）
        /// </summary>
        public Action paidCallBack;

        /// <summary>
        /// Keeping the value in a Property lets the context's bindings observe changes to
        /// isUseGuideHand.
        /// </summary>
        private readonly Property<bool> isUseGuideHandProperty = new Property<bool>();

        public bool isUseGuideHand
        {
            get { return isUseGuideHandProperty.Value; }
            set { isUseGuideHandProperty.Value = value; }
        }

        /// <summary>
        /// 购买按钮：支付成功后关闭窗口并执行回调
        /// </summary>
        public void ClickBuy()
        {
            Singleton<PayControl>.Instance.Pay(id, () =>
            {
                window.Hide();
                // The field is cleared before the call, so a callback that sets a new
                // paidCallBack, for example by retrying, is not wiped afterwards.
                Action callBack = paidCallBack;
                paidCallBack = null;
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        public void ClickClose()
        {
            paidCallBack = null;
            window.Hide();
        }
    }
}
