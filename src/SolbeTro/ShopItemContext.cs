/*
 * One bindable shop entry. The view binds to its title, icon, description and bought flag, while
 * ShopModel also sets the gift pack id and a sort key.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using CustomET;
namespace SolbeTro
{
    public class ShopItemContext : Context
    {
        public int giftPackId;
        /// <summary>
        /// Sort key; ShopModel orders entries by it in ascending order.
        /// </summary>
        public int displayIndex;
        private readonly Property<string> titleProperty = new Property<string>();
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        private readonly Property<string> descProperty = new Property<string>();
        private readonly Property<bool> isBoughtProperty = new Property<bool>();
        public ShopItemContext()
            : base()
        {
        }

        public string title
        {
            get { return this.titleProperty.Value; }
            set { this.titleProperty.Value = value; }
        }
        public Sprite icon
        {
            get { return this.iconProperty.Value; }
            set { this.iconProperty.Value = value; }
        }
        public string desc
        {
            get { return this.descProperty.Value; }
            set { this.descProperty.Value = value; }
        }
        public bool isBought
        {
            get { return this.isBoughtProperty.Value; }
            set { this.isBoughtProperty.Value = value; }
        }

        public void ClickBuyBtn()
        {
            Debug.LogWarning("giftPackId:" + this.giftPackId.ToString());
            // Already-bought packs are ignored, and otherwise the purchase screen for giftPackId
            // opens. The id is logged first in both cases.
            if (this.isBought) return;
            Singleton<PayControl>.Instance.ShowGiftPackMall(this.giftPackId);
        }
        public void ToGo()
        {
            
        }
    }
}
